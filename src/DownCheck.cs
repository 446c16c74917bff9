/*
 * When a collider on either ball layer enters this 2D trigger, its Ball component is passed to
 * DownBall.
 */
using UnityEngine;

public class DownCheck : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == XFramework.ResMgr.LayerBall || other.gameObject.layer == XFramework.ResMgr.LayerBallPre)
        {
            BallMgr.Instance._ballsMgr.DownBall(other.gameObject.GetComponent<Ball>());
        }
    }
}
