/*
 * Plays the ball-collision sound whenever a 2D collision with this object begins.
 */
using UnityEngine;
using XFramework;

public class Buffer : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D other)
    {
        SpeakerMgr.Instance.PlayCatchCupEffect(SpeakerMgr.Instance._catchCupBallCollision);
    }
}
