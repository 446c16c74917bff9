using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XFramework;

/// <summary>
/// What the two scene builders share: objects placed in their parent, texts, buttons with their listeners,
/// layers with their enter and close clips, blank art and sounds, and effects that delete themselves.
/// Art and sound are placeholders: only their names are kept.
/// </summary>
public static class SceneParts
{
    public const float CanvasWidth = 640;
    public const float CanvasHeight = 1136;

    public static GameObject Node(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return go;
    }

    public static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        return Node(name, parent, x, y).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, float x, float y, string text = "")
    {
        Text label = Add<Text>(name, parent, x, y);
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, float x, float y, params UnityAction[] onClick)
    {
        GameObject go = Node(name, parent, x, y);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        foreach (UnityAction action in onClick)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    public static Sprite Art(string name)
    {
        return new Sprite(name);
    }

    public static AudioClip Sound(string name)
    {
        return new AudioClip(name);
    }

    public static void Size(Component c, float width, float height)
    {
        c.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }

    public static BoxCollider2D Box(string name, Transform parent, float x, float y, float width, float height, bool isTrigger = false)
    {
        BoxCollider2D box = Add<BoxCollider2D>(name, parent, x, y);
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// A full-screen layer, closed until popped, with 0.5 s clips: the entry ends with OnAnimEnterFinish,
    /// the close (aimStatus 1, or the given triggers) with OnAnimCloseFinish.
    /// </summary>
    public static T Layer<T>(string name, Transform canvas, params string[] closeTriggers) where T : XLayer
    {
        GameObject go = Node(name, canvas);
        Size(go.transform, CanvasWidth, CanvasHeight);
        Animator animator = go.AddComponent<Animator>();
        Engine.Clip(animator, "", 0.5f, "OnAnimEnterFinish");
        Engine.Clip(animator, "aimStatus=1", 0.5f, "OnAnimCloseFinish");
        foreach (string trigger in closeTriggers)
        {
            Engine.Clip(animator, trigger, 0.5f, "OnAnimCloseFinish");
        }
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// An effect prefab that deletes itself after the given time.
    /// </summary>
    public static T Effect<T>(string name, float deleteTime) where T : Component
    {
        GameObject go = new GameObject(name);
        T effect = go.AddComponent<T>();
        go.AddComponent<AutoDelete>()._deleteTime = deleteTime;
        return Engine.Prefab(effect);
    }
}
