// Stand-in for the billing store, which cannot be reached here. It keeps the last request and
// answers unpaid; only a test may set payNext, so that the next request, and that one alone, is paid.
public class PaymentManager
{
    public static PaymentManager instance = new PaymentManager();

    public int lastItemId;
    public int lastCount;
    public bool payNext;

    public void StartBuyItem(int type, int itemId, int count, CallBack_Void_B_I_I callback)
    {
        lastItemId = itemId;
        lastCount = count;
        bool paid = payNext;
        payNext = false;
        callback(paid, itemId, count);
    }
}
