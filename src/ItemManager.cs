/*
 * Keeps the item table and the player's counts in one dictionary keyed by item id. Counts change
 * through AddItem and UseItem, and both dispatch an ItemCountChangeEvent so listening screens can
 * refresh.
 */
using System.Collections.Generic;

/// <summary>
/// COIN starts at 2, so the members run 2 to 8, the same ids as the table's coin, diamond and five
/// fragments.
/// </summary>
public enum ItemID
{
    COIN = 2,
    DIAMOUND,
    PET_FRAGMENT_0,
    PET_FRAGMENT_1,
    PET_FRAGMENT_2,
    PET_FRAGMENT_3,
    PET_FRAGMENT_4,
}

public class Item
{
    public int itemId;
    public string name;
    public string spriteName;
    public int Count;

    public Item(int itemId, int count, string name = "", string spriteName = "")
    {
        this.itemId = itemId;
        this.Count = count;
        this.name = name;
        this.spriteName = spriteName;
    }
}

/// <summary>
/// The item table and the player's counts: each entry holds an item's name and sprite and how many
/// the player has, zero at start.
/// </summary>
public class ItemManager
{
    public static ItemManager instance = new ItemManager();

    private Dictionary<int, Item> items = new Dictionary<int, Item>();

    public ItemManager()
    {
        foreach (var item in new[]
        {
            new Item(2, 0, "Coin", "icon_coin"),
            new Item(3, 0, "Diamond", "icon_diamond"),
            new Item(4, 0, "Dragon fragment", "frag_dragon"),
            new Item(5, 0, "Phoenix fragment", "frag_phoenix"),
            new Item(6, 0, "Tiger fragment", "frag_tiger"),
            new Item(7, 0, "Turtle fragment", "frag_turtle"),
            new Item(8, 0, "Wolf fragment", "frag_wolf"),
            new Item(101, 0, "Dragon", "pet_dragon"),
            new Item(102, 0, "Phoenix", "pet_phoenix"),
            new Item(103, 0, "Tiger", "pet_tiger"),
            new Item(104, 0, "Turtle", "pet_turtle"),
            new Item(105, 0, "Wolf", "pet_wolf"),
        })
        {
            items[item.itemId] = item;
        }
    }

    public Item GetItem(int itemId)
    {
        Item item;
        // An unknown id gets a blank entry with count 0 that is stored, so later adds to it
        // accumulate. For example, GetItem(1160) creates item 1160.
        if (!items.TryGetValue(itemId, out item))
        {
            item = items[itemId] = new Item(itemId, 0);
        }
        return item;
    }

    public Item GetItem(ItemID itemId)
    {
        return GetItem((int)itemId);
    }

    public void AddItem(int itemId, int count)
    {
        GetItem(itemId).Count += count;
        // Any int is cast, including ids outside the enum such as 101.
        GameEventDispatcher.dispatchEvent(this, new ItemCountChangeEvent((ItemID)itemId));
    }

    public bool UseItem(ItemID itemId, int count)
    {
        var item = GetItem(itemId);
        // A request for more than is held changes nothing and sends no event. A count of 0 passes
        // and still dispatches.
        if (item.Count < count)
        {
            return false;
        }
        item.Count -= count;
        GameEventDispatcher.dispatchEvent(this, new ItemCountChangeEvent(itemId));
        return true;
    }

    public Item CloneItem(int itemId, int count)
    {
        var item = GetItem(itemId);
        // The copy has the table's name and sprite but the given count, and it is a new object, so
        // changing it leaves the player's count alone.
        return new Item(itemId, count, item.name, item.spriteName);
    }
}
