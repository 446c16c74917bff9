/*
 * Aims and fires balls. Each frame Update first checks for a click that launches a ball, then
 * swings the arrow back and forth. Both steps need RBGMgr to report the Playing status. The swing
 * only advances while RBGMgr.ReadyToShoot is true, and a shot clears that flag, so the arrow holds
 * still until the flag is set again. A ball is cloned at the shoot point under _balls and pushed
 * along the vector from the arrow's pivot to the shoot point.
 */
using UnityEngine;

public class ArrowCtrlRBG : MonoBehaviour
{
    public Transform _arrow;
    public Rigidbody2D _ball;
    public Transform _shootPoint;
    public Transform _balls;
    //角度改变速率
    public float _rotateSpeed;
    //箭头摆动方向
    public int _rotateDirection;

    public bool _doSway;

    //是否按下
    bool _isShoot = false;

    /// <summary>
    /// 箭头摆动
    /// </summary>
    void ArrowSway()
    {
        if (!_doSway)
            return;

        if (RBGMgr.Instance._gameStatus != XFramework.XGame.GameStatus.Playing)
        {
            return;
        }

        // Degrees to turn this frame, signed by the current direction; at the 40 deg/s set in
        // Start and 60 frames a second this is about 0.67 degrees.
        float rotateAngle = _rotateSpeed * Time.deltaTime * _rotateDirection;

        //只有准备好的情况下才摆动
        if (RBGMgr.Instance.ReadyToShoot)
        {
            _arrow.Rotate(0, 0, rotateAngle);
        }

        float angle = _arrow.eulerAngles.z;
        //(解决bug点此)在摆动的每个临界点之前进行方向转换，如果转折点在摆动方向在同方向的临界点之后操作则角度会有色差，因要保证x轴旋转中心不变，进行余弦相似度运算才能使x轴旋转中心不变，但反而麻烦，目前设定至上向下方向转换的右临界点变为右向左运动或左向右运动的左临界点  ps 参考图表：圆心环形图

        if (angle > 70 && angle < 90)
            _rotateDirection = -1;

        // With the 70–90 window above, this keeps eulerAngles.z (reported as 0–360) sweeping
        // between about +70 and -70 degrees, since -70 reads as 290; both windows are far wider
        // than one frame's step, so a step cannot jump past them.
        if (angle > 200 && angle < 290)
            _rotateDirection = 1;
    }

    /// <summary>
    /// 射球
    /// </summary>
    void ShootBall()
    {
        //1. 点击按钮
        //2. 处理规定区域的点击
        //3. 射球

        if (Input.GetMouseButtonDown(0))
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

                // Cleared before the ball is made, so further clicks and the sway stop until
                // ReadyToShoot becomes true again.
                RBGMgr.Instance.ReadyToShoot = false;
                SpeakerMgr.Instance.PlayRBGEffectShoot();

                //箭头到发射点的向量
                Vector3 direcVec = _shootPoint.position - _arrow.position;

                //创建球
                Rigidbody2D fireball = Instantiate(_ball, _shootPoint.position, _shootPoint.rotation, _balls);
                fireball.GetComponent<BallRBG>()._number = fireball.GetComponent<BallRBG>().GetNumber();

                // The force grows with the pivot-to-shoot-point distance: with the shoot point 2
                // units from the arrow, the push has magnitude 90.
                fireball.AddForce(45f * direcVec);
            }
        }
    }

    /// <summary>
    /// 不按鼠标的射球
    /// </summary>
    void ShootNow()
    {
        SpeakerMgr.Instance.PlayRBGEffectShoot();
        Vector3 direcVec = _shootPoint.position - _arrow.position;
        Rigidbody2D fireball = Instantiate(_ball, _shootPoint.position, _shootPoint.rotation, _balls);

        fireball.AddForce(45f * direcVec);

        fireball.GetComponent<BallRBG>()._status = StatusRBG.Rushing;
        _isShoot = false;
    }

    public void RotateClear()
    {
        _arrow.localRotation = Quaternion.Euler(0, 0, 0);
    }

    void Start()
    {
        _rotateSpeed = 40;
        _rotateDirection = 1;
        _isShoot = false;
    }

    void Update()
    {
        ShootBall();
        ArrowSway();
    }
}
