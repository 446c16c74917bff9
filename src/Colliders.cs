/*
 * Fits the boundary lines and their colliders to the canvas. UpdateLine stretches the top, bottom
 * and fail-check colliders to the canvas width and the side colliders to its height. It moves the
 * top and bottom lines inward by amounts derived from distance, then records topY from the top
 * collider.
 */
using UnityEngine;

public class Colliders : MonoBehaviour
{
    //下落的四条Collider2D
    public BoxCollider2D _lineUp;
    public BoxCollider2D _lineDown;
    public BoxCollider2D _lineLeft;
    public BoxCollider2D _lineRight;
    public BoxCollider2D _lineFailCheck;

    //方块的四个Collider2D
    public BoxCollider2D _squareCollider;
    public CircleCollider2D _circleCollider;
    public Collider2D _triangleCollider;
    public Collider2D _hexagonCollider;

    public RectTransform _transLineUp;
    public RectTransform _transLineDown;

    //上线的顶部坐标 150pix -> (LayerMgr)HeigthTimes -> ?pix
    [HideInInspector]
    public float topY;

    public void UpdateLine(float distance)
    {
        Vector2 tmp;

        tmp = _transLineUp.sizeDelta;
        tmp.x = LayerMgr.Instance.CanvasSize.x;
        _transLineUp.sizeDelta = tmp;

        tmp = _transLineDown.sizeDelta;
        tmp.x = LayerMgr.Instance.CanvasSize.x;
        _transLineDown.sizeDelta = tmp;

        float fix = distance - 220; //修正值， 仅考虑拉伸，无情况可压缩(压缩时为负数，实际上最小才是基准+0）
        float lineUpFix = 100 + fix / 3;
        float lineDownFix = 120 + fix * 2 / 3;

        Vector2 temp;

        temp = _transLineUp.anchoredPosition;
        temp.y = (LayerMgr.Instance.CanvasSize.y / 2) - lineUpFix;
        _transLineUp.anchoredPosition = temp;

        temp = _transLineDown.anchoredPosition;
        temp.y = lineDownFix - LayerMgr.Instance.CanvasSize.y / 2;
        _transLineDown.anchoredPosition = temp;

        Vector2 transform;

        //上线碰撞体
        transform = _lineUp.size;
        transform.x = LayerMgr.Instance.CanvasSize.x;
        _lineUp.size = transform;

        transform = _lineUp.offset;
        // Each collider offset follows the same value as its visible line: the top uses lineUpFix
        // plus 25, the bottom lineDownFix minus 25, and the fail check lineDownFix plus 50.
        transform.y = -lineUpFix + 25;
        _lineUp.offset = transform;

        //下线碰撞体
        transform = _lineDown.size;
        transform.x = LayerMgr.Instance.CanvasSize.x;
        _lineDown.size = transform;

        transform = _lineDown.offset;
        transform.y = lineDownFix - 25;
        _lineDown.offset = transform;

        //左右方向碰撞体
        transform = _lineLeft.size;
        transform.y = LayerMgr.Instance.CanvasSize.y;
        _lineLeft.size = transform;

        transform = _lineRight.size;
        transform.y = LayerMgr.Instance.CanvasSize.y;
        _lineRight.size = transform;

        //游戏结束判定碰撞体
        transform = _lineFailCheck.size;
        transform.x = LayerMgr.Instance.CanvasSize.x;
        _lineFailCheck.size = transform;

        transform = _lineFailCheck.offset;
        transform.y = lineDownFix + 50;
        _lineFailCheck.offset = transform;

        // The final 25 cancels the +25 in the top offset, leaving the top collider object's world
        // y minus lineUpFix.
        topY = _lineUp.GetComponent<RectTransform>().position.y + _lineUp.GetComponent<BoxCollider2D>().offset.y - 25;

    }
}
