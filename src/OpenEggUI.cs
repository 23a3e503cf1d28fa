/*
 * Drives the egg-draw panel. Show opens the panel, and ShowPage checks the request, builds the
 * price configs for the normal and advanced draws, fills the currency counters and starts the icon
 * and fragment animations. A draw button calls OnGetEgg, which spends coins or diamonds when it
 * can. Otherwise it starts a real-money or currency purchase whose callbacks call Retry. Once
 * paid, OpenEgg builds the reward list, adds every reward to the inventory and hands the list to
 * EggRewardUI. The source, parameters, last egg type and both price configs live in fields set by
 * earlier calls, so ShowPage must run before any draw.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Holds the widgets for one price button: rlPay1 with labPrice and spCurrency shows a coin or
/// diamond price, and rlPayNormal with labNormal shows a real-money price.
/// </summary>
[System.Serializable]
public class OpenEggUIPriceUI
{
    public GameObject rlContent;
    public GameObject rlPay1;
    public UILabel labPrice;
    public UILabel labNote;
    public UISprite spCurrency;
    public GameObject rlPayNormal;
    public UILabel labNormal;
}

/// <summary>
/// startIcon is the index into iconNames of the icon that PlayIconChange shows next, so it must be
/// a valid index.
/// </summary>
[System.Serializable]
public class OpenEggShowIcon
{
    public UISprite icon;
    public TweenPosition tweenPosition;
    public TweenAlpha tweenAlpha;
    public int startIcon;
    public List<IconMessages> iconNames;
}

[System.Serializable]
public class IconMessages
{
    public string iconName;
    public Vector2 size;
}


public class OpenEggUI : MonoBehaviour
{
    public UILabel diamondNum;
    public UILabel coinNum;
    public OpenEggUIPriceUI mPayNormal;
    public OpenEggUIPriceUI mPaySuper;
    /// <summary>
    /// Assigned in Awake and read by the static Show, so the panel must have woken before Show
    /// runs.
    /// </summary>
    public static OpenEggUI instance;
    public GameObject normalEgg;
    public GameObject superEgg;
    public OpenEggShowIcon myIconShow;
    public GameObject rlReward;
    public UILabel labRewardName;

    private OpenEggPriceCfg mPrice;

    private OpenEggItem mData;

    public OpenEggFrom mOpenEggFrom;

    public static string Name = "OpenEggUI";

    public GameObject NormalEggPart;
    public GameObject FragmentTipsPart;
    public GameObject CenterPart;
    public UISprite FrgmIcon;
    public UILabel FrgmCountLbl;
    public UILabel FrgmNeedLbl;
    public Transform FrgmPos;
    public TweenPosition TpCurveFrgm;
    public TweenRotation TrCurveFrgm;
    /// <summary>
    /// Passed to EggRewardUI.Show with every draw result.
    /// </summary>
    public Vector3 openEggCenter = Vector3.zero;

    private void Awake()
    {
        instance = this;
    }

    private OpenEggParam mParam;

    /// <summary>
    /// changeUI is stored before ShowPage because ShowPage reads changeOpenEggUI to choose between
    /// the fragment view and the normal view.
    /// </summary>
    public static void Show(OpenEggFrom from, OpenEggParam param, int depth = 0,bool changeUI=false)
    {
        UIManager.instance.ShowPanel(Name, depth);

        instance.changeOpenEggUI = changeUI;
        instance.ShowPage(from, param);
    }

    private void ShowPage(OpenEggFrom from, OpenEggParam param)
    {
        // These are stored before validation. Because OpenEggParam is a class, the id resets below
        // change the same object that mParam points to.
        mOpenEggFrom = from;
        mParam = param;

        if (!OpenEggManager.Instance.ValidateOpenEggParam(from, param.itemId))
        {
            //参数有误，更改为正常抽卡
            from = OpenEggFrom.NONE;
            param.itemId = -1;
            param.fragmentId = -1;
            param.fragmentNums = -1;
        }

        // The fragment name takes precedence over the item name. After a reset both ids are -1, so
        // the reward row is hidden.
        if (param.fragmentId > 0)
        {
            rlReward.SetActive(true);
            labRewardName.text = ItemManager.instance.GetItem(param.fragmentId).name;
        }
        else if (param.itemId > 0)
        {
            rlReward.SetActive(true);
            labRewardName.text = ItemManager.instance.GetItem(param.itemId).name;
        }
        else
        {
            rlReward.SetActive(false);
        }

        mData = OpenEggManager.Instance.GetOpenEggItem(from, param.itemId);


        mPrice = OpenEggManager.Instance.GetPrice(from);

        //监听道具数量变换
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);

        // RefreshPrice builds configNormal and configSuper, which OnGetEgg and OpenEgg read later,
        // so it must run before any draw.
        RefreshPrice();


        RefreshCurrency();

        PlayIconChange();

        if (changeOpenEggUI)
        {
            //在某些条件下显示的特殊界面
            NormalEggPart.SetActive(false);
            FragmentTipsPart.SetActive(true);

            //卡池特定
            PetAttribute petData = PetManager.SharedPetManager().GetPetAttribute(mParam.itemId);
            var item = petData.GetChargeCostItem();
            FrgmIcon.spriteName = item.spriteName;
            int CurCount = ItemManager.instance.GetItem(item.itemId).Count;
            FrgmCountLbl.text = CurCount + "";
            FrgmNeedLbl.text = "/" + item.Count;
            FrgmCountLbl.color = CurCount < item.Count ? Color.red : Color.green;
            // Raises the center part by 158 units in the fragment view; the other branch puts it
            // back at zero.
            CenterPart.transform.localPosition = new Vector3(0, 158, 0);
            TpCurveFrgm.ResetToBeginning();
            TpCurveFrgm.PlayForward();
            TrCurveFrgm.ResetToBeginning();
            TrCurveFrgm.PlayForward();
            // When the move finishes, onFrgmMoveEnd stops the rotation and straightens FrgmPos.
            TpCurveFrgm.AddOnFinished(onFrgmMoveEnd);
        }
        else
        {
            //通用图标
            FragmentTipsPart.SetActive(false);
            NormalEggPart.SetActive(true);
            CenterPart.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Stops the rotation tween when the curve move ends and clears FrgmPos's rotation, so the
    /// fragment icon comes to rest upright.
    /// </summary>
    void onFrgmMoveEnd()
    {
        TrCurveFrgm.enabled = false;
        FrgmPos.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// 表明一键使用碎片变更抽卡界面显示
    /// </summary>
    private bool changeOpenEggUI=false;

    /// <summary>
    /// Maps each price to one field. An itemId of zero or less means real money, COIN means coins,
    /// and any other id means diamonds. priceInLess copies the coin or diamond amount for the
    /// currency purchase in OnGetEgg.
    /// </summary>
    private void RefreshPrice()
    {
        configNormal = new PayConfigItem();
        if (mPrice.normalPrice.itemId <= 0)
        {
            configNormal.priceInMoney = mPrice.normalPrice.Count;
        }
        else if (mPrice.normalPrice.itemId == (int)ItemID.COIN) //当前只有金币和钻石两种价格吧
        {
            configNormal.priceInCoin = mPrice.normalPrice.Count;
            configNormal.priceInLess = mPrice.normalPrice.Count;
        }
        else
        {
            configNormal.priceInDiamond = mPrice.normalPrice.Count;
            configNormal.priceInLess = mPrice.normalPrice.Count;
        }


        configSuper = new PayConfigItem();
        if (mPrice.superPrice.itemId <= 0)
        {
            configSuper.priceInMoney = mPrice.superPrice.Count;
        }
        else if (mPrice.superPrice.itemId == (int)ItemID.COIN)
        {
            configSuper.priceInCoin = mPrice.superPrice.Count;
            configSuper.priceInLess = mPrice.superPrice.Count;
        }
        else
        {
            configSuper.priceInDiamond = mPrice.superPrice.Count;
            configSuper.priceInLess = mPrice.superPrice.Count;
        }

        RefreshPay(configNormal, mPayNormal);
        RefreshPay(configSuper, mPaySuper);
    }

    /// <summary>
    /// Coins are checked before diamonds. Only when both are zero does it show the real-money
    /// label; for example, priceInMoney 6 shows "6  元".
    /// </summary>
    private void RefreshPay(PayConfigItem payItem, OpenEggUIPriceUI ui)
    {
        if (payItem.priceInCoin > 0)
        {
            ui.rlPay1.SetActive(true);
            ui.rlPayNormal.SetActive(false);
            ui.labPrice.text = "" + payItem.priceInCoin;
            ui.spCurrency.spriteName = ItemManager.instance.GetItem(ItemID.COIN).spriteName;
            return;
        }

        if (payItem.priceInDiamond > 0)
        {
            ui.rlPay1.SetActive(true);
            ui.rlPayNormal.SetActive(false);
            ui.labPrice.text = "" + payItem.priceInDiamond;
            ui.spCurrency.spriteName = ItemManager.instance.GetItem(ItemID.DIAMOUND).spriteName;
            return;
        }

        ui.rlPay1.SetActive(false);
        ui.rlPayNormal.SetActive(true);
        ui.labNormal.text = "" + payItem.priceInMoney + "  元";
    }

    /// <summary>
    /// Shows the icon at startIcon with its stored size, replays both tweens, then picks a
    /// different random index for the next call.
    /// </summary>
    public void PlayIconChange()
    {
        myIconShow.icon.spriteName = myIconShow.iconNames[myIconShow.startIcon].iconName;
        myIconShow.icon.SetDimensions((int)myIconShow.iconNames[myIconShow.startIcon].size.x, (int)myIconShow.iconNames[myIconShow.startIcon].size.y);
        myIconShow.tweenPosition.ResetToBeginning();
        myIconShow.tweenPosition.PlayForward();
        myIconShow.tweenAlpha.ResetToBeginning();
        myIconShow.tweenAlpha.PlayForward();

        int start;

        do
        {
            // Random.Range with int arguments excludes the upper bound, so the result is always a
            // valid index into iconNames.
            start = UnityEngine.Random.Range(0, myIconShow.iconNames.Count);
        }
        while (start == myIconShow.startIcon);

        myIconShow.startIcon = start;
    }

    /// <summary>
    /// Removes the listener that ShowPage added, then hides the panel.
    /// </summary>
    public void OnClose()
    {
        //反监听
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);

        UIManager.instance.HidePanel(Name, false);
    }

    /// <summary>
    /// Sets EggRewardUI's numInTip to 5 when that panel exists, then draws. The page log is sent
    /// only for the 武器 source.
    /// </summary>
    public void OnNormalEgg()
    {
        if (EggRewardUI.instance != null)
        {
            EggRewardUI.instance.numInTip = 5;
        }

        OnGetEgg(EggType.Normal);
        if (mOpenEggFrom == OpenEggFrom.武器)
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "十连抽界面", "幸运探险按钮", "");
        }
    }

    /// <summary>
    /// Works like OnNormalEgg but for the advanced egg, and logs its own button name.
    /// </summary>
    public void OnSuperEgg()
    {
        if (EggRewardUI.instance != null)
        {
            EggRewardUI.instance.numInTip = 5;
        }

        OnGetEgg(EggType.Advanced);
        if (mOpenEggFrom == OpenEggFrom.武器)
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "十连抽界面", "神秘探险按钮", "");
        }
    }

    /// <summary>
    /// Repeats the last draw type. Passing force as true plays the draw without charging again.
    /// </summary>
    public void Retry(bool force = false)
    {
        OnGetEgg(preType, force);
    }

    private EggType preType;
    private int eggId = 0;
    public void OnGetEgg(EggType eggType, bool force = false)
    {
        preType = eggType;

        // Gives each pair of source and egg type its own id. For example, 武器 (index 4) with
        // Advanced (1) gives 4*2+1+1 = 10, and NONE with Normal gives 1.
        eggId = (int)mOpenEggFrom * 2 + (int)eggType + 1;

        LogSender.SaveIntentPayInfo(PayReason.抽奖, 1160, eggId, (int)mOpenEggFrom, PayPos.抽卡界面, "");

   

        int cost = 0;

        PayConfigItem wantPay = null;

        if (EggType.Normal == eggType)
        {
            wantPay = configNormal;
        }
        else
        {
            wantPay = configSuper;
        }

        // Zero means there is no in-game currency price; coins are tried before diamonds.
        ItemID itemId = 0;

        if (wantPay.priceInCoin > 0)
        {
            itemId = ItemID.COIN;
            cost = wantPay.priceInCoin;
        }
        else if (wantPay.priceInDiamond > 0)
        {
            itemId = ItemID.DIAMOUND;
            cost = wantPay.priceInDiamond;
        }

        if (itemId > 0)
        {
            //一个也不需要考虑折扣卡了，因为挖蛋机的正常抽不需要考虑打折
            //但是当货币不足时，弹出的商店界面，要考虑打折卡
            if (ItemManager.instance.UseItem(itemId, cost))
            {
                //强行模式/免费模式->消耗道具->走打开宝箱的流程
                if (itemId == ItemID.DIAMOUND)
                {
                    // Only diamond spending adds activity value; coin spending does not.
                    ActiveValueManager.instance.AddActivityValue(ActiveValueSrcID.抽奖界面);
                }

                PlayOpenAnim(eggType);

                return;
            }
        }

        // Reached when there is no coin or diamond price, or when UseItem failed. With a
        // real-money price and force set, the draw plays directly, which is how OnBuyEggResult
        // finishes a paid draw. Otherwise a purchase starts, passing 1 for normal and 2 for
        // advanced.
        if (wantPay.priceInMoney > 0)
        {
            if (force)
            {
                PlayOpenAnim(eggType);
            }
            else
            {
                //固定的抽卡模式
                PaymentManager.instance.StartBuyItem(-1, 1160, eggType == EggType.Normal ? 1 : 2, OnBuyEggResult);
            }

            return;
        }

        //从商店里面去弹出金币/钻石货币购买  
        PaymentManager.instance.StartBuyItem(-1, (int)itemId, wantPay.priceInLess, OnBuyCurrencyResult);
    }


    /// <summary>
    /// Calls Retry(true) after a paid real-money purchase, so the draw plays without another
    /// charge.
    /// </summary>
    private void OnBuyEggResult(bool paid, int itemId, int count)
    {
        if (paid)
        {
            Retry(true);
        }
    }

    /// <summary>
    /// Calls Retry(false) after currency was bought, so OnGetEgg tries UseItem again with the new
    /// coins or diamonds.
    /// </summary>
    private void OnBuyCurrencyResult(bool paid, int itemId, int count)
    {
        if (paid)
        {
            Retry(false);
        }
    }

    /// <summary>
    /// Only picks the egg model to pass to OpenEgg. The reward list follows preType, which OnGetEgg
    /// sets, not this parameter.
    /// </summary>
    public void PlayOpenAnim(EggType type)
    {
        if (EggType.Normal == type)
        {
            OpenEgg(normalEgg.transform);
        }
        else
        {
            OpenEgg(superEgg.transform);
        }
    }

    private void OpenEgg(Transform eggTr)
    {
        // The egg stays hidden while rewards are built and is shown again at the end.
        eggTr.gameObject.SetActive(false);

        //获取奖励列表
        List<Item> items = new List<Item>();

        if (preType == EggType.Normal)
        {
            //从集合获取一个随机数值

            items.Add(OpenEggManager.Instance.GetSingleItem(mOpenEggFrom));
        }
        else
        {
            // Advanced draws take the list for this source and item id, then pad it to 10 entries
            // with single fragments of mParam.fragmentId. For example, 7 items get 3 fragments,
            // while a list of 10 or more is left unchanged.
            items = OpenEggManager.Instance.GetOpenEggItem(mOpenEggFrom, mParam.itemId).getItems();


            //抽卡机上抽出来的都认为是可以随机的卡片，所以直接添加10个碎片在随机抽卡池子里面

            //而不再计数
            for (var i = items.Count; i < 10; i++)
            {
                Item fragment = ItemManager.instance.CloneItem(mParam.fragmentId, 1);

                fragment.Count = 1;

                // Range(0, Count) inserts each fragment before an existing entry, or at index 0
                // when the list is empty.
                items.Insert(UnityEngine.Random.Range(0, items.Count), fragment);
            }

            // Advances the manager's cursor for this source and item after each advanced draw.
            OpenEggManager.Instance.AddCursor(mOpenEggFrom, mParam.itemId);
        }


        for (var i = 0; i < items.Count; i++)
        {
            var reward = items[i];

            // A reward id of -1 is replaced with mParam.itemId before the reward is added to the
            // inventory.
            if (reward.itemId == -1)
            {
                reward.itemId = mParam.itemId;
            }

            ItemManager.instance.AddItem(reward.itemId, reward.Count);

        }

        AldeniaManager.instance.logSender.SendCollectInfo(items, eggId);

        // RefreshThis is the callback, and the last argument tells the reward panel whether this
        // was an advanced draw.
        EggRewardUI.Show(mOpenEggFrom, configNormal, configSuper, items, mParam, openEggCenter, RefreshThis, preType == EggType.Advanced);

        eggTr.gameObject.SetActive(true);
    }

    /// <summary>
    /// Has an empty body, so the callback that EggRewardUI receives does nothing.
    /// </summary>
    public void RefreshThis()
    {
    }

    /// <summary>
    /// Built by RefreshPrice and null until ShowPage has run.
    /// </summary>
    PayConfigItem configNormal;
    PayConfigItem configSuper;

    private void RefreshCurrency()
    {
        diamondNum.text = ItemManager.instance.GetItem(ItemID.DIAMOUND).Count.ToString();
        coinNum.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
    }

    /// <summary>
    /// Delegates to the draw machine behind OpenEggManager.Instance.Inf.
    /// </summary>
    public void ShowShop()
    {
        OpenEggManager.Instance.Inf.ShowShop();
    }

    /// <summary>
    /// Coin and diamond changes refresh the top counters. In the fragment view, changes to ids from
    /// PET_FRAGMENT_0 to PET_FRAGMENT_4 update the owned count and its colour, while the needed
    /// count stays as ShowPage set it.
    /// </summary>
    private void OnItemCountChanged(object sender, GameEvent evt)
    {
        //当数量变换时，应该自动刷新界面才对


        ItemCountChangeEvent e = evt as ItemCountChangeEvent;
        if (e.itemId == ItemID.COIN || e.itemId == ItemID.DIAMOUND)
        {
            RefreshCurrency();
        }
        if (e.itemId >= ItemID.PET_FRAGMENT_0 && e.itemId <= ItemID.PET_FRAGMENT_4 && changeOpenEggUI)
        {
            PetAttribute petData = PetManager.SharedPetManager().GetPetAttribute(mParam.itemId);
            var item = petData.GetChargeCostItem();
            int CurCount = ItemManager.instance.GetItem(item.itemId).Count;
            FrgmCountLbl.text = CurCount + "";
            FrgmCountLbl.color = CurCount < item.Count ? Color.red : Color.green;
        }
    }
}

/// <summary>
/// Carries the target item, its fragment id and count, and the reason for a draw. ShowPage may
/// reset the three ids to -1 when validation fails, and OpenEgg reads itemId and fragmentId.
/// </summary>
public class OpenEggParam
{
    public enum OpenEggReason
    {
        NONE,
        解锁物品,
        升级物品,
    }

    public enum OpenEggStatus
    {
        缺少碎片,
        碎片已满,
        非兑换模式,
    }

    public int itemId;
    public int fragmentId;
    public int fragmentNums;
    public bool isOnlyOnce = false;

    public OpenEggReason reason;

    //每次抽卡时，调用该方法，查询是否还可以继续进行领取
    public CallBack_I_Void canContinue;

    //当该卡片可以兑换，且能够完成领取后调用
    public CallBack_Void_B OnResult;

    /// <summary>
    /// Copies the five values; canContinue and OnResult remain unset until assigned.
    /// </summary>
    public OpenEggParam(int itemId, int fragmentId, int fragmentNums, bool isOnlyOnce, OpenEggReason reason)
    {
        this.itemId = itemId;
        this.fragmentId = fragmentId;
        this.fragmentNums = fragmentNums;
        this.isOnlyOnce = isOnlyOnce;
        this.reason = reason;
    }
}
