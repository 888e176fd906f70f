using UnityEngine;
using Soomla;
using Soomla.Store;
using I2.Loc;

public partial class AssetsIAP : IStoreAssets
{
    static private int m_Version = 0;

    //All In-App Purchases


    const string DESCRIPTION_FORMAT = "IAPDescriptionFormat";
    //SOOMLA reference for projects currency can be got from by the appended hash string	
    public static VirtualCurrency CASH_CURRENCY = new VirtualCurrency("Cash", "Cash currency", "cash_currencyID");

    const string INVESTMENT_1 = "com.quarerex.mmamanager.investment1";
    const string INVESTMENT_2 = "com.quarerex.mmamanager.investment2";
    const string INVESTMENT_3 = "com.quarerex.mmamanager.investment3";
    const string INVESTMENT_4 = "com.quarerex.mmamanager.investment4";


    //SOOMLA reference for projects currency packs can be got from by the appended hash string	
    public static VirtualCurrencyPack PACK_1 = new VirtualCurrencyPack(
	    "$200,000",//pack name
	    "An investment of $200,000", //description of pack
	    "Investment1", //pack item id
	    200000, //amount of currency to add
	    "cash_currencyID", //currency item id
	    new PurchaseWithMarket(INVESTMENT_1, 1.99)
    );
    //SOOMLA reference for projects currency packs can be got from by the appended hash string	
    public static VirtualCurrencyPack PACK_2 = new VirtualCurrencyPack(
	    "$300,000",//pack name
	    "An investment of $300,000", //description of pack
	    "Investment2", //pack item id
	    300000, //amount of currency to add
	    "cash_currencyID", //currency item id
	    new PurchaseWithMarket(INVESTMENT_2, 2.99)
    );
    //SOOMLA reference for projects currency packs can be got from by the appended hash string	
    public static VirtualCurrencyPack PACK_3 = new VirtualCurrencyPack(
	    "$400,000",//pack name
	    "An investment of $400,000", //description of pack
	    "Investment3", //pack item id
	    400000, //amount of currency to add
	    "cash_currencyID", //currency item id
	    new PurchaseWithMarket(INVESTMENT_3, 3.99)
    );
    //SOOMLA reference for projects currency packs can be got from by the appended hash string	
    public static VirtualCurrencyPack PACK_4 = new VirtualCurrencyPack(
	    "$500,000",//pack name
	    "An investment of $500,000", //description of pack
	    "Investment4", //pack item id
	    500000, //amount of currency to add
	    "cash_currencyID", //currency item id
	    new PurchaseWithMarket(INVESTMENT_4, 4.99)
    );

    public int GetVersion()
    {
        return m_Version;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { CASH_CURRENCY };
    }

    public VirtualGood[] GetGoods()
    {
        return new VirtualGood[] { };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[] { PACK_1, PACK_2, PACK_3, PACK_4 };
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[] { };
    }

    static public void InitialiseIAPPackAmounts()
    {
        //Get IAP version from balance data (defaults to 0)
        m_Version = BalanceDatabase.GetMiscBalanceInt(-1584831365, 0);

        //Setup In-App product amounts
        InitPackFromBalance(1819686901, ref PACK_1);
        InitPackFromBalance(1819686902, ref PACK_2);
        InitPackFromBalance(1819686903, ref PACK_3);
        InitPackFromBalance(1819686904, ref PACK_4);
    }

    static public string GetPackID(Constants.EIAP desiredPack)
    {
        switch (desiredPack)
        {
            case Constants.EIAP.Investment1:
                return INVESTMENT_1;
            case Constants.EIAP.Investment2:
                return INVESTMENT_2;
            case Constants.EIAP.Investment3:
                return INVESTMENT_3;
            case Constants.EIAP.Investment4:
                return INVESTMENT_4;
        }
        return string.Empty;
    }

    static public string GetPackPrice(Constants.EIAP desiredPack)
    {
        switch (desiredPack)
        {
            case Constants.EIAP.Investment1:
                return Singleton<SoomlaStartup>.Instance.GetCurrentMarketPriceAndCurrency(INVESTMENT_1, 1.99);
            case Constants.EIAP.Investment2:
                return Singleton<SoomlaStartup>.Instance.GetCurrentMarketPriceAndCurrency(INVESTMENT_2, 2.99);
            case Constants.EIAP.Investment3:
                return Singleton<SoomlaStartup>.Instance.GetCurrentMarketPriceAndCurrency(INVESTMENT_3, 3.99);
            case Constants.EIAP.Investment4:
                return Singleton<SoomlaStartup>.Instance.GetCurrentMarketPriceAndCurrency(INVESTMENT_4, 4.99);
        }
        return string.Empty;
    }

    static public int GetPackAmount(Constants.EIAP desiredPack)
    {
        switch (desiredPack)
        {
            case Constants.EIAP.Investment1:
                return PACK_1.CurrencyAmount;
            case Constants.EIAP.Investment2:
                return PACK_2.CurrencyAmount;
            case Constants.EIAP.Investment3:
                return PACK_3.CurrencyAmount;
            case Constants.EIAP.Investment4:
                return PACK_4.CurrencyAmount;
        }
        return 0;
    }

    static public void BuyPack(Constants.EIAP desiredPack)
    {
        switch (desiredPack)
        {
            case Constants.EIAP.Investment1:
                SoomlaStore.BuyMarketItem(INVESTMENT_1, Singleton<SoomlaStartup>.Instance.GetCurrentMarketTitle(INVESTMENT_1));
                break;
            case Constants.EIAP.Investment2:
                SoomlaStore.BuyMarketItem(INVESTMENT_2, Singleton<SoomlaStartup>.Instance.GetCurrentMarketTitle(INVESTMENT_2));
                break;
            case Constants.EIAP.Investment3:
                SoomlaStore.BuyMarketItem(INVESTMENT_3, Singleton<SoomlaStartup>.Instance.GetCurrentMarketTitle(INVESTMENT_3));
                break;
            case Constants.EIAP.Investment4:
                SoomlaStore.BuyMarketItem(INVESTMENT_4, Singleton<SoomlaStartup>.Instance.GetCurrentMarketTitle(INVESTMENT_4));
                break;
        }
    }
}
