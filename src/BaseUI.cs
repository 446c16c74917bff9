using UnityEngine;

/// <summary>
/// A panel of the 1010 game, loaded, shown and hidden by UIManager.
/// </summary>
public class BaseUI : MonoBehaviour
{
    [HideInInspector]
    public bool isAwaked = false;

    public virtual void Awake()
    {
        isAwaked = true;
    }

    public virtual void Active()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool isActive()
    {
        return gameObject.activeSelf;
    }

    public virtual void Refresh(object data)
    {
    }
}
