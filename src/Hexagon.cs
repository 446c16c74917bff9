/*
 * Hexagon block: sets shape code 2 at Start and scales to _width / 100, so width 150 gives 1.5.
 */
using UnityEngine;

public class Hexagon : Block
{
    void Start()
    {
        shapeCode = 2;
        float tmp = _width / 100;
        transform.GetComponent<RectTransform>().localScale = new Vector3(tmp, tmp, tmp);
    }
}
