/*
 * Writes analytics records as console lines. AldeniaManager holds one shared LogSender, and each
 * method joins its arguments into one Debug.Log line, which the tests read back from the console.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum PayReason
{
    抽奖,
}

public enum PayPos
{
    抽卡界面,
}

public class AldeniaManager
{
    public static AldeniaManager instance = new AldeniaManager();

    public LogSender logSender = new LogSender();
}

/// <summary>
/// There is no analytics server here: each log is written as one line, with its values, through
/// Debug.Log.
/// </summary>
public class LogSender
{
    public void SendPageLog(bool isEnter, string page, string button, string extra)
    {
        Debug.Log("PageLog " + isEnter + " " + page + " " + button + " " + extra);
    }

    public static void SaveIntentPayInfo(PayReason reason, int productId, int eggId, int source, PayPos pos, string extra)
    {
        // Enum arguments print by member name, and the tests match parts such as "egg 8 source 3".
        Debug.Log("IntentPayInfo " + reason + " product " + productId + " egg " + eggId + " source " + source + " " + pos + " " + extra);
    }

    public void SendCollectInfo(List<Item> items, int eggId)
    {
        // Each item prints as id and count, for example "CollectInfo egg 1: 5 x1".
        Debug.Log("CollectInfo egg " + eggId + ": " + string.Join(", ", items.Select(item => item.itemId + " x" + item.Count)));
    }
}
