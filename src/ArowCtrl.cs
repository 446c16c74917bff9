/*
 * Turns a held pointer into an aim angle, shows it as an arrow with a line of up to 20 dots, and
 * on release fires the balls through BallMgr at the last accepted angle. The dot line grows and
 * shrinks through BallChek rescheduling itself with Invoke, and _hasAdd chooses which way it goes.
 * A shot starts a timer that shows the speed button after 13 seconds. GameStart must run before
 * any aiming, since it creates the dot list.
 */
using UnityEngine;
using XFramework;

public class ArowCtrl : MonoBehaviour 
{

    public GameObject _arrowHelp;
    public GameObject _arrowNormal;
    public RectTransform _objBall;
    public RectTransform _ballsTrans;

    public float _timeSinceShot;

    public bool _timerOn;

    public GameObject _btnSpeedSwitch;


    /// <summary>
    /// True while a valid aim is held; it makes BallChek add dots, and releasing the pointer fires
    /// only when it is set.
    /// </summary>
    private bool _hasAdd;
    private System.Collections.Generic.List<RectTransform> _balls;

    float aimZ;

    public void InitSize(float width)
    {
        Vector2 vec2 = _arrowHelp.GetComponent<RectTransform>().anchoredPosition;
        // Lifts the arrow by half the ball width plus one, so a ball 20 wide puts it at y 11.
        vec2.y = width / 2 + 1;
        _arrowHelp.GetComponent<RectTransform>().anchoredPosition = vec2;
        vec2 = _arrowNormal.GetComponent<RectTransform>().anchoredPosition;
        vec2.y = width / 2 + 1;
        _arrowNormal.GetComponent<RectTransform>().anchoredPosition = vec2;
    }

    public void GameClear()
    {
        if (_arrowHelp != null)
        {
            _arrowHelp.SetActive(false);
            _arrowHelp.GetComponent<Animator>().enabled = true;
        }
            
        _btnSpeedSwitch.SetActive(false);
        _hasAdd = false;
        TimerClear();
        Invoke("BallChek", 0.01f);
    }

    public void GameStart()
    {

        

        _hasAdd = false;
        _timerOn = false;
        SpeedReset();
        _btnSpeedSwitch.SetActive(false);
        _balls = new System.Collections.Generic.List<RectTransform>();
        // The help arrow is shown only while no best score exists; otherwise it is destroyed and
        // nulled, so the later null checks skip it.
        if (XSingleton<RecordMgr>.Instance.BestScore == 0 && _arrowHelp != null)
        {
            _arrowHelp.SetActive(true);
           
        }
        else
        {
            DestroyObject(_arrowHelp);
            _arrowHelp = null;
        }
        NewLayer();
    }

    public void Update()
    {
        CheckShootTime();
        if (Input.GetMouseButton(0))
        {
            if (!BallMgr.Instance.IsInPlaying)
            {
                return;
            }
            if(!BallMgr.Instance.IsReadyShoot)
            {
                return;
            }
            // Holding above the limit line cancels the aim: the dots shrink away and releasing
            // will not fire.
            if (Input.mousePosition.y >= BallMgr.Instance.TouchOutPositionY)
            {
                _hasAdd = false;
                Invoke("BallChek", 0.01f);
                return;
            }
            if (_arrowHelp != null)
            {
                DestroyObject(_arrowHelp);
                _arrowHelp = null;
            }
            Vector3 mousePlayerDelta = Input.mousePosition - BallMgr.Instance._ballsMgr.FirstPosition;
            // Atan gives -90 to 90 degrees, and adding 180 when x is negative maps points up and
            // to the left into 90 to 180; delta (-1, 1) gives -45 + 180 = 135.
            float z = Mathf.Atan(mousePlayerDelta.y / mousePlayerDelta.x) * Mathf.Rad2Deg;
            if (mousePlayerDelta.x < 0)
            {
                z += 180;
            }
            // Rejects aims within 2 degrees of horizontal; points below the launch point also land
            // here, because they give angles under 2 or of at least 178.
            if (z >= 180 - 2 || z <= 2)
            {
                _hasAdd = false;
                Invoke("BallChek", 0.01f);
                return;
            }
            aimZ = z;
            // Only the first valid frame shows the arrow and starts the dot loop; later frames
            // only update aimZ.
            if (!_hasAdd)
            {
                _arrowNormal.SetActive(true);
                _arrowNormal.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, z);
                Invoke("BallChek", 0.02f);
                _hasAdd = true;
            }

        }
        else
        {
            if (_hasAdd)     //只有前面进行过Add才有机会追加Shoot
            {
                _hasAdd = false;
                // With _hasAdd now false, this call removes one dot and keeps the shrink loop
                // going while the shot is fired.
                BallChek();
                BallMgr.Instance._ballsMgr.ShootBall(aimZ);
                _timerOn = true;
            }
        }
        // Eases the arrow toward aimZ every frame at a rate scaled by frame time, so it keeps
        // turning toward the aim after release.
        _arrowNormal.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, Mathf.Lerp(_arrowNormal.GetComponent<RectTransform>().localEulerAngles.z, aimZ, Time.deltaTime * 15));
    }

    public void CheckShootTime()
    {
        if (_timerOn)
        {
            _timeSinceShot += Time.deltaTime;
            // Shows the speed button once per shot, because clearing the timer stops the counting
            // until the next release.
            if(_timeSinceShot > 13)
            {
                _btnSpeedSwitch.SetActive(true);
                TimerClear();
            }
        }
    }
    public void TimerClear()
    {
        _timerOn = false;
        _timeSinceShot = 0;
    }

    public void SpeedReset()
    {
        _btnSpeedSwitch.SetActive(false);
        BallMgr.UI._btnSpeedSwitch.image.overrideSprite = BallMgr.UI._sprSpeedX1;
        BallMgr.Instance._ballsMgr._velocityRate = 1f;
        BallMgr.Instance._ballsMgr._shootRate = 0.13f;
    }


    /// <summary>
    /// Runs as a self-rescheduling loop: while aiming it adds a dot every 0.02 seconds up to 20,
    /// and otherwise it removes one every 0.01 seconds until none are left, then hides the arrow.
    /// Each run cancels the runs still waiting, so only one loop goes on.
    /// </summary>
    void BallChek()
    {
        CancelInvoke("BallChek");
        if (_hasAdd)
        {
            RectTransform ball = Instantiate(_objBall);
            ball.SetParent(_ballsTrans);
            // Dots sit 30 units apart along the arrow, the first at 30 and the twentieth at 600.
            ball.anchoredPosition = new Vector2(0, 30 * (_balls.Count + 1));
            _balls.Add(ball);
            if (_balls.Count < 20)
            {
                Invoke("BallChek", 0.02f);
            }

        }
        else
        {
            if (_balls.Count == 0)
            {
                //不显示
                _arrowNormal.SetActive(false);
            }
            else
            {
                RectTransform ball = _balls[_balls.Count - 1];
                Destroy(ball.gameObject);
                _balls.Remove(ball);
                Invoke("BallChek", 0.01f);
            }

        }
    }

    public void NewLayer()
    {
        Vector2 vec2 = _arrowNormal.GetComponent<RectTransform>().anchoredPosition;
        vec2.x = BallMgr.Instance._ballsMgr.ArrowBallPosition.x;
        _arrowNormal.GetComponent<RectTransform>().anchoredPosition = vec2;
    }

}
