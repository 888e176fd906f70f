using Soomla.Store;

public partial class AssetsIAP
{
    // The cash each investment pack gives comes from the balance data, the pack's own amount is the default
    static void InitPackFromBalance(int key, ref VirtualCurrencyPack pack)
    {
        pack.CurrencyAmount = BalanceDatabase.GetMiscBalanceInt(key, pack.CurrencyAmount);
    }
}
