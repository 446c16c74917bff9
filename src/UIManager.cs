using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides the 1010 panels by name. A panel is loaded from Resources once, under NormalRoot, and
/// kept in allUIDatas; dragged pieces are lifted under the pop root.
/// </summary>
public class UIManager
{
    public static Dictionary<string, BaseUI> allUIDatas = new Dictionary<string, BaseUI>();

    public static Transform GetPopRoot
    {
        get
        {
            return GameObject.Find("PopRoot").transform;
        }
    }

    public static GameObject InstantiatePrefab(string name)
    {
        return Object.Instantiate(Resources.Load<GameObject>(name));
    }

    public static void Show(string name)
    {
        BaseUI ui;
        if (!allUIDatas.TryGetValue(name, out ui))
        {
            GameObject go = InstantiatePrefab(name);
            go.transform.SetParent(GameObject.Find("NormalRoot").transform, false);
            ui = go.GetComponent<BaseUI>();
            allUIDatas[name] = ui;
        }
        ui.Active();
    }

    public static void Hide(string name)
    {
        BaseUI ui;
        if (allUIDatas.TryGetValue(name, out ui))
        {
            ui.Hide();
        }
    }
}
