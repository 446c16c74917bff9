/*
 * Numbered brick. InitBlock stores its table column (_row), its layer (_hang) and a hit count,
 * doubled when isDouble. Each collision plays a sound and lowers the count, recolouring from
 * ColorRes, and at zero the block spawns a particle effect and destroys itself. The effect is
 * placed by turning the screen position into a fraction of ScreenSize and mapping it onto
 * MainCameraSize centred on the origin. The Save methods write number, shape and rotation into
 * RecordMgr keyed by column and by how many layers ago the block was made.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class Block : MonoBehaviour
{
	public Text				_text;
	public Image			_imageIn;
	public Image			_imageOut;
    public GameObject       _objPy;
    [HideInInspector]	public float _width;

	private Int32				_number;
	private Int32				_row;				// 该砖在Table中的排位
	private Int32				_hang;				// 该砖是哪层中的
    public int                  shapeCode;
    public int                  rotationPara;

    private void Start()
	{
		// Worked: a _width of 50 gives scale 0.5.
		float	scale		=	_width / 100;
		transform.GetComponent<RectTransform>().localScale	=	new Vector3(scale, scale, scale);
	}
	public void InitBlock(int row, int hang, int number,bool isDouble)
    {
        _row				=	row;
        _hang				=	hang;
        // Worked: number 7 with isDouble gives 14 hits.
        _number             =   number * (isDouble?2:1);
		SetNumber();
    }
	public Int32 GetHang()
    {
		return _hang;
	}
	private void SetNumber()
    {
        _text.text			=	"" + _number;
        _imageIn.color		=	BallMgr.Instance.GetComponent<ColorRes>().GetColorIn(_number);
        _imageOut.color		=	BallMgr.Instance.GetComponent<ColorRes>().GetColorOut(_number);
	}
	// 碰撞检测
	private void OnCollisionEnter2D(Collision2D coll)
    {
        XMonoSingleton<SpeakerMgr>.Instance.PlayEffectBall();
        // Every collision counts as one hit: a block of 3 shows 2, then 1, and is destroyed on the
        // third.
        _number--;
		if(_number == 0)
        {
            DestroyBlock();
            return;
        }
		_text.text			=	""+_number;
		_imageIn.color		=	BallMgr.Instance.GetComponent<ColorRes>().GetColorIn(_number);
		_imageOut.color		=	BallMgr.Instance.GetComponent<ColorRes>().GetColorOut(_number);
	}
	public Vector2 GetWorldPosition()
	{
		Vector3 temp			=	transform.GetComponent<RectTransform>().position;
		Vector2 sceneSize		=	ResMgr.Instance.ScreenSize;

		// Worked: position (540, 960) on a (1080, 1920) screen gives (0.5, 0.5).
		Vector2 aimPosition		=	new Vector2(temp.x / sceneSize.x, temp.y / sceneSize.y);
		return aimPosition;
	}
	// 砖块被消除
	public void DestroyBlock()
	{
		Vector2 screenSize		=	ResMgr.Instance.MainCameraSize;
		Vector2 pointNow		=	GetWorldPosition();
		GameObject effect		=	Instantiate(_objPy);
		// The fraction is spread over the camera size with the origin at the centre: (0.5, 0.5)
		// maps to (0, 0), and x 0.25 with a camera width of 10 maps to -2.5.
		effect.transform.position	=	new Vector3(screenSize.x * pointNow.x - screenSize.x / 2, screenSize.y * pointNow.y - screenSize.y / 2, 0);
		GameObject.Destroy(this.gameObject);
	}
    /// <summary>
    /// •重写父类方法实现细节
    /// </summary>
    public virtual void RandomAngle()
    {
    }
	/// <summary>
	/// •复原角度
	/// </summary>
	public void RestoreAngle()
    {
		// Index 0 is this object's own transform and index 3 the fourth in hierarchy order. Rotate
		// is relative, so each call adds to the current angle. The child turns opposite to the
		// block, so its world rotation stays as it was, and is moved to a fixed offset; values
		// outside 0 to 3 do nothing.
		Transform[] children				=		GetComponentsInChildren<Transform>();
		switch(rotationPara)
		{
		case 0:
			children[0].Rotate(0, 0, 0);
			children[3].Rotate(0, 0, 0);
			break;
		case 1:
			children[0].Rotate(0, 0, 90);
			children[3].Rotate(0, 0, -90);
			children[3].localPosition			=		new Vector2(29.6f,-17.1f);
			break;
		case 2:
			children[0].Rotate(0, 0, 180);
			children[3].Rotate(0, 0, -180);
			children[3].transform.localPosition	=		new Vector2(17.8f, -30f);
			break;
		case 3:
			children[0].Rotate(0, 0, 270);
			children[3].Rotate(0, 0, -270);
			children[3].transform.localPosition	=		new Vector2(28.6f, -15f);
			break;
		}
	}
	// 砖块旋转
	public void RotateBlock()
    {
		// 250 degrees per second, independent of frame rate.
		transform.Rotate(0, 0, 250 * Time.deltaTime);
	}
	public void Save(Int32 nowLayer,Int32 rowCount)
    {
        // Worked: a block made on layer 3 and saved at layer 5 is stored two layers back.
        XSingleton<RecordMgr>.Instance.SetASNumber(_row, nowLayer - _hang, _number);
	}
    public void SaveAdvanced(int nowLayer, int rowCount)
    {
        XSingleton<RecordMgr>.Instance.SetASNumberAdvanced(_row, nowLayer - _hang, _number);
    }
    public void SaveShape(int nowLayer, int rowCount,int shapeCode)
    {
		// Stores the shapeCode argument, not the field of the same name.
		XSingleton<RecordMgr>.Instance.SetShapeCode(_row, nowLayer - _hang, shapeCode);
    }
    public void SaveRotation(int nowLayer, int rowCount, int rotationPara)
    {
        XSingleton<RecordMgr>.Instance.SetASRotation(_row, nowLayer - _hang, rotationPara);
    }
}
