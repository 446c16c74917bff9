/*
 * Triangle block: at Start it takes shape code 1 and scales to _width / 100, and RandomAngle turns
 * it by a random number of quarter-turns, storing that count in rotationPara for saving.
 */
using UnityEngine;
using System;

public class Triangle : Block
{
    void Start()
    {
        shapeCode = 1;
        float tmp = _width / 100;
        transform.GetComponent<RectTransform>().localScale = new Vector3(tmp, tmp, tmp);

    }

    public override void RandomAngle()
    {
        base.RandomAngle();

        // GetComponentsInChildren lists this object first, so transforms[0] is the triangle
        // itself; transforms[3] turns the opposite way so its own orientation holds, and is moved
        // to a fixed local position for each case. Rotate adds to the current rotation, so calling
        // this twice adds the turns.
        Transform[] transforms = GetComponentsInChildren<Transform>();

        rotationPara = UnityEngine.Random.Range(0, 4);

        switch (rotationPara)
        {
            case 0:
                transforms[0].Rotate(0, 0, 0);
                transforms[3].Rotate(0, 0, 0);
                break;
            case 1:
                transforms[0].Rotate(0, 0, 90);
                transforms[3].Rotate(0, 0, -90);
                transforms[3].localPosition = new Vector2(29.6f, -17.1f);
                break;
            case 2:
                transforms[0].Rotate(0, 0, 180);
                transforms[3].Rotate(0, 0, -180);
                transforms[3].transform.localPosition = new Vector2(17.8f, -30);
                break;
            case 3:
                transforms[0].Rotate(0, 0, 270);
                transforms[3].Rotate(0, 0, -270);
                transforms[3].transform.localPosition = new Vector2(28.6f, -15);
                break;
            default:
                break;
        }
    }
}
