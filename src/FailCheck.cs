/*
 * A collider entering the trigger ends the game unless it is an add-ball block, which is destroyed
 * with its effect instead; any collider that stays inside also ends the game.
 */
using UnityEngine;

public class FailCheck : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        BlockAddBall blockAddBall = other.gameObject.GetComponent<BlockAddBall>();
        if (blockAddBall == null)
        {
            BallMgr.Instance.EventGameFailed();
        }
        else
        {
            blockAddBall.DestroyBlockWithEffect();
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        BallMgr.Instance.EventGameFailed();
    }
}
