/*
 * Holds a reference to a ball GameObject; its per-frame update has no body.
 */
using UnityEngine;

public class ballCtrl : MonoBehaviour
{
    public GameObject _ball;

    void Update()
    {
    }
}
