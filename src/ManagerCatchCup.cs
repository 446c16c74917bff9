/*
 * Runs a catch-the-balls game: 100 physics balls wait in a vessel, and the 40 middle ones drip out
 * first. Holding the pointer opens two valves so the balls fall toward cups that travel a loop of
 * points. ScoreUp takes a score and a ball count. It raises the score, the ball total that sets
 * the level and cup speed, and the combo count that sets the multiplier. A dropped ball resets the
 * combo and frees the next waiting ball. Instance is set in Awake and read by other components.
 * GameStart must run first, because it finds the ball containers and the loop points.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class ManagerCatchCup : XGame
{
    public static ManagerCatchCup Instance;

    public CatchCupLayer _lyCatchCup;

    public Camera _mainCamera;
    public Camera _UICamera;
    public Camera _catchCupCamera;
    public Rigidbody2D _ball;
    public GameObject _vessel;
    public Transform _leftValve;
    public Transform _rightValve;

    public Cup _cup;
    public Transform _frame;
    public Transform _cupBox;
    public Transform _lineUp;

    #region 生成便捷
    /// <summary>
    /// Balls are kept in creation order: indices 0 to 39 are the middle group, 40 to 69 the left
    /// and 70 to 99 the right, which is the order ActiveOneBall frees them in.
    /// </summary>
    public List<Rigidbody2D> _balls;
    public List<Transform> _loopPoints;
    public List<Cup> _cups;

    #endregion
    /// <summary>
    /// Cup travel speed along the loop; SpeedUp derives it from the level.
    /// </summary>
    public float _cupLoopSpeed;
    public int _totalCatchedBalls;

    public int _ballsCombo;


    public RectTransform _comboBox;
    public Text _txTotalScore;

    public Text _txGameLevel;
    public Text _txCombo;

    public Text _txComboMultiplier;

    public Text _txBallsLeft;

    public Text _txBestScore;

    public int _gameLevel;


    public int _multiplier;

    public int _numOfBallsLeft;

    private Transform _ballsLeft;
    private Transform _ballsRight;
    public Transform _ballsMiddle;

    public GameObject _cupParticle;

    private int _ballActiveIndex;
    private int _valveShutPara;
    private int _comboBoxPara;
    private int _cupInitPara;

    private int _numOfCupMade;

    /// <summary>
    /// Whether the combo display is showing; ComboOn fades the display in only while this is false.
    /// </summary>
    private bool _comboed;

    private void Awake()
    {
        Instance = this;
    }

    public void CatchCupMode()
    {
        _mainCamera.enabled = false;
    }

    public void GameStart()
    {
        InitializeGame();
        // Index 0 of GetComponentsInChildren is the vessel itself, so 1 to 3 are the next three
        // active transforms in hierarchy order.
        _ballsMiddle = _vessel.GetComponentsInChildren<Transform>()[1];
        _ballsLeft = _vessel.GetComponentsInChildren<Transform>()[2];
        _ballsRight = _vessel.GetComponentsInChildren<Transform>()[3];
        _loopPoints = new List<Transform>(_frame.GetComponentsInChildren<Transform>());
        // Removes _frame itself, leaving only the loop points.
        _loopPoints.RemoveAt(0);
        _multiplier = 1;
        InitializeBalls();
    }

    private void GameReStart()
    {
        GameClear();
        InitializeGame();
        Invoke("InitializeBalls", 1f);
    }

    private void GameClear()
    {
        ComboOff();
        ballCatchCup[] bs = _lyCatchCup.GetComponentsInChildren<ballCatchCup>();
        Cup[] cs = _lyCatchCup.GetComponentsInChildren<Cup>();
        for (int i = 0; i < _balls.Count; i++)
        {
            if (_balls[i] != null)
            {
                Destroy(_balls[i].gameObject);
            }
        }
        // Cups are found by searching the layer rather than through _cups.
        _balls.Clear();
        for (int i = 0; i < cs.Length; i++)
        {
            Destroy(cs[i].gameObject);
        }
    }

    public void InitializeGame()
    {
        _ballActiveIndex = 0;
        _valveShutPara = 0;
        _totalCatchedBalls = 0;
        _currentScore = 0;
        _comboBoxPara = 0;
        _cupInitPara = 0;
        _multiplier = 1;
        _gameLevel = 1;
        _ballsCombo = 0;
        _cupLoopSpeed = 0.1f;
        _numOfBallsLeft = 100;
        _numOfCupMade = 0;
        _comboed = false;
        Debug.Log("初始化");
        _txTotalScore.text = string.Empty + _currentScore;
        _txGameLevel.text = "Level " + _gameLevel;
        _txBestScore.text = string.Empty + XSingleton<RecordMgr>.Instance.BestScoreCatchCup;
        _txBallsLeft.text = string.Empty + _numOfBallsLeft;
        _txCombo.enabled = false;
        _txComboMultiplier.enabled = false;
    }

    public void ScoreUp(int score, int ballsCount)
    {
        // The level and combo checks below read the totals just updated here.
        _currentScore += score;
        _totalCatchedBalls += ballsCount;
        _ballsCombo += ballsCount;
        _txTotalScore.text = _currentScore.ToString();
        CheckGameLevel();
        CheckCombo();
        TrySaveScore(_currentScore);
        _txGameLevel.text = "Level " + _gameLevel;
    }

    /// <summary>
    /// Example: level 1 gives 0.03, level 11 gives 0.06. The starting value of 0.1 set in
    /// InitializeGame is for the first lap; Cup sets 0.03 once four cups run, before any can catch.
    /// </summary>
    private void SpeedUp()
    {
        _cupLoopSpeed = 0.03f + 0.003f * (_gameLevel - 1);
    }

    private void CheckCombo()
    {
        // At exactly 10 neither branch runs, so the combo display keeps its current state.
        if (_ballsCombo < 10)
        {
            ComboOff();
        }
        if (_ballsCombo > 10)
        {
            ComboOn();
        }
    }


    private void ComboOn()
    {
        _txCombo.enabled = true;
        _txComboMultiplier.enabled = true;
        if (!_comboed)
        {
            _txCombo.enabled = true;
            _txComboMultiplier.enabled = true;
            _txCombo.GetComponent<Animator>().SetTrigger("FadeIn");
            _txComboMultiplier.GetComponent<Animator>().SetTrigger("FadeIn");
        }
        else
        {
            // Integer division runs before Ceil, so the multiplier is combo / 20 rounded down,
            // plus 1: 45 balls give 2 + 1 = 3. It only grows while the combo lasts, and the first
            // call, which fades the display in, leaves it unchanged.
            if ((Mathf.Ceil(_ballsCombo / 20) + 1) > _multiplier)
            {
                _multiplier = (int)Mathf.Ceil(_ballsCombo / 20) + 1;
                _txComboMultiplier.GetComponent<Animator>().SetTrigger("ComboOn");
            }
        }
        XMonoSingleton<SpeakerMgr>.Instance.PlayCatchCupEffect(XMonoSingleton<SpeakerMgr>.Instance._catchCupComboOn);
        _comboed = true;
        // The label and its color both show the multiplier that the next catch scores with.
        _txComboMultiplier.text = "x" + _multiplier;
        _txComboMultiplier.color = GetColor(_multiplier);
    }

    private void ComboOff()
    {
        if (_comboed)
        {
            _txCombo.GetComponent<Animator>().SetTrigger("FadeOut");
            _txComboMultiplier.GetComponent<Animator>().SetTrigger("FadeOut");
        }
        _comboed = false;
        // Ending the combo always puts the multiplier back to 1 and the label back to a white x1.
        _multiplier = 1;
        _txComboMultiplier.color = Color.white;
        _txComboMultiplier.text = "x" + 1;
    }

    private void InitializeBalls()
    {
        float width = 0.35f;
        // Builds 17 rows 0.35 apart. Rows 0 to 4 hold 8 middle balls each (40), and rows 5 to 10
        // and 11 to 16 hold 5 balls each on the left and right (30 apiece), 100 in all.
        for (int i = 0; i < 17; i++)
        {
            if (i < 5)
            {
                for (int j = 0; j < 8; j++)
                {
                    Rigidbody2D pre = Instantiate(_ball);
                    pre.transform.SetParent(_ballsMiddle);
                    pre.transform.localPosition = new Vector2(j * width, (i) * width);
                    pre.GetComponent<ballCatchCup>().Level = 1;
                    _balls.Add(pre);
                }
            }
            else if (i < 11)
            {
                for (int j = 0; j < 5; j++)
                {
                    Rigidbody2D pre = Instantiate(_ball);
                    pre.transform.SetParent(_ballsLeft);
                    pre.transform.localPosition = new Vector2(j * width, (i - 5) * width);
                    _balls.Add(pre);
                }
            }
            else
            {
                for (int k = 0; k < 5; k++)
                {
                    Rigidbody2D pre = Instantiate(_ball);
                    pre.transform.SetParent(_ballsRight);
                    pre.transform.localPosition = new Vector2(k * width, (i - 11) * width);
                    _balls.Add(pre);
                }
            }
        }
        // Starts dripping the middle balls and makes the first cup half a second after the balls
        // exist.
        Invoke("FirstDrop", 0.5f);
        Invoke("MakeOneCup", 0.5f);
    }

    public Color GetColor(int level)
    {
        // Levels outside 1 to 15 keep this white default.
        string hex = "FFFFFF";
        switch(level)
        {
            case 1:
                hex = "FFFFFF";
                break;
            case 2:
                hex = "FFEE00";
                break;
            case 3:
                hex = "FF9110";
                break;
            case 4:
                hex = "459DFF";
                break;
            case 5:
                hex = "FF00EA";
                break;
            case 6:
                hex = "BAFE02";
                break;
            case 7:
                hex = "FF5A00";
                break;
            case 8:
                hex = "0079FF";
                break;
            case 9:
                hex = "C946FF";
                break;
            case 10:
                hex = "FF3F75";
                break;
            case 11:
                hex = "00D900";
                break;
            case 12:
                hex = "FF3D00";
                break;
            case 13:
                hex = "2540FF";
                break;
            case 14:
                hex = "9F00DA";
                break;
            case 15:
                hex = "EB0043";
                break;
        }
        return GetColorByHex(hex);
    }

    public Color GetColorByHex(string rgb)
    {
        // Reads two hex digits per channel and scales them to the 0 to 1 range, so FFFFFF gives
        // white (1, 1, 1).
        float r = int.Parse(rgb[0].ToString() + rgb[1].ToString(), System.Globalization.NumberStyles.HexNumber);
        float g = int.Parse(rgb[2].ToString() + rgb[3].ToString(), System.Globalization.NumberStyles.HexNumber);
        float b = int.Parse(rgb[4].ToString() + rgb[5].ToString(), System.Globalization.NumberStyles.HexNumber);
        return new Color(r / 255, g / 255, b / 255);
    }

    public void BallDroped(Collider2D ball)
    {
        // A missed ball ends the combo and frees the next waiting ball, so balls past the first 40
        // enter play one per miss.
        _ballsCombo = 0;
        ComboOff();
        UpdateBallsLeftText();
        ActiveOneBall();
        if (_numOfBallsLeft == 0)
        {
            // Game over is invoked by name after 0.5 seconds once no balls are left.
            Invoke("EventGameOver", 0.5f);
        }
    }

    private void DeleteBall(Collision2D ball)
    {
    }

    private void UpdateBallsLeftText()
    {
        _txBallsLeft.text = _numOfBallsLeft.ToString();
    }

    public Cup MakeOneCup()
    {
        if (_numOfCupMade < 8)
        {
            Cup pre = Instantiate(_cup);
            // New cups start at the first loop point; after 8 cups the method returns null.
            pre.transform.position = _loopPoints[0].position;
            pre.transform.SetParent(_cupBox);
            _cups.Add(pre);
            _numOfCupMade++;
            return pre;
        }
        return null;
    }
    //改变杯子速度
    public void SetLoopSpeed(float Speed)
    {
        _cupLoopSpeed = Speed;
    }

    public void ActiveOneBall()
    {
        // Returns without effect once every ball has been freed.
        if (_ballActiveIndex > _balls.Count - 1)
        {
            return;
        }
        // Enabling simulation hands the ball to the physics engine, so it starts to fall.
        _balls[_ballActiveIndex].simulated = true;
        _ballActiveIndex++;
        // The repeating drip started by FirstDrop stops after the 40 middle balls; BallDroped
        // frees the rest.
        if (_ballActiveIndex > 39)
        {
            CancelInvoke("ActiveOneBall");
        }
    }

    private void FirstDrop()
    {
        // Frees one ball every 0.04 seconds, starting 0.1 seconds from now.
        InvokeRepeating("ActiveOneBall", 0.1f, 0.04f);
    }

    private void ValveOpen()
    {
        // Each frame the pointer is held moves both valves 40% of the remaining way toward open,
        // at -90 and 90 degrees.
        _leftValve.rotation = Quaternion.Lerp(_leftValve.rotation, Quaternion.Euler(0, 0, -90), 0.4f);
        _rightValve.rotation = Quaternion.Lerp(_rightValve.rotation, Quaternion.Euler(0, 0, 90), 0.4f);
    }

    private void ValveShut()
    {
        _leftValve.rotation = Quaternion.identity;
        _rightValve.rotation = Quaternion.identity;
    }

    private void ValveShutSlowly()
    {
        _leftValve.rotation = Quaternion.Lerp(_leftValve.rotation, Quaternion.Euler(0, 0, 0), 0.4f);
        _rightValve.rotation = Quaternion.Lerp(_rightValve.rotation, Quaternion.Euler(0, 0, 0), 0.4f);
        // On the fifth call the count resets and both valves snap shut; otherwise ValveShut is
        // scheduled 0.02 seconds later, which also snaps them shut.
        _valveShutPara++;
        if (_valveShutPara == 5)
        {
            _valveShutPara = 0;
            CancelInvoke("ValveShut");
            _rightValve.rotation = Quaternion.identity;
            _leftValve.rotation = Quaternion.identity;
        }
        else
        {
            Invoke("ValveShut", 0.02f);
        }
    }

    public void UpdateScore()
    {

    }

    private void CheckGameLevel()
    {
        // Needs strictly more caught balls than the threshold, and the level rises by at most one
        // per catch.
        if (_totalCatchedBalls > ExpNeededByGameLevel(_gameLevel + 1))
        {
            _gameLevel++;
            SpeedUp();
        }
    }
    /// <summary>
    /// 升到所需等级所需最低经验，等比数列
    /// </summary>
    private float ExpNeededByGameLevel(int level)
    {
        // Sums a geometric series that starts at 20 and grows by 1.2 per level, about 100 ×
        // (1.2^(level-1) - 1): level 2 needs more than 20 balls and level 3 more than 44.
        return 20 * (1 - Mathf.Pow(1.2f, level - 1)) / -0.20000005f;
    }

    private void GameOver()
    {
        //清空所有球和所有杯子
        GameClear();
        // Sets the layer to open next and triggers the fail animation on the parent.
        GetComponentInParent<CatchCupLayer>()._nextLayer = LayerType.OverLayer;
        GetComponentInParent<Animator>().SetTrigger("fail");
    }

    private void TrySaveScore(int score)
    {
        // Compares _currentScore rather than the score argument; ScoreUp passes the same value.
        if (_currentScore > XSingleton<RecordMgr>.Instance.BestScoreCatchCup)
        {
            XSingleton<RecordMgr>.Instance.BestScoreCatchCup = _currentScore;
            _txBestScore.text = string.Empty + _currentScore;
        }
    }

    public void OnClickPause()
    {
        XMonoSingleton<LayerMgr>.Instance.PopLayer(LayerType.PauseLayer);
        // A time scale of 0 also holds Invoke timers and physics until it is restored.
        Time.timeScale = 0;
    }

    public override void EventGamePause()
    {
        base.EventGamePause();
    }

    public override void EventGameStart()
    {
        base.EventGameStart();
        GameStart();
    }

    public override void EventGameOver()
    {
        base.EventGameOver();
        GameOver();
    }

    public override void EventJumpMenu()
    {
        GameClear();
        base.EventJumpMenu();
        _lyCatchCup.EventCloseLayer(true);
    }

    public override void EventGameRestart()
    {
        GameClear();
        // The game starts again after 0.5 seconds, rerunning GameStart with fresh counters and
        // balls.
        Invoke("EventGameStart", 0.5f);
        base.EventGameRestart();
    }

    

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
        // Keys run single steps directly: D frees one ball, S starts the drip, C adds a cup, Space
        // logs the level thresholds and R clears the board.
        if (Input.GetKeyDown(KeyCode.D))
        {
            ActiveOneBall();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            //球全部开始平抛
            FirstDrop();
        }

        if (Input.GetMouseButton(0))
        {
            // Presses in the top tenth of the screen do not open the valves.
            if (Input.mousePosition.y < Screen.height * 0.9f)
            {
                ValveOpen();
            }
        }
        // Releasing the pointer snaps both valves shut at once.
        if (Input.GetMouseButtonUp(0))
        {
            //阀门关闭
            ValveShut();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            //杯子放
            MakeOneCup();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            for (int i = 0; i < 20; i++)
            {
                Debug.Log("升到" + (i + 1) + "级所需经验为" + ExpNeededByGameLevel(i + 1));
            }
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            GameClear();
        }
    }
}
