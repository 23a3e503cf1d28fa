using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The prices of one source's draws: an itemId of 0 or below is money, 2 coins, anything else
/// diamonds, and Count is the price.
/// </summary>
public class OpenEggPriceCfg
{
    public Item normalPrice;
    public Item superPrice;
}

/// <summary>
/// One ten-draw pool: its rounds, in order, and the cursor on the round the next ten-draw takes. An
/// itemId of -1 marks the targeted reward.
/// </summary>
public class OpenEggItem
{
    public List<List<Item>> rounds;
    public int cursor;

    public OpenEggItem(params List<Item>[] rounds)
    {
        this.rounds = rounds.ToList();
    }

    public List<Item> getItems()
    {
        return rounds[cursor].Select(item => new Item(item.itemId, item.Count)).ToList();
    }
}

/// <summary>
/// The gacha machine of this screen: the shop and the shown models. There is no art here for the
/// draw animations.
/// </summary>
public class OpenEggMachine : OpenEggInf
{
    public void PlayOneShot()
    {
    }

    public void PlaySuper()
    {
    }

    public GameObject GetShowModel(OpenEggFrom from, int itemId, Transform container)
    {
        var model = new GameObject("model_" + itemId);
        model.transform.parent = container;
        return model;
    }

    public void ShowShop()
    {
        UIManager.instance.ShowPanel("ShopUI", 0);
    }
}

/// <summary>
/// The draw config per source. Sources without prices or a single-draw pool use NONE's; the plain
/// ten-draw pool is NONE's, kept under itemId -1.
/// </summary>
public class OpenEggManager
{
    public static OpenEggManager Instance = new OpenEggManager();

    public OpenEggInf Inf = new OpenEggMachine();

    private Dictionary<OpenEggFrom, OpenEggPriceCfg> prices = new Dictionary<OpenEggFrom, OpenEggPriceCfg>
    {
        { OpenEggFrom.NONE, new OpenEggPriceCfg { normalPrice = new Item((int)ItemID.COIN, 100), superPrice = new Item(0, 30) } },
        { OpenEggFrom.宠物, new OpenEggPriceCfg { normalPrice = new Item((int)ItemID.DIAMOUND, 30), superPrice = new Item((int)ItemID.DIAMOUND, 280) } },
    };

    private Dictionary<OpenEggFrom, List<Item>> singleItems = new Dictionary<OpenEggFrom, List<Item>>
    {
        { OpenEggFrom.NONE, new List<Item> { new Item(4, 1), new Item(5, 1), new Item(6, 2), new Item(7, 2), new Item(8, 3) } },
        { OpenEggFrom.宠物, new List<Item> { new Item(4, 2), new Item(5, 2), new Item(101, 1) } },
    };

    private Dictionary<(OpenEggFrom, int), OpenEggItem> pools = new Dictionary<(OpenEggFrom, int), OpenEggItem>
    {
        {
            (OpenEggFrom.NONE, -1), new OpenEggItem(
                new List<Item> { new Item(4, 1), new Item(5, 1), new Item(6, 1), new Item(7, 1), new Item(8, 1), new Item(4, 2), new Item(5, 2), new Item(6, 2), new Item(7, 2), new Item(102, 1) },
                new List<Item> { new Item(8, 2), new Item(4, 1), new Item(5, 1), new Item(6, 1), new Item(7, 1), new Item(8, 1), new Item(4, 3), new Item(5, 3), new Item(6, 3), new Item(103, 1) })
        },
        {
            (OpenEggFrom.宠物, 101), new OpenEggItem(
                new List<Item> { new Item(-1, 1), new Item(5, 1), new Item(6, 1), new Item(7, 1), new Item(8, 1), new Item(5, 2), new Item(6, 2) },
                new List<Item> { new Item(5, 1), new Item(6, 1), new Item(7, 1), new Item(8, 1), new Item(5, 3), new Item(6, 3), new Item(7, 3), new Item(-1, 1) })
        },
    };

    private T ForSource<T>(Dictionary<OpenEggFrom, T> config, OpenEggFrom from)
    {
        return config.ContainsKey(from) ? config[from] : config[OpenEggFrom.NONE];
    }

    public bool ValidateOpenEggParam(OpenEggFrom from, int itemId)
    {
        return pools.ContainsKey((from, itemId));
    }

    public OpenEggItem GetOpenEggItem(OpenEggFrom from, int itemId)
    {
        return ValidateOpenEggParam(from, itemId) ? pools[(from, itemId)] : pools[(OpenEggFrom.NONE, -1)];
    }

    public OpenEggPriceCfg GetPrice(OpenEggFrom from)
    {
        return ForSource(prices, from);
    }

    public Item GetSingleItem(OpenEggFrom from)
    {
        var pool = ForSource(singleItems, from);
        var item = pool[Random.Range(0, pool.Count)];
        return new Item(item.itemId, item.Count);
    }

    public void AddCursor(OpenEggFrom from, int itemId)
    {
        var pool = GetOpenEggItem(from, itemId);
        pool.cursor = (pool.cursor + 1) % pool.rounds.Count;
    }
}
