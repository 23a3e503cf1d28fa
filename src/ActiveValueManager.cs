/*
 * Counts activity per source. Each AddActivityValue call adds one to a source's tally, and a new
 * source starts from the 0 that TryGetValue leaves.
 */
using System.Collections.Generic;

public enum ActiveValueSrcID
{
    抽奖界面,
}

/// <summary>
/// The player's activity value, kept per source.
/// </summary>
public class ActiveValueManager
{
    public static ActiveValueManager instance = new ActiveValueManager();

    public Dictionary<ActiveValueSrcID, int> activityValues = new Dictionary<ActiveValueSrcID, int>();

    public void AddActivityValue(ActiveValueSrcID src)
    {
        int value;
        activityValues.TryGetValue(src, out value);
        activityValues[src] = value + 1;
    }
}
