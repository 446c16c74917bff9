/*
 * While started, swings its RectTransform around z by a sine of ±20°, advancing the phase 0.05 per
 * frame; the counter cycles 0–54.
 */
using UnityEngine;
public class AutoArow : MonoBehaviour {
    int _shootTime = 45;
    private float _currentTime;

    bool isStart;
    public Ball _objBall;

    public RectTransform _parent;

    void Update()
    {
        if (!isStart)
        {
            return;
        }
        float z = Mathf.Sin(_currentTime);
        GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, z * 20);
        _currentTime += 0.05f;
        _shootTime++;
        if (_shootTime >= 55)
        {
            _shootTime = 0;
        }
    }
    public void StartShooting()
    {
        isStart = true;
    }
     
    public void FinishShooting()
    {
        isStart = false;
    }

}
