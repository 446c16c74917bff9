/*
 * Moves one ball. It launches the ball by angle, counts back-to-back hits on UI-layer colliders
 * and after more than ten pushes its velocity outward. When HaveDown is called it stops the ball
 * and eases it toward an aim point each frame until ReadyShoot snaps it there. ReadyShootPre
 * reaches ReadyShoot after a 0.3 s Invoke, and lockCollision is set by Shoot and cleared by
 * ShootInGame.
 */
using System;
using UnityEngine;
using XFramework;

public class Ball : MonoBehaviour
{
	public float		_velocityRate;
	[HideInInspector]	public float _velocity;
	[HideInInspector]	public float _width;

	#region private variable
	
	/// <summary>
	/// Resting point given by HaveDown; Update lerps toward it while _needClose is set, and
	/// ReadyShoot jumps straight to it.
	/// </summary>
	private Vector2		_aimPosition;	
	private bool		_needClose;		// 如果激活组件，在帧更新后需要靠拢的位置
	private Int32		collisionCount;	// 连续碰到UI边框的次数
	private bool		lockCollision;

	#endregion

	private void Start()
	{
		_needClose		=	false;
		// Worked: a _width of 56 gives a uniform scale of 2.
		float scale		=	_width / 28;
		transform.GetComponent<RectTransform>().localScale	=	new Vector3(scale, scale, scale);
    }
    private void Update()
    {
        if(!_needClose) return;
		// Lerp clamps its factor to 1, so at 60 fps about 0.42 of the remaining gap is closed each
		// frame, and any frame longer than 0.04 s lands exactly on the aim.
		transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(transform.GetComponent<RectTransform>().anchoredPosition, _aimPosition, Time.deltaTime * 25);
    }
    private void OnCollisionEnter2D(Collision2D coll)
	{
		// While locked, hits leave collisionCount untouched; only ShootInGame unlocks.
		if(lockCollision)
		{
			return;
		}
		if (coll.gameObject.layer == ResMgr.LayerUI)
            collisionCount++;
		else
            collisionCount = 0;

		// Fires on the eleventh UI hit in a row and adds 5 away from zero on each axis, so a zero
		// component turns negative: (3, 0) becomes (8, -5).
		if(collisionCount > 10)
        {
            Vector2 velocityNow = GetComponent<Rigidbody2D>().velocity;
            if (velocityNow.y > 0) velocityNow.y += 5;
            else velocityNow.y -= 5;
            if (velocityNow.x > 0) velocityNow.x += 5;
            else velocityNow.x -= 5;
            GetComponent<Rigidbody2D>().velocity = velocityNow;
            collisionCount = 0;
        }
    }
	
    public void Shoot(float angle)
    {
		lockCollision = true;
		angle *= Mathf.PI / 180;
		// x is the negated sine and y the cosine, so this direction differs from ShootInGame for
		// the same angle.
		float tmpX	=	-Mathf.Sin(angle) * _velocity;
		float tmpY	=	Mathf.Cos(angle)  * _velocity;
		GetComponent<Rigidbody2D>().velocity	=	new Vector2(tmpX, tmpY);
    }
    public void ShootInGame(float angle,float velocityRate)
    {
        // The angle is measured from +x here: 90° at _velocity 10 and rate 2 gives about (0, 20).
        // The layer change is what lets Balls.DownBall count this ball.
        float velocityReal = _velocity * velocityRate;
        lockCollision = false;
		gameObject.layer = ResMgr.LayerBall;
        angle *= Mathf.PI / 180;
        float tmpX = Mathf.Cos(angle) * velocityReal;
        float tmpY = Mathf.Sin(angle) * velocityReal;
        GetComponent<Rigidbody2D>().velocity = new Vector2(tmpX, tmpY);
    }
	// 球落到地面
	public void HaveDown(Vector2 lastPosition)
	{
        collisionCount = 0;
        GetComponent<Rigidbody2D>().velocity		=	new Vector2(0, 0);
		_aimPosition 								=	lastPosition;
        Vector2 posi								=	GetComponent<RectTransform>().anchoredPosition;
		// Only y is forced to the rest height; x keeps the landing spot and Update slides it to
		// the aim.
		posi.y										=	_width / 2 + 1;
        GetComponent<RectTransform>().anchoredPosition = posi;
        _needClose									=	true;
	}
	public void ReadyShootPre()	// 等待后进入到准备射击状态
    {
		// Invoke looks up the method by name, so renaming ReadyShoot stops this call with no
		// compile error.
		Invoke("ReadyShoot", 0.3f);
    }
    public void ReadyShoot()
    {
		_needClose									=	false;
        GetComponent<RectTransform>().anchoredPosition = _aimPosition;
	}
}
