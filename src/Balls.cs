/*
 * Runs the player's set of balls. _balls holds balls waiting to fire and _ballDown collects those
 * that have landed. ShootBall records the angle and count, then ShootBallNow fires one ball and
 * reschedules itself every _shootRate seconds until the list is empty. DownBall counts landings,
 * and at zero asks BallMgr for a new layer, whose AddNewLayer swaps the landed list back in and
 * readies each ball. The speed methods rescale live rigidbody velocities and the firing interval,
 * and GameSave/GameRestore keep the count and x position per game mode in RecordMgr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XFramework;

public class Balls : MonoBehaviour
{
	/// <summary>
	/// Multiplier handed to each ShootInGame; Start sets it to 1 and the speed methods change it.
	/// </summary>
	public float				_velocityRate;
	public Ball					_objBall;
	public float				_velocity;
    public float				_shootRate;

	#region private Data

	// 能否可以操作球
    private bool						_isReady;
	/// <summary>
	/// Set to the queue size by ShootBall and decremented by DownBall only for balls on LayerBall,
	/// which ShootInGame assigns; reaching zero starts the next layer.
	/// </summary>
	private Int32						_totleBall;		// 发射的小球总数
	private float						_shootAngle;	// 发射的角度，准备射击后设置该角度
	private	List<Ball>					_balls;			// 当前还没发射的小球
	private List<Ball>					_ballDown;		// 当前已经落到地面上的小球 
	private Vector2						_pointAim;		// 目的地坐标 - 自动归队到地面上的位置

	#endregion
	private void Start()
	{
		_velocityRate											=		1;
        _shootRate                                              =       0.13f;
    }
    public bool IsReady
    {
        get							{return _isReady;}
        set							{_isReady		=	value;}
    }
    public float BallWidth
    {
        get							{return _objBall._width;}
        set							{_objBall._width	=	value;}
    }
    public float BallSpeed
    {
        get							{return _velocity;}
        set							{_velocity		=	value;}
    }
	// 获取第一个球的世界坐标位置
	public Vector3 FirstPosition
    {
		// World position of the first queued ball, while ArrowBallPosition gives its anchored
		// position; both return zero when nothing is queued.
		get { if (_balls.Count > 0) return _balls[0].GetComponent<RectTransform>().position;
                                    else return Vector3.zero; }
    }
    public Vector3 ArrowBallPosition
    {
        get { if (_balls.Count > 0) return _balls[0].GetComponent<RectTransform>().anchoredPosition;
                                    else return Vector3.zero; }
    }
    public int BallsCount { get { return _balls.Count; } }

    // 清除游戏
    public void GameClear()
	{
		// Destroy takes effect at the end of the frame, after which the lists are replaced with
		// empty ones.
		Ball[] ballAll		=		GetComponentsInChildren<Ball>();
        for (int i = 0; i < ballAll.Length; i++)
            GameObject.Destroy(ballAll[i].gameObject);
        BallMgr.UI.UpdateRestBall(0, 0);
        _totleBall			=		0;
        _isReady			=		true;
		_shootAngle			=		0;
		_balls				=		new List<Ball>();
		_ballDown			=		new List<Ball>();
	}
	// new 重新开始 - 仅仅有一个球
    public void ReStartGame()
    {
        _totleBall			=		0;
        _isReady			=		true;
		_pointAim			=		Vector2.zero;		// 目的地位置 - 一旦有人落到地上会修改该变量
		_balls				=		new List<Ball>();
		_ballDown			=		new List<Ball>();
		Ball ball			=		Instantiate(_objBall);
		ball._velocity		=		_velocity;
		ball.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
		// One ball at x 0, raised to the same rest height Ball.HaveDown uses.
		ball.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,BallWidth/2 + 1);
		_balls.Add(ball);
	}
    // 发射小球,排队的起点
    public void ShootBall(float angle)
    {
		_shootAngle			=		angle;
        // Worked: with 5 balls queued, five LayerBall landings must reach DownBall before
        // GameAddLayer runs.
        _totleBall			=		_balls.Count;
		_isReady			=		false;
		ShootBallNow();
	}
	// 立刻间隔发射
	private void ShootBallNow()
	{
		if(_balls.Count == 0)
		{
			return;
		}
		// Fires from the end of the list, then passes the remaining count and the fired ball's x
		// to the UI.
		Ball nowBall		=		_balls[_balls.Count - 1];
		nowBall.ShootInGame(_shootAngle, _velocityRate);
		_balls.Remove(nowBall);
		BallMgr.UI.UpdateRestBall(_balls.Count,nowBall.GetComponent<RectTransform>().anchoredPosition.x);
		if(_balls.Count != 0)
		{
			// The interval is read anew on each step, so a speed change mid-volley affects the
			// next ball.
			Invoke("ShootBallNow",_shootRate);
		}
	}
	// 有小球落到地上
	public void DownBall(Ball ball)
    {
		_ballDown.Add(ball);
		// Vector2.zero means no aim yet; the first ball to land fixes the gathering x, and later
		// ones slide to it.
		if (_pointAim == Vector2.zero)
			_pointAim = new Vector2(ball.GetComponent<RectTransform>().anchoredPosition.x,BallWidth/2 + 1);
		ball.HaveDown(_pointAim);
		if(ball.gameObject.layer == ResMgr.LayerBall)
        {
            _totleBall--;
            if (_totleBall == 0)
                BallMgr.Instance.GameAddLayer();
        }
    }
	public void AddNewLayer()
    {
		_isReady				=	true;
        _pointAim				=	Vector2.zero;
        // The landed balls become the new queue; _balls[0] below needs at least one of them.
        _balls					=	_ballDown;
		_ballDown				=	new List<Ball>();
		BallMgr.Instance._arrowCtrl._btnSpeedSwitch.SetActive(false);
		BallMgr.Instance._arrowCtrl.TimerClear();
		// Restores rate 1 and the 0.13 s interval before the next volley.
		SpeedDown();
		BallMgr.UI.UpdateRestBall(_balls.Count,_balls[0].GetComponent<RectTransform>().anchoredPosition.x);
		for(int i = 0; i < _balls.Count; i++)
		{
			_balls[i].ReadyShootPre();
		}
	}
	public void AddGreenBall(Vector2 point)
    {
        XMonoSingleton<SpeakerMgr>.Instance.PlayEffectGetBall();
        Ball ball				=	 Instantiate<Ball>(_objBall);
		ball.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
		ball.GetComponent<RectTransform>().position	=	point;
		// Drops straight down at base speed, not scaled by _velocityRate.
		ball.GetComponent<Rigidbody2D>().velocity	=	new Vector2(0, -_velocity);
		ball._velocity = _velocity;
	}
	public void GameSave()
    {
        // Modes other than Classic and Advanced save nothing; the x is saved only when a ball is
        // queued.
        if (ResMgr.gamemode == GameMode.Classic)
        {
            XSingleton<RecordMgr>.Instance.AutoSaveBall = BallsCount;
            if (BallsCount > 0)
                XSingleton<RecordMgr>.Instance.AutoSaveBallPosX = _balls[0].GetComponent<RectTransform>().anchoredPosition.x;
        }
        else if (ResMgr.gamemode == GameMode.Advanced)
        {
            XSingleton<RecordMgr>.Instance.AutoSaveBallAdvanced = BallsCount;
            if (BallsCount > 0)
                XSingleton<RecordMgr>.Instance.AutoSaveBallPosXAdvanced = _balls[0].GetComponent<RectTransform>().anchoredPosition.x;
        }
	}
    public void GameRestore()
    {
        _totleBall = 0;
        _isReady = true;
        _pointAim = Vector2.zero;       // 目的地位置 - 一旦有人落到地上会修改该变量
        _balls = new List<Ball>();
        _ballDown = new List<Ball>();
        // A saved count of zero restores one ball at x 0; otherwise that many balls are stacked at
        // the saved x.
        if (XSingleton<RecordMgr>.Instance.AutoSaveBall == 0)
        {
            Ball ball = Instantiate(_objBall);
            ball._velocity = _velocity;
            ball.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
            ball.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, BallWidth / 2 + 1);
            _balls.Add(ball);
        }
        else
        {
            float posiX = XSingleton<RecordMgr>.Instance.AutoSaveBallPosX;
            for (int i = 0; i < XSingleton<RecordMgr>.Instance.AutoSaveBall; i++)
            {
                Ball ball = Instantiate(_objBall);
                ball._velocity = _velocity;
                ball.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
                ball.GetComponent<RectTransform>().anchoredPosition = new Vector2(posiX, BallWidth / 2 + 1);
                _balls.Add(ball);
            }
        }
        BallMgr.UI.UpdateRestBall(_balls.Count, _balls[0].GetComponent<RectTransform>().anchoredPosition.x);
    }
    /// <summary>
    /// Same as GameRestore but reading the Advanced save slots.
    /// </summary>
    public void GameRestoreAdvanced()
    {
        _totleBall = 0;
        _isReady = true;
        _pointAim = Vector2.zero;       // 目的地位置 - 一旦有人落到地上会修改该变量
        _balls = new List<Ball>();
        _ballDown = new List<Ball>();
        if (XSingleton<RecordMgr>.Instance.AutoSaveBallAdvanced == 0)
        {
            Ball ball = Instantiate(_objBall);
            ball._velocity = _velocity;
            ball.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
            ball.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, BallWidth / 2 + 1);
            _balls.Add(ball);
        }
        else
        {
            float posiX = XSingleton<RecordMgr>.Instance.AutoSaveBallPosXAdvanced;
            for (int i = 0; i < XSingleton<RecordMgr>.Instance.AutoSaveBallAdvanced; i++)
            {
                Ball ball = Instantiate(_objBall);
                ball._velocity = _velocity;
                ball.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
                ball.GetComponent<RectTransform>().anchoredPosition = new Vector2(posiX, BallWidth / 2 + 1);
                _balls.Add(ball);
            }
        }
        BallMgr.UI.UpdateRestBall(_balls.Count, _balls[0].GetComponent<RectTransform>().anchoredPosition.x);
    }
    public void SwitchSpeed()
    {
		Rigidbody2D[] rigibodyAll	=	GetComponentsInChildren<Rigidbody2D>();
		int count			=		rigibodyAll.Length;
		// Toggles between rate 2 with a 0.05 s interval and rate 1 with 0.13 s, scaling every
		// child Rigidbody2D: (3, 4) becomes (6, 8), then back to (3, 4).
		if (_velocityRate != 2)
        {
			_velocityRate	=		2;
			_shootRate		=		0.05f;
			for (int i = 0; i < count; i++)
				rigibodyAll[i].velocity					=	rigibodyAll[i].velocity * _velocityRate;
		}
		else
        {
			_shootRate		=		0.13f;
			for (int i = 0; i < count; i++)
				rigibodyAll[i].velocity					=	rigibodyAll[i].velocity / _velocityRate;
			_velocityRate	=		1;
		}
	}
	//加速
	public void SpeedUp()
    {
		int count			=		0;
		Rigidbody2D[] rigibodyAll	=	GetComponentsInChildren<Rigidbody2D>();
		// Worked from rate 1: a velocity of (2, 0) becomes (5, 0) and the interval drops to 0.065
		// s.
		if (_velocityRate	!=	2.5f)
        {
			_shootRate		=		0.065f;
			_velocityRate	=		2.5f;
			count			=		rigibodyAll.Length;
			for (int i = 0; i < count; i++)
				rigibodyAll[i].velocity					=	rigibodyAll[i].velocity * _velocityRate;
		}
    }
	public void SpeedDown()
    {
		int count			=		0;
		Rigidbody2D[] rigibodyAll	=	GetComponentsInChildren<Rigidbody2D>();
		// Leaves the rate at 1, restores the 0.13 s interval, hides the arrow controller's switch
		// button and shows the x1 sprite.
		if(_velocityRate	!=	1)
        {
			_shootRate		=		0.13f;
			BallMgr.Instance._arrowCtrl._btnSpeedSwitch.SetActive(false);
			BallMgr.UI._btnSpeedSwitch.image.overrideSprite = BallMgr.UI._sprSpeedX1;
            count = rigibodyAll.Length;
			_velocityRate	=		1;
			for (int i = 0; i < count; i++)
				rigibodyAll[i].velocity					=	rigibodyAll[i].velocity * _velocityRate;
		}
	}
}
