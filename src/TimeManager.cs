/*
 * Forwards Unity's per-frame Update to whatever handlers are attached to OnUpdate. Instance points
 * to the most recently awakened TimeManager.
 */
using UnityEngine;
using DG.Tweening;
public class TimeManager : MonoBehaviour
{
    private static TimeManager _instance;
    public static TimeManager Instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }
    public delegate void mUpdate();
    public mUpdate OnUpdate;
    void Update()
    {
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }
}
