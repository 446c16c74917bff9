/*
 * Drives one cup around the loop of waypoints held by ManagerCatchCup and acts at set points on
 * the way. Update moves the cup each frame; when it reaches its target, CupLoop advances
 * _pointIndex and ActByPoint runs the step for the new index: opening colliders to catch balls,
 * scoring and freezing the catch, levelling up and pouring. Experience grows by one per caught
 * ball. A level-1 cup that catches nothing is destroyed, ending the game if it was the last cup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XFramework;


public class Cup : MonoBehaviour
{
    /// <summary>
    /// Replaced in Start by the manager's shared list, so every cup follows the same path.
    /// </summary>
    public List<Transform> _loopPoints;
    /// <summary>
    /// Snapshot taken when the cup is scored; the freeze, release and reset steps act on this
    /// array, not on current children.
    /// </summary>
    public ballCatchCup[] _ballsInCup;
    public bool _isLooping;
    public float _loopSpeed;
    public float _canvasScale;
    /// <summary>
    /// Total experience; level L begins at 15 × (L − 1), see ExpNeededByLevel.
    /// </summary>
    public float _cupExp;

    public int _level;
    /// <summary>
    /// Index of the waypoint the cup is heading for; starts at 1 and wraps to 0 after the last
    /// point.
    /// </summary>
    public int _pointIndex;

    public Text _scoreText;
    public Text _levelText;
    public Text _expText;

    private SpriteRenderer _cupImage;
    private Transform _cup;
    private Transform _cupChild;
    public int _scoreInThisTurn;
    /// <summary>
    /// Movement multiplier: 1 normally, lowered by Pour and set back to 1 by RecoverSpeed.
    /// </summary>
    private float _pourSpeed;
    private bool _doShowScore;
    /// <summary>
    /// True until the cup's first lap reaches step 4; while true the cup cannot level up.
    /// </summary>
    private bool _firstRound;
    private PolygonCollider2D[] _colliders;

    void Awake()
    {
        _pointIndex = 1;
        _cup = transform;
        _cupExp = 0;
        // GetComponentsInChildren lists this object's own transform first, so index 1 is the first
        // child, which carries the sprite and receives caught balls.
        _cupChild = this.GetComponentsInChildren<Transform>()[1];
        _level = 1;
        _pourSpeed = 1;
        _cupExp = 0;
        _firstRound = true;
        _cupImage = _cupChild.GetComponent<SpriteRenderer>();
        _colliders = GetComponentsInChildren<PolygonCollider2D>();

    }

    // Use this for initialization
    void Start()
    {
        // CupLoop indexes this list on every frame, so it has to be set before the first Update.
        _loopPoints = ManagerCatchCup.Instance._loopPoints;
    }

    /// <summary>
    /// On the first lap only, asks the manager for another cup; once four cups exist, the shared
    /// loop speed is set to 0.03.
    /// </summary>
    void GoMakeAnotherCup()
    {
        if (_firstRound)
        {
            ManagerCatchCup.Instance.MakeOneCup();
            if (ManagerCatchCup.Instance._cupBox.GetComponentsInChildren<Cup>().Length == 4)
            {
                ManagerCatchCup.Instance.SetLoopSpeed(0.03f);
            }
            _firstRound = false;
        }
    }

    public void CupLoop()
    {
        // Each frame moves the cup by loop speed × _pourSpeed × timeScale toward the target, and
        // it counts as arrived within 0.1 units.
        Vector3 nextPoint = _loopPoints[_pointIndex].position - _cup.position;
        if (nextPoint.magnitude > 0.1f)
        {
            _cup.Translate(nextPoint.normalized * ManagerCatchCup.Instance._cupLoopSpeed * _pourSpeed * Time.timeScale);
        }
        else
        {
            // The step for index k runs on arriving at point k − 1. For example, reaching point 6
            // makes the index 7 and opens the colliders, so balls are caught on the leg from point
            // 6 to point 7. Arriving at the last point only wraps the index to 0.
            if (_pointIndex != (_loopPoints.Count - 1))
            {
                _pointIndex += 1;
                ActByPoint();
            }
            else
                _pointIndex = 0;
        }
    }

    /// <summary>
    /// Indices without a branch do nothing. On each lap, step 1 restores speed, 2 tries a level-up,
    /// 4 spawns a cup on the first lap, 7 opens the colliders, 8 scores and freezes the catch, 9
    /// hides the score and 15 pours.
    /// </summary>
    void ActByPoint()
    {
        if (_pointIndex == 7)
        {
            CollidersOn();
        }
        else if (_pointIndex == 1)
        {
            RecoverSpeed();
        }
        else if (_pointIndex == 8)
        {
            CheckBallInCup();
            UpdateCup();
            StartCoroutine(FreezeBallsLater(0.5f));
        }
        else if (_pointIndex == 9)
        {
            HideText();
        }
        else if (_pointIndex == 4)
        {
            GoMakeAnotherCup();
        }
        else if (_pointIndex == 2)
        {
            TryLevelUp();
        }
        else if (_pointIndex == 15)
        {
            Pour();
        }
        else if (_pointIndex == 11)
        {
        }
    }

    /// <summary>
    /// Needs at least two PolygonCollider2D under the cup; only the first two in hierarchy order
    /// are switched.
    /// </summary>
    public void CollidersOff()
    {
        _colliders[0].enabled = false;
        _colliders[1].enabled = false;
    }

    public void CollidersOn()
    {
        _colliders[0].enabled = true;
        _colliders[1].enabled = true;
    }

    /// <summary>
    /// Lets the snapshot balls fall again, then half a second later moves them under the manager's
    /// _ballsMiddle so they stop travelling with the cup.
    /// </summary>
    public void RealeaseBalls()
    {
        for (int i = 0; i < _ballsInCup.Length; i++)
        {
            _ballsInCup[i].GetComponent<Rigidbody2D>().simulated = true;
        }
        StartCoroutine(ResetBalls());
    }

    IEnumerator ResetBalls()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < _ballsInCup.Length; i++)
        {
            _ballsInCup[i].transform.SetParent(ManagerCatchCup.Instance._ballsMiddle);
        }
    }

    /// <summary>
    /// Counted balls keep simulating for the delay, then stop; because they are children of the
    /// cup, they ride along with it afterwards.
    /// </summary>
    IEnumerator FreezeBallsLater(float delay)
    {
        yield return new WaitForSeconds(delay);
        FreezeBalls();
        CollidersOff();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so this cup is still one of _cupBox's children
    /// when the count is read; a count of 1 means it was the last cup and the game ends.
    /// </summary>
    IEnumerator BlowUp()
    {
        GetComponentInChildren<Animator>().SetTrigger("CupLost");
        yield return new WaitForSeconds(1);

        Instantiate(ManagerCatchCup.Instance._cupParticle, transform.position, transform.rotation, ManagerCatchCup.Instance.transform);
        Destroy(gameObject);

        SpeakerMgr.Instance.PlayCatchCupEffect(SpeakerMgr.Instance._catchCupCupDown);

        if (ManagerCatchCup.Instance._cupBox.childCount - 1 == 0)
        {
            ManagerCatchCup.Instance.EventGameOver();
        }
    }

    /// <summary>
    /// Counts the balls parented under the cup's child. An empty cup above level 1 drops to level 1
    /// with zero experience, an empty level-1 cup is destroyed and any catch is scored.
    /// </summary>
    void CheckBallInCup()
    {
        _ballsInCup = _cupChild.GetComponentsInChildren<ballCatchCup>();
        if (_ballsInCup.Length == 0)//if there are no balls in the cup
        {
            if (_level != 1)
            {
                SpeakerMgr.Instance.PlayCatchCupEffect(SpeakerMgr.Instance._catchCupCupDown);

                _cupExp = 0;
                _level = 1;
            }
            else
            {
                StartCoroutine(BlowUp());
            }
        }
        else
        {
            CalculateScores();
        }
    }

    void FreezeBalls()
    {
        for (int i = 0; i < _ballsInCup.Length; i += 1)
        {
            _ballsInCup[i].GetComponent<Rigidbody2D>().simulated = false;
        }
    }

    void UnfreezeBalls()
    {
        for (int i = 0; i < _ballsInCup.Length; i += 1)
        {
            _ballsInCup[i].transform.SetParent(ManagerCatchCup.Instance._ballsMiddle);
            _ballsInCup[i].GetComponent<Rigidbody2D>().simulated = true;
        }
    }

    //pour to let balls out
    public void Pour()
    {
        // The Flip trigger tips the cup, and the divisor slows it during the pour: game level 3
        // gives 6 / (6 + 3) ≈ 0.67 until step 1 restores 1.
        GetComponentInChildren<Animator>().SetTrigger("Flip");
        //scale the speed acording to the gaming level
        _pourSpeed = 6f / (6f + ManagerCatchCup.Instance._gameLevel);
    }


    public void RecoverSpeed()
    {
        _pourSpeed = 1;
    }

    /// <summary>
    /// Catches only while the cup heads for point 7, the leg on which the colliders are open.
    /// Reparenting under the cup's child is what CheckBallInCup counts, and the ball takes the
    /// cup's colour.
    /// </summary>
    void OnTriggerEnter2D(Collider2D ball)
    {
        if (_pointIndex != 7)
            return;
        ball.transform.SetParent(_cupChild);
        ChangeBallsColor(ball);

        SpeakerMgr.Instance.PlayCatchCupEffect(SpeakerMgr.Instance._catchCupBallInCup);
    }

    /// <summary>
    /// Adds experience by ball count first, then each ball scores its level × the cup level × the
    /// manager's multiplier and takes on the cup's level. For example, two level-2 balls in a
    /// level-3 cup with multiplier 1 give 2·3 + 2·3 = 12.
    /// </summary>
    int CalculateScores()
    {
        _scoreInThisTurn = 0;
        int ballCount = _ballsInCup.Length;
        GetExp(ballCount);
        for (int i = 0; i < _ballsInCup.Length; i++)
        {
            _scoreInThisTurn += _ballsInCup[i].Level * _level  * ManagerCatchCup.Instance._multiplier;
            ChangeBallsLevel(_ballsInCup[i]);
        }

        ManagerCatchCup.Instance.ScoreUp(_scoreInThisTurn, ballCount);
        ShowScoresGotInthisTurn();
        return _scoreInThisTurn;
    }

    void OnTriggerExit2D(Collider2D ball)
    {
    }

    void OnCollisionEnter(Collision ball)
    {
    }

    void ShowScoresGotInthisTurn()
    {
        _scoreText.enabled = true;
        string scoreString = "+" + _scoreInThisTurn;
        _scoreText.text = scoreString;
    }

    /// <summary>
    /// Runs at step 9 and clears the text shown at step 8.
    /// </summary>
    void HideText()
    {
        _scoreText.enabled = false;
        _scoreInThisTurn = 0;
    }

    void GetExp(int ballsCount)
    {

        _cupExp += ballsCount;
    }

    /// <summary>
    /// Progress is (exp − current threshold) / 15 formatted as a percent: exp 20 at level 2 gives
    /// (20 − 15) / 15 and shows 33%. It shows 100% once exp reaches the next threshold.
    /// </summary>
    void UpdateCup()
    {
        _levelText.text = "X" + _level;
        _cupImage.color = ManagerCatchCup.Instance.GetColor(_level);

        float exp = (ExpNeededByLevel(_level + 1) - _cupExp);

        if (exp > 0)
        {
            _expText.text = ((_cupExp - ExpNeededByLevel(_level)) / 15).ToString("0%");
        }
        else
        {
            _expText.text = "100%"; //maxLevel
        }
    }


    /// <summary>
    /// Runs at step 2. Past the first lap and below level 15, a cup with enough experience rolls:
    /// half the time it gains one level; otherwise a third of the time it gains two, except at
    /// level 14; otherwise its experience falls back to the current threshold.
    /// </summary>
    void TryLevelUp()//level up logic
    {
        if (_firstRound)
            return;
        //if it's already level 15
        if (_level == 15)
            return;


        // For example, at level 3 with exp 47 against a threshold of 45, one gain sets level 4
        // with exp 45, a double sets level 5 with exp 60 and a failed roll sets exp to 30.
        if (_cupExp >= ExpNeededByLevel(_level + 1))
        {
            //if good luck
            if (Random.Range(0, 2) == 1)
            {
                _cupExp = ExpNeededByLevel(_level + 1);
                _level += 1;
                SpeakerMgr.Instance.PlayCatchCupEffect(SpeakerMgr.Instance._catchCupCupUp);
                UpdateCup();
                //play cup level up animation
                GetComponentInChildren<Animator>().SetTrigger("LevelUp");
            }
            //if good luck x2
            else if (Random.Range(0, 3) == 1)
            {
                if (_level == 14)
                    return;
                _cupExp = ExpNeededByLevel(_level + 2);
                _level += 2;
                SpeakerMgr.Instance.PlayCatchCupEffect(SpeakerMgr.Instance._catchCupCupUp);
                UpdateCup();
                GetComponentInChildren<Animator>().SetTrigger("LevelUp");
            }
            else
            {
                _cupExp = ExpNeededByLevel(_level);
                UpdateCup();
            }
        }
    }

    /// <summary>
    /// Derives the level from experience alone, capped at 9, and stores it in _level; exp 50 is
    /// below 60, the level-5 threshold, so it yields 4.
    /// </summary>
    int GetLevel()
    {
        if (_cupExp < ExpNeededByLevel(2))
        {
            return _level = 1;
        }
        else if (_cupExp < ExpNeededByLevel(3))
        {
            return _level = 2;
        }
        else if (_cupExp < ExpNeededByLevel(4))
        {
            return _level = 3;
        }
        else if (_cupExp < ExpNeededByLevel(5))
        {
            return _level = 4;
        }
        else if (_cupExp < ExpNeededByLevel(6))
        {
            return _level = 5;
        }
        else if (_cupExp < ExpNeededByLevel(7))
        {
            return _level = 6;
        }
        else if (_cupExp < ExpNeededByLevel(8))
        {
            return _level = 7;
        }
        else if (_cupExp < ExpNeededByLevel(9))
        {
            return _level = 8;
        }
        return _level = 9;
    }

    /// <summary>
    /// Grows by 10% per level: 15 at level 1 and 16.5 at level 2.
    /// </summary>
    float ExpToLevelUp()
    {
        return 15 * Mathf.Pow(1.1f, (_level - 1));
    }

    /// <summary>
    /// Experience at which a level begins: level 1 is 0 and level 5 is 60.
    /// </summary>
    float ExpNeededByLevel(int level)
    {
        return 15 * (level - 1);
    }

    void ChangeBallsColor(Collider2D ball)
    {
        ball.GetComponent<SpriteRenderer>().color = _cupImage.color;
    }

    void ChangeBallsLevel(ballCatchCup ball)
    {
        ball.Level = _level;
    }

    void CheckExp(Collider2D ball)
    {
        if (ball.GetComponent<ballCatchCup>().Level >= _level)
        {
            _cupExp += 1;
        }
        else
        {
            _cupExp -= 1;
        }
    }


    void Update()
    {
        CupLoop();
    }

}
