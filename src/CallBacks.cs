/// <summary>
/// Callback shapes; the last reports a purchase's paid flag, item and count.
/// </summary>
public delegate void CallBack_Void();

public delegate int CallBack_I_Void();

public delegate void CallBack_Void_B(bool flag);

public delegate void CallBack_Void_B_I_I(bool paid, int itemId, int count);
