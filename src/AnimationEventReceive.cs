using UnityEngine;

/// <summary>
/// Sits on a 1010 panel and holds the sound button's two sprites.
/// </summary>
public class AnimationEventReceive : MonoBehaviour
{
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
}
