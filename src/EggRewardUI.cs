using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The reward panel: lists the drawn items, name and count, a line each.
/// </summary>
public class EggRewardUI : MonoBehaviour
{
    public static EggRewardUI instance;
    public static string Name = "EggRewardUI";

    public int numInTip;
    public UILabel labItems;

    private void Awake()
    {
        instance = this;
    }

    public static void Show(OpenEggFrom from, PayConfigItem normalCfg, PayConfigItem superCfg, List<Item> items, OpenEggParam param, Vector3 center, CallBack_Void refresh, bool isTen)
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.labItems.text = string.Join("\n", items.Select(item => ItemManager.instance.GetItem(item.itemId).name + " x" + item.Count));
    }
}
