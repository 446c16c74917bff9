/*
 * While any collider without BlockAddBall stays in the trigger, switches the warning line animator
 * on and sets its warning value to 1.
 */
using UnityEngine;

public class WarningCheck : MonoBehaviour
{
    public Animator _lineDown;

    void OnTriggerStay2D(Collider2D other)
    {
        BlockAddBall blockAddBall = other.gameObject.GetComponent<BlockAddBall>();
        if(blockAddBall == null)
        {
            _lineDown.enabled = true;
            _lineDown.SetInteger("warning", 1);
        }
    }
}
