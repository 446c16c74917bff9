/*
 * Supplies block colours that step through two palettes according to a block's number.
 */
using UnityEngine;

public class ColorRes : MonoBehaviour
{
    public Color[] _blockColorsIn;
    public Color[] _blockColorsOut;

    public int _colorStep;

    public Color GetColorIn(int num)
    {
        // 1. 确定范围 2. 范围内均匀渐变， 例如 step=3, 1~2->2~3->3~4

        int index1 = num / _colorStep % _blockColorsIn.Length;
        // Each palette entry covers _colorStep numbers and fades linearly into the next, wrapping
        // to entry 0 after the last: with step 3 and four colours, 7 gives entry 2 plus a third of
        // the way to entry 3, and 11 gives entry 3 fading toward entry 0.
        int between = num % _colorStep;

        Color start = _blockColorsIn[index1];
        Color end = (index1 + 1) >= _blockColorsIn.Length ? _blockColorsIn[0] : _blockColorsIn[index1 + 1];

        Color temp = (end - start) / _colorStep;

        Color finalColor = start + temp * between;

        return finalColor;
    }

    public Color GetColorOut(int num)
    {
        // 1. 确定范围 2. 范围内均匀渐变， 例如 step=3, 1~2->2~3->3~4

        int index1 = num / _colorStep % _blockColorsOut.Length;
        int between = num % _colorStep;

        Color start = _blockColorsOut[index1];
        Color end = (index1 + 1) >= _blockColorsOut.Length ? _blockColorsOut[0] : _blockColorsOut[index1 + 1];

        Color temp = (end - start) / _colorStep;

        Color finalColor = start + temp * between;

        return finalColor;
    }
}
