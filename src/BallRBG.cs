/*
 * Drives one shot ball. It flies as Rushing until slow, then stops and after 0.3 s turns Static.
 * It then grows its collider and images until they nearly fill the free space, ending Expanded and
 * kinematic. Contact from a Rushing ball of the same tag counts its number down, and at zero it
 * scores and is destroyed. Stop ends it as Failed. Finishing growth saves the board and lets
 * RBGMgr decide whether the next shot may go.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class BallRBG : BallsRBG {

    public CircleCollider2D _expandDelta;

    RectTransform[] _ballTrans;

    public StatusRBG _status;

    Image _image;

    void Awake()
    {
        _ballRigidBody = GetComponent<Rigidbody2D>();
        _ballCollider = GetComponent<CircleCollider2D>();
        _image = GetComponent<Image>();
        // Index 0 is this object's own RectTransform and index 1 the first child image;
        // ExpandSmooth resizes both.
        _ballTrans = GetComponentsInChildren<RectTransform>();
        _playSound = true;
        _status = StatusRBG.Rushing;
    }

    void Start()
    {
        _text.text = string.Empty + _number;
        _image.color = RBGMgr.Instance.GetColor(_number);
    }

    private void Move()
    {
        if (_ballRigidBody.velocity.magnitude < 50)
        {
            if (transform.position.y > RBGMgr.Instance._bottomY.position.y)
            {
                _ballRigidBody.velocity = new Vector2(0, 0);
                // GetMinDistance works in world units, so dividing by the canvas scale gives a
                // radius in the collider's own units.
                _targetRadius = RBGMgr.Instance.GetMinDistance(transform.position) / RBGMgr.Instance._canvasScale;
                Invoke("ReadyToExpand", 0.3f);
            }
        }
        
    }

    void ReadyToExpand()
    {
        _status = StatusRBG.Static;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.CompareTag(tag))
        {
            // Only contact from a ball still in flight lowers the number.
            if (coll.gameObject.GetComponent<BallRBG>()._status == StatusRBG.Rushing)
            {
                _number--;
                _image.color = RBGMgr.Instance.GetColor(_number);
            } 
        }

        if (_number == 0)
        {
            GetScore();
            DestroyBall();
        }
        else
        {
            if (_status == StatusRBG.Rushing)
            {
                XFramework.XMonoSingleton<SpeakerMgr>.Instance.PlayRBGEffectBounce();
            }
            _text.text = string.Empty + _number;
        }
    }

    public void Stop()
    {
        _ballRigidBody.velocity = new Vector2(0, 0);
        _status = StatusRBG.Failed;
        Vector2 canvasSize = XFramework.XMonoSingleton<ResMgr>.Instance.MainCameraSize;
        Vector2 v2 = GetWorldPosition();
        ParticleSystem p = Instantiate<ParticleSystem>(_objPyYellow);
        p.transform.position = new Vector3(canvasSize.x * v2.x - canvasSize.x / 2,
            canvasSize.y * v2.y - canvasSize.y / 2, 0);
        Destroy(gameObject);
    }
    void ExpandSmooth(float targetRadius)
    {
        // Stops once within 0.5 of the target. Each other frame closes 7% of the gap, so a radius
        // of 10 growing toward 60 becomes 13.5.
        if (targetRadius - _ballCollider.radius < 0.5f)
        {
            _status = StatusRBG.Expanded;
            _ballRigidBody.isKinematic = true;
            RBGMgr.Instance.GameSaveRBG();
            RBGMgr.Instance.CheckReadyToShoot();
        }
        else
        {
            float cr = Mathf.Lerp(_ballCollider.radius, targetRadius, 0.07f);
            _ballCollider.radius = cr;
            _ballTrans[0].sizeDelta = new Vector2(cr * 2, cr * 2);
            _ballTrans[1].sizeDelta = new Vector2(cr * 2 * 0.85f, cr * 2 * 0.85f);
        }
    }

    void Update()
    {
        if (_status == StatusRBG.Rushing)
        {
            Move();
        }
        if (_status == StatusRBG.Static)
        {
            if (_playSound)
            {
                XFramework.XMonoSingleton<SpeakerMgr>.Instance.PlayRBGEffectExpand();
                _playSound = false;
            }
            ExpandSmooth(_targetRadius);
        }
    }
}
