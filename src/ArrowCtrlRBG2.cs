/*
 * Turns a held mouse button into an aimed shot. While the button is down, the pointer is below the
 * top line and its angle from the arrow's start position lies between 10° and 170°, the arrow
 * shows and turns toward the pointer, and a column of preview dots grows under the shoot point.
 * Releasing the button shrinks the dots away and fires a ball. Held input does nothing until
 * RBGMgr reports ReadyToShoot, and ShootBall also needs the game to be Playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArrowCtrlRBG2 : MonoBehaviour {

    public GameObject _arrow;

    public Rigidbody2D _ball;
    public Transform _shootPoint;
    /// <summary>
    /// Preview dots now shown, in creation order, so the newest one is removed first.
    /// </summary>
    List<RectTransform> _balls;

    public RectTransform _aimingBall;

    /// <summary>
    /// True while an aim is held; it decides whether BallChek grows or shrinks the dots.
    /// </summary>
    bool _isShoot;
    int _aimingBallsCount;

    /// <summary>
    /// Read once in Start, so aim angles are measured from where the arrow began.
    /// </summary>
    Vector3 _ballFistPosition;

    public Transform _ballsBox;

    void Start()
    {
        _balls = new List<RectTransform>();
        _ballFistPosition = _arrow.transform.position;
    }

    /// <summary>
    /// Self-rescheduling via Invoke: while aiming it adds one preview ball every 0.02 s, up to 18,
    /// and otherwise removes one every 0.01 s until none are left, then hides the arrow.
    /// Each run cancels the runs still waiting, so only one loop goes on.
    /// </summary>
    void BallChek()
    {
        CancelInvoke("BallChek");
        if (_isShoot)
        {
            RectTransform b = Instantiate<RectTransform>(_aimingBall);
            b.SetParent(_shootPoint);
            b.anchoredPosition = new Vector2(0, 30 * (_balls.Count + 1));
            _balls.Add(b);
            if (_balls.Count < 18)
            {
                Invoke("BallChek", 0.02f);
            }
        }
        else
        {
            if (_balls.Count == 0)
            {
                _arrow.SetActive(false);
                return;
            }
            RectTransform mb = _balls[_balls.Count - 1];
            Destroy(mb.gameObject);
            _balls.Remove(mb);
            Invoke("BallChek", 0.01f);
        }
    }

    /// <summary>
    /// Last accepted aim angle in degrees, kept strictly between 10 and 170 once set; the arrow
    /// eases toward it every frame.
    /// </summary>
    float aimZ;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (!RBGMgr.Instance.ReadyToShoot)
            {
                return;
            }
            if (Input.mousePosition.y >= RBGMgr.Instance._topY.position.y)
            {
                _isShoot = false;
                Invoke("BallChek", 0.01f);
                return;
            }
            Vector3 dis = Input.mousePosition - _ballFistPosition;
            // Atan gives −90..90, so a pointer on the left gets 180 added: dis = (−100, 100) gives
            // −45 + 180 = 135. With dis.x zero and y positive, the division gives infinity and
            // Atan gives 90.
            float ag = Mathf.Atan(dis.y / dis.x) * Mathf.Rad2Deg;
            if (dis.x < 0)
            {
                ag += 180;
            }
            // Near-horizontal aims cancel the shot: dis = (100, 5) gives about 2.9°, so the dots
            // are removed.
            if (ag >= 170 || ag <= 10)
            {
                _isShoot = false;
                Invoke("BallChek", 0.01f);
                return;
            }
            else
            {
                aimZ = ag;
            }
            // Only the first frame of an aim snaps the arrow and starts the dot loop; later frames
            // only update aimZ.
            if (!_isShoot)
            {
                _arrow.SetActive(true);
                _arrow.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, ag);
                Invoke("BallChek", 0.02f);
                _isShoot = true;
            }
        }
        else
        {
            if (_isShoot)
            {
                // Clearing _isShoot before the direct BallChek call makes it start removing dots
                // at once.
                _isShoot = false;
                BallChek();
                ShootBall();
            }
        }
        // Moves the shown angle deltaTime × 15 of the way to aimZ each frame, about a quarter of
        // the gap at 60 fps.
        _arrow.GetComponent<RectTransform>().localEulerAngles =
            new Vector3(0, 0, Mathf.Lerp(_arrow.GetComponent<RectTransform>().localEulerAngles.z,
                aimZ, Time.deltaTime * 15));
    }
    void ShootBall()
    {
        if (Input.mousePosition.y < RBGMgr.Instance._topY.position.y)
        {
            if (RBGMgr.Instance._gameStatus != XFramework.XGame.GameStatus.Playing)
            {
                return;
            }
            if (!RBGMgr.Instance.ReadyToShoot)
            {
                return;
            }
            RBGMgr.Instance.ReadyToShoot = false;
            XFramework.XMonoSingleton<SpeakerMgr>.Instance.PlayRBGEffectShoot();
            // The force points from the arrow's position to the shoot point and grows with the
            // distance between them.
            Vector3 direction = _shootPoint.position - _arrow.transform.position;
            Rigidbody2D ball = Instantiate<Rigidbody2D>(_ball, _shootPoint.position, _shootPoint.rotation, _ballsBox);
            // _number is set right after Instantiate, before the ball's Start shows and colors it.
            ball.GetComponent<BallRBG>()._number = ball.GetComponent<BallRBG>().GetNumber();
            ball.AddForce(80 * direction);
        }

    }
}
