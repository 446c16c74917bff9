/*
 * On trigger entry, it moves the entering object to ResMgr.LayerBall, or destroys it when isDelete
 * is set.
 */
using UnityEngine;

public class TriggerLine : MonoBehaviour
{
    public bool isDelete;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isDelete)
        {
            other.gameObject.layer = XFramework.ResMgr.LayerBall;
        }
        else//删除球
        {
            Destroy(other.gameObject);
        }
    }
}
