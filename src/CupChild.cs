/*
 * Releases balls held under this object. RealeaseBalls turns physics on for each Rigidbody2D in
 * its hierarchy and, half a second later, moves them under ManagerCatchCup's transform.
 * RecoverCollider re-enables this object's and its parent's PolygonCollider2D, which are found in
 * Start, so it must run after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CupChild : MonoBehaviour
{
    PolygonCollider2D parentCollider;
    PolygonCollider2D thisCollider;
    Rigidbody2D[] ballsInCup;
    public void RealeaseBalls()
    {
        ballsInCup = GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < ballsInCup.Length; i++)
        {
            ballsInCup[i].simulated = true;
        }
        StartCoroutine(ResetBalls());
    }

    IEnumerator ResetBalls()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < ballsInCup.Length; i++)
        {
            ballsInCup[i].transform.SetParent(ManagerCatchCup.Instance.transform);
        }
    }

    public void RecoverCollider()
    {
        thisCollider.enabled = true;
        parentCollider.enabled = true;
    }

    // Use this for initialization
    void Start()
    {
        thisCollider = GetComponent<PolygonCollider2D>();
        parentCollider = transform.parent.GetComponent<PolygonCollider2D>();
    }
}
