/*
 * Pickup brick that gives an extra ball. Any trigger entry except the fail line disables it,
 * spawns an effect at the mapped screen position, asks the ball manager for a green ball at its
 * world position and destroys it. DestroyBlock and DestroyBlockWithEffect remove it without giving
 * a ball. The save methods write -1 into the number slot where a numbered block stores its hit
 * count.
 */
using UnityEngine;
using System;
using XFramework;

public class BlockAddBall : MonoBehaviour
{
	public GameObject		_objPy;

    private Int32			_row;				// 该砖在Table中的排位
	private Int32			_hang;				// 该砖是哪层中的
	[HideInInspector]	public float _width;

	private void Start()
	{
		// Worked: a _width of 100 gives scale 1.
		float	scale			=	_width / 100;
		transform.GetComponent<RectTransform>().localScale	=	new Vector3(scale, scale, scale);
    }
    public void InitBlock(int row, int hang)
    {
        _row					=	row;
        _hang					=	hang;
    }
	public Int32 GetHang()
    {
		return _hang;
	}
	#region Collision Function
	private void OnTriggerEnter2D(Collider2D other)
    {
        // Touching the fail line gives no ball. That removal is left to DestroyBlock or
        // DestroyBlockWithEffect.
        if(other.gameObject.layer == ResMgr.LayerLineFail)
        {
            return;
        }
        // Destroy waits for the end of the frame, so a second contact in the same step finds this
        // off and gives no second ball.
        if (!enabled)
        {
            return;
        }
        enabled = false;
        Vector2 screenSize		=	ResMgr.Instance.MainCameraSize;
		Vector2 pointNow		=	GetWorldPosition();
		GameObject effect		=	Instantiate(_objPy);
		// Same fraction-to-camera mapping as Block.DestroyBlock.
		effect.transform.position	=	new Vector3(screenSize.x * pointNow.x - screenSize.x / 2, screenSize.y * pointNow.y - screenSize.y / 2, 0);
		// Passes a world-space position, which AddGreenBall assigns to the new ball's position.
		BallMgr.Instance._ballsMgr.AddGreenBall(transform.GetComponent<RectTransform>().position);
		GameObject.Destroy(this.gameObject);
	}
	#endregion
	
	public Vector2 GetWorldPosition()
	{
		Vector3 temp			=	transform.GetComponent<RectTransform>().position;
		Vector2 sceneSize		=	ResMgr.Instance.ScreenSize;

		Vector2 aimPosition		=	new Vector2(temp.x / sceneSize.x, temp.y / sceneSize.y);
		return aimPosition;
	}
	// 砖块被消除
	public void DestroyBlock()
	{
		// Removes the block without an effect and without giving a ball.
		GameObject.Destroy(this.gameObject);
	}

	public void DestroyBlockWithEffect()
	{
		Vector2 screenSize		=	ResMgr.Instance.MainCameraSize;
		Vector2 pointNow		=	GetWorldPosition();
		GameObject effect		=	Instantiate(_objPy);
		effect.transform.position	=	new Vector3(screenSize.x * pointNow.x - screenSize.x / 2, screenSize.y * pointNow.y - screenSize.y / 2, 0);
		GameObject.Destroy(this.gameObject);
	}

    public void Save(Int32 nowLayer,Int32 rowCount)
    {
        // Uses the same column and layers-back index as Block.Save.
        XSingleton<RecordMgr>.Instance.SetASNumber(_row, nowLayer - _hang, -1);
	}
    public void SaveAdvanced(int nowLayer, int rowCount)
    {
        XSingleton<RecordMgr>.Instance.SetASNumberAdvanced(_row, nowLayer - _hang, -1);
    }
}
