using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each panel from its prefab, UI/&lt;name&gt;, the first time it is shown and keeps it by name.
/// </summary>
public class UIManager
{
    public static UIManager instance = new UIManager();

    public Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();

    public void ShowPanel(string name, int depth)
    {
        if (!panels.ContainsKey(name))
        {
            panels[name] = Resources.Load("UI/" + name) as GameObject;
        }
        panels[name].SetActive(true);
    }

    public void HidePanel(string name, bool destroy)
    {
        if (!panels.ContainsKey(name))
        {
            return;
        }
        panels[name].SetActive(false);
        if (destroy)
        {
            panels.Remove(name);
        }
    }
}
