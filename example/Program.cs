// The start: plays the engine's and the player's part. It reads one command a line, presses the
// panel's buttons or grants items as the rest of the game would, and prints what the screen shows.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Handles one command per input line until end of input. A failing command prints its message
    /// as an error line, skips Print and leaves the loop running.
    /// </summary>
    public static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets several spaces separate words and turns a blank line into
            // zero words, which is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // The player dismisses the reward panel and the shop before the next command.
            UIManager.instance.HidePanel(EggRewardUI.Name, false);
            // HidePanel returns at once for a name it has never shown, so these calls do nothing
            // before the first draw or shop visit.
            UIManager.instance.HidePanel("ShopUI", false);
            try
            {
                Run(words);
                Print();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    private static void Run(string[] words)
    {
        // Until a show has set OpenEggUI.instance, only give and show are accepted, because every
        // other command calls a member on it.
        if (OpenEggUI.instance == null && words[0] != "give" && words[0] != "show")
        {
            throw new InvalidOperationException("show the screen first");
        }
        switch (words[0])
        {
            case "give":
                // This goes through AddItem, so open labels hear the change. For example, give 3
                // 280 adds 280 diamonds, the price of the 宠物 ten-draw.
                ItemManager.instance.AddItem(int.Parse(words[1]), int.Parse(words[2]));
                break;
            case "show":
                // FROM is an OpenEggFrom name such as NONE or 宠物, and ITEM, FRAGMENT and NUMS
                // follow in that order. For example, show 宠物 101 4 30 targets pet 101 with
                // fragment 4.
                var param = new OpenEggParam(int.Parse(words[2]), int.Parse(words[3]), int.Parse(words[4]), false, OpenEggParam.OpenEggReason.NONE);
                OpenEggUI.Show(Enum.Parse<OpenEggFrom>(words[1]), param, 0, words.Length > 5 && words[5] == "change");
                break;
            case "normal": OpenEggUI.instance.OnNormalEgg(); break;
            case "super": OpenEggUI.instance.OnSuperEgg(); break;
            case "shop": OpenEggUI.instance.ShowShop(); break;
            case "close": OpenEggUI.instance.OnClose(); break;
            default: throw new ArgumentException("commands: give ITEM COUNT, show FROM ITEM FRAGMENT NUMS [change], normal, super, shop, close");
        }
    }

    private static void Print()
    {
        var ui = OpenEggUI.instance;
        if (ui == null || !ui.gameObject.activeSelf)
        {
            Console.WriteLine("screen: hidden");
        }
        else
        {
            Console.WriteLine("coins " + ui.coinNum.text + ", diamonds " + ui.diamondNum.text);
            Console.WriteLine("normal: " + Price(ui.mPayNormal) + " | super: " + Price(ui.mPaySuper));
            Console.WriteLine("banner: " + (ui.rlReward.activeSelf ? ui.labRewardName.text : "hidden"));
            if (ui.FragmentTipsPart.activeSelf)
            {
                Console.WriteLine("fragments: " + ui.FrgmIcon.spriteName + " " + ui.FrgmCountLbl.text + ui.FrgmNeedLbl.text
                    + " (" + (ui.FrgmCountLbl.color == Color.red ? "red" : "green") + "), centre at y " + ui.CenterPart.transform.localPosition.y);
            }
            else
            {
                Console.WriteLine("icon: " + ui.myIconShow.icon.spriteName);
            }
        }
        // Panels gets a name only when that panel is first shown, and indexing a missing key would
        // throw.
        if (UIManager.instance.panels.ContainsKey(EggRewardUI.Name) && UIManager.instance.panels[EggRewardUI.Name].activeSelf)
        {
            Console.WriteLine("rewards:\n  " + EggRewardUI.instance.labItems.text.Replace("\n", "\n  "));
        }
        if (UIManager.instance.panels.ContainsKey("ShopUI") && UIManager.instance.panels["ShopUI"].activeSelf)
        {
            Console.WriteLine("shop: open");
        }
        // lastItemId stays 0 until the first store request. After that, the last request is
        // printed after every later command.
        if (PaymentManager.instance.lastItemId != 0)
        {
            Console.WriteLine("store's last request: item " + PaymentManager.instance.lastItemId + ", count " + PaymentManager.instance.lastCount);
        }
    }

    private static string Price(OpenEggUIPriceUI price)
    {
        // A coin or diamond price shows as amount and currency sprite, such as 30 icon_diamond; a
        // money price shows its text instead, such as 30  元.
        return price.rlPay1.activeSelf ? price.labPrice.text + " " + price.spCurrency.spriteName : price.labNormal.text;
    }
}
