/// <summary>
/// One button's price: in money, in coins or in diamonds, and priceInLess, the amount the currency
/// shop is asked for when the player is short.
/// </summary>
public class PayConfigItem
{
    public int priceInMoney;
    public int priceInCoin;
    public int priceInDiamond;
    public int priceInLess;
}
