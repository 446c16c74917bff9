/*
 * Retires balls that fall into this trigger: each ball is handled once, reported to
 * ManagerCatchCup with a sound, and destroyed two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XFramework;


public class BottomCheck : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!other.gameObject.GetComponent<ballCatchCup>()._droped)
        {
            StartCoroutine(DestroyBalls(other));
            SpeakerMgr.Instance.PlayCatchCupEffect(SpeakerMgr.Instance._catchCupComboOff);
            ManagerCatchCup.Instance.BallDroped(other);
            // Setting the flag stops later trigger entries of the same ball from counting it
            // twice.
            other.gameObject.GetComponent<ballCatchCup>()._droped = true;
        }
        
    }
    private IEnumerator DestroyBalls(Collider2D other)
    {
        // The decrement runs at once inside StartCoroutine, before the first yield; only the
        // destroy waits two seconds.
        ManagerCatchCup.Instance._numOfBallsLeft -= 1;
        yield return new WaitForSeconds(2);
        if (other != null)
            Destroy(other.gameObject);
    }
}
