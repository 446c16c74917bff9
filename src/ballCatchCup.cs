/*
 * Ball state: a scoring level that cups set, and a flag marking the ball as dropped.
 */
using UnityEngine;
using XFramework;

public class ballCatchCup : MonoBehaviour
{
    public int Level = 1;
    public bool _droped = false;

    void Update()
    {
    }
}
