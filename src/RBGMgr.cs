/*
 * Runs the RBG game as the static Instance that the balls and arrow reach. It holds the board
 * bounds, the score and the shot gate. A shot clears ReadyToShoot; when a ball finishes growing,
 * it saves the board and calls CheckReadyToShoot, which reopens the gate only once every ball is
 * Expanded. Game start and restore reopen it after 0.5 s. Game over, restart and menu exits clear
 * the balls and reset the arrow, and restore rebuilds saved balls from RecordMgr.
 */
using UnityEngine;
using UnityEngine.UI;

public class RBGMgr : XFramework.XGame
{
    /// <summary>
    /// Stays null until Start runs, so any caller that reaches it earlier finds no instance.
    /// </summary>
    public static RBGMgr Instance = null;  

    public Collider2D _failCheck;
    public Text _txScore;
    public Text _txBest;
    public int _score;
    public BallRBG _ballPrefeb;
    public BallsRBG _ballsMgr;
    public ArrowCtrlRBG _arrowMgr;
    public Animator _checLine;
    public Transform _leftX;
    public Transform _rightX;
    public Transform _topY;
    public Transform _bottomY;
    /// <summary>
    /// Canvas x scale read in Start; it converts between collider radii in canvas units and world
    /// distances.
    /// </summary>
    public float _canvasScale;
    public bool readyToShoot;

    void Start()
    {
        ReadyToShoot = false;
        Instance = this;
        _txScore.text = string.Empty + _currentScore;
        _canvasScale = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>().localScale.x;
    }

    public Color GetColor(int number)
    {
        // Numbers outside 1–4 keep the default-constructed color.
        Color color = new Color();
        switch (number)
        {
            case 1:
                color = new Color(0.91f, 0.24f, 0.47f);
                break;
            case 2:
                color = new Color(0.19f, 0.76f, 0.9f);
                break;
            case 3:
                color = new Color(0.93f, 0.72f, 0f);
                break;
            case 4:
                color = new Color(0.34f, 0.71f, 0.13f);
                break;
        }
        return color;
    }

    public void CheckLineCtrl(BallRBG ball)
    {
        if (ball._status == StatusRBG.Rushing)
        {
            if (ball.GetComponent<Rigidbody2D>().velocity.y < 0)
            {
                // A ball still in flight that is falling turns the fail zone into a solid
                // collider.
                _failCheck.isTrigger = false;
            }
        }
    }

    public void UpdateScore()
    {
        _txScore.text = string.Empty + _currentScore;
        int curScore = _currentScore;
        _txScore.text = string.Empty + curScore;
        if (curScore > XFramework.XSingleton<RecordMgr>.Instance.BestScoreRBG)
        {
            XFramework.XSingleton<RecordMgr>.Instance.BestScoreRBG = curScore;
            _txBest.text = string.Empty + curScore;
        }
    }

    public override void EventGameRestart()
    {
        base.EventGameRestart();
        GameClear();
        GameRBGLayer.Instance.UpdateScore();
        Invoke("EventGameStart", 0.5f);
    }

    public override void EventGameStart()
    {
        base.EventGameStart();
        GameRBGLayer.Instance.UpdateScore();
        Invoke("CheckReadyToShoot", 0.5f);
    }

    public override void EventGameFailed()
    {
        base.EventGameFailed();
        EventGameOver();
    }

    public float GetMinDistance(Vector3 ballPosition)
    {
        // Distances to the four bounds: a point at (2, 5) with left 0, right 10, top 8 and bottom
        // 0 gives 2, 8, 3 and 5.
        float[] borderDistance = new float[4];
        borderDistance[0] = Mathf.Abs(ballPosition.x - _leftX.position.x);
        borderDistance[1] = Mathf.Abs(_rightX.position.x - ballPosition.x);
        borderDistance[2] = Mathf.Abs(_topY.position.y - ballPosition.y);
        borderDistance[3] = Mathf.Abs(ballPosition.y - _bottomY.position.y);
        BallRBG[] ballMinDistance = _ballsMgr.GetComponentsInChildren<BallRBG>();
        float[] ballDistance = new float[ballMinDistance.Length];
        for (int i = 0; i < ballMinDistance.Length; i++)
        {
            float eDistance = (ballPosition - ballMinDistance[i].transform.position).magnitude;
            // The ball being placed is itself a child of _ballsMgr; anything within 0.5 counts as
            // 9999 away, so the ball is not measured against itself.
            if (eDistance < 0.5f)
            {
                eDistance = 9999;
            }
            // Subtracts the other ball's radius in world units. A ball 4 away with radius 1 at
            // scale 1 leaves 3, so with the bounds above the result is 2.
            float distance = eDistance - ballMinDistance[i].GetComponent<CircleCollider2D>().radius * _canvasScale;
            ballDistance[i] = distance;
        }
        float min = Mathf.Min(Mathf.Min(ballDistance), Mathf.Min(borderDistance));
        return min;
    }

    public override void EventGameOver()
    {
        // Goes on only in the Wait status, and sets _nextLayer before the layer is closed so the
        // close animation leads to OverLayer.
        if (_gameStatus != GameStatus.Wait)
        {
            return;
        }
        GameRBGLayer.Instance._nextLayer = LayerType.OverLayer;
        base.EventGameOver();
        GameClear();
        XFramework.XMonoSingleton<SpeakerMgr>.Instance.PlayEffectGameOver();
        GameRBGLayer.Instance.EventCloseLayer(false);
        XFramework.XSingleton<RecordMgr>.Instance.PlayTimeTrack++;
    }

    public void GameClear()
    {
        // Clears RecordMgr's data along with the board.
        XFramework.XSingleton<RecordMgr>.Instance.ClearAllData();
        _ballsMgr.GameClear();
        _arrowMgr.RotateClear();
    }
    
    public void GameSaveRBG()
    {
        BallRBG[] balls = _ballsMgr.GetComponentsInChildren<BallRBG>();
        for (int i = 0; i < balls.Length; i++)
        {
            // Balls are stored under indices 0 to n−1 along with their count, which is how
            // EventGameRestore reads them back.
            _ballsMgr.SaveBallInfo(i, balls[i]);
        }
        XFramework.XSingleton<RecordMgr>.Instance.RBGBallCount = balls.Length;
        XFramework.XSingleton<RecordMgr>.Instance.AutosaveScoreRBG = _currentScore;
    }

    public override void EventGameRestore()
    {
        base.EventGameRestore();
        ReadyToShoot = false;
        _currentScore = XFramework.XSingleton<RecordMgr>.Instance.AutosaveScoreRBG;
        int ballCount = XFramework.XSingleton<RecordMgr>.Instance.RBGBallCount;
        for (int i = 0; i < ballCount; i++)
        {
            float[] ballInfo =  RecordMgr.GetBallInfo(i);
            RecoverBall(ballInfo);
        }
        Invoke("CheckReadyToShoot", 0.5f);
    }

    public override void EventGameRevive()
    {
        base.EventGameRevive();
    }

    BallRBG RecoverBall(float[] ballInfo)
    {
        Vector3 position = new Vector3(ballInfo[0], ballInfo[1], 0);
        float radius = ballInfo[2];
        float idNumber = ballInfo[3];
        BallRBG ball = Instantiate<BallRBG>(_ballPrefeb, _ballsMgr.transform);
        ball.transform.position = position;
        ball.GetComponent<CircleCollider2D>().radius = radius;
        // Index 0 is the ball's own RectTransform, sized to the full diameter.
        ball.GetComponentsInChildren<RectTransform>()[0].sizeDelta = new Vector2(radius * 2, radius * 2);
        // As in ExpandSmooth, the inner image is 85% of the diameter.
        ball.GetComponentsInChildren<RectTransform>()[1].sizeDelta = new Vector2(radius * 2 * 0.85f, radius * 2 * 0.85f);
        // Restored balls are kinematic and Expanded at once, so they skip the flight and growth
        // steps.
        ball.GetComponent<Rigidbody2D>().isKinematic = true;
        ball._number = (int)idNumber;
        ball.GetComponent<Image>().color = GetColor((int)idNumber);
        ball.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        ball._status = StatusRBG.Expanded;
        return ball;
    }

    public bool CheckReadyToShoot()
    {
        BallRBG[] balls = _ballsMgr.GetComponentsInChildren<BallRBG>();
        
        // Starts open and closes if any ball is not yet Expanded, so an empty board stays open and
        // three balls with one still Static give false.
        readyToShoot = true;
        for (int i = 0; i < balls.Length; i++)
        {
            if (balls[i]._status != StatusRBG.Expanded)
            {
                GetReadyToShoot();
            }
        }
        return readyToShoot;
    }

    void GetReadyToShoot()
    {
        ReadyToShoot = false;
    }

    public override void EventJumpMenu()
    {
        base.EventJumpMenu();
        // Unlike GameClear, this leaves RecordMgr's data alone, and it closes the layer with true.
        _ballsMgr.GameClear();
        _arrowMgr.RotateClear();
        GameRBGLayer.Instance.EventCloseLayer(true);
    }

    public override void EventGameResume()
    {
        base.EventGameResume();
    }
    public bool ReadyToShoot
    {
        get
        {
            return readyToShoot;
        }

        set
        {
            readyToShoot = value;
        }
    }
}
