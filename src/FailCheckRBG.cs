/*
 * Watches a trigger zone. A collider tagged BallRBG that is moving down when it enters or stays
 * plays the fail line animation and sound and is stopped through BallRBG.Stop; one second later
 * RBGMgr.EventGameFailed runs.
 */
using UnityEngine;

public class FailCheckRBG : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D collision)
    {
        Rigidbody2D r = collision.GetComponent<Rigidbody2D>();
        if (collision.tag == "BallRBG")
        {
            // Balls moving up pass through; only falling ones end the game.
            if (r.velocity.y < 0 )
            {
                RBGMgr.Instance._checLine.SetTrigger("fail");
                XFramework.XMonoSingleton<SpeakerMgr>.Instance.PlayRBGEffectFailed();
                Invoke("GameFailed", 1);
                collision.GetComponent<BallRBG>().Stop();
            } 
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        Rigidbody2D r = collision.GetComponent<Rigidbody2D>();
        if (collision.tag == "BallRBG")
        {
            if (r.velocity.y < 0)
            {
                RBGMgr.Instance._checLine.SetTrigger("fail");
                XFramework.XMonoSingleton<SpeakerMgr>.Instance.PlayRBGEffectFailed();
                Invoke("GameFailed", 1);
                collision.GetComponent<BallRBG>().Stop();
            }
        }
    }

    public void GameFailed()
    {
        RBGMgr.Instance.EventGameFailed();
    }

}
