/*
 * Starts the SOOMLA store once the balance database is loaded and keeps the store's state for the
 * rest of the game. Update waits for that load, sets the pack amounts from balance data, then
 * calls Initialise, which attaches the event handlers and starts the store with AssetsIAP. The
 * handlers keep a billing-supported flag and a cached list of market items, and the billing,
 * refresh and error handlers fire OnRefreshIAPs so listeners can redraw. Price, title and
 * availability lookups search that cache by product id and fall back to defaults when nothing
 * matches.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using Soomla;
using Soomla.Store;
using Soomla.Levelup;
using Soomla.Profile;

public class SoomlaStartup : Singleton<SoomlaStartup>
{

    /// <summary>
    /// Localisation term keys for modal messages; the parameterised store error key takes the error
    /// code as its one parameter, while the plain one is shown for code 0.
    /// </summary>
    public string m_PurchaseComplete = "IAPCompleteMsg";
    public string m_PurchaseFailed = "IAPFailedMsg";
    public string m_StoreErrorMessageParams = "IAPStoreErrorMsg";
    public string m_StoreErrorMessage = "IAPStoreErrorMsgNoParams";

    public delegate void Action();
    /// <summary>
    /// Starts as an empty lambda, so invoking it with no subscribers never hits a null delegate.
    /// </summary>
    public static Action OnRefreshIAPs = () => { };

    protected SoomlaStartup() { }
    bool m_BillingSupported = false;
    public static bool BillingSupported { get { return Instance.m_BillingSupported; } }

    public void Initialise()
    {
        //Initialise SOOMLA store
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnMarketPurchase += onMarketPurchaseCompletion;
        StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
        StoreEvents.OnMarketItemsRefreshFailed += onMarketItemsRefreshFailed;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        OnRefreshIAPs += () =>
        {
            Debug.Log("Refreshing IAPS");
        };
        StoreEvents.OnUnexpectedStoreError += onUnexpectedErrorInStore;

        // The handlers are attached above before the store starts, so events raised while it
        // starts reach them.
        SoomlaStore.Initialize(new AssetsIAP());
        SoomlaStore.StartIabServiceInBg();
    }

    void Update()
    {
        //We will wait here until the database is loaded before intialising
        if (!SoomlaStore.Initialized && Singleton<BalanceDatabase>.Instance.Loaded)
        {
            AssetsIAP.InitialiseIAPPackAmounts();
            Initialise();
            Debug.Log("SOOMLA: INITIALISED");
        }
    }

    void onCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
    {
        // Only increases are credited and saved, so a purchase of a 200000 pack adds 200000
        // through PlayerData.Earn; zero or negative changes do nothing.
        if (amountAdded > 0)
        {
            PlayerData.Earn(EIncomeReason.IAP_Purchase, amountAdded);
            PlayerData.Save();
            Debug.Log("SOOMLA:  Currency balance increased by " + LocUtils.GetCostString(amountAdded));
            ScreenHeaderControl.RefreshText();
        }
    }


    void onMarketPurchaseCompletion(PurchasableVirtualItem item, string payload, Dictionary<string, string> extraInfo)
    {
        Debug.Log("SOOMLA:  Purchase COMPLETE, payload is " + payload);
    }

    void onMarketPurchaseCancelled(PurchasableVirtualItem obj)
    {
        Debug.Log("SOOMLA:  Purchase Cancelled");
        ModalWindow.ShowMessage(m_PurchaseFailed, "Confirm", null, false);
    }

    void onUnexpectedErrorInStore(int errorCode)
    {
        // Code 0 shows the plain message; any other code, such as 6, is turned into the text "6"
        // and inserted into the parameterised term. Both paths then fire OnRefreshIAPs.
        if (errorCode == 0)
        {
            Debug.Log("SOOMLA:  Store ERROR - Error code 0");
            ModalWindow.ShowMessage(m_StoreErrorMessage, "Confirm", null, false);
        }
        else
        {
            Debug.Log("SOOMLA:  Store ERROR - " + errorCode);
            string paramStringKey = m_StoreErrorMessageParams;
            List<string> parameters = new List<string>();
            parameters.Add(errorCode.ToString());
            ModalWindow.ShowMessage(LocUtils.GetTermTranslationWithParameters(paramStringKey, parameters), "Confirm", null, false);
        }
        OnRefreshIAPs();
    }

    void onBillingSupported()
    {
        m_BillingSupported = true;
        OnRefreshIAPs();
    }
    void onBillingNotSupported()
    {
        m_BillingSupported = false;
        OnRefreshIAPs();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // A false pauseStatus means the app is resuming, which is when the market details are
        // refreshed.
        if (!pauseStatus)
        {
            //library's market items are refreshed to SOOMLA’s core built-in item storage whenever our app gains focus
            SoomlaStore.RefreshMarketItemsDetails();
        }
    }

    List<MarketItem> m_CurrentMarketItems = new List<MarketItem>();

    void onMarketItemsRefreshFinished(List<MarketItem> obj)
    {
        // Replaces the whole cache with the new list, which may be null; the logging below checks
        // for that.
        m_CurrentMarketItems = obj;
        OnRefreshIAPs();
        Debug.Log("SOOMLA:  Item refresh finished with " + (m_CurrentMarketItems != null ? m_CurrentMarketItems.Count.ToString() : "0") + " items");

        if (m_CurrentMarketItems != null)
        {
            for (int i = 0; i < m_CurrentMarketItems.Count; ++i)
            {
                MarketItem item = m_CurrentMarketItems[i];
                if (item != null)
                {
                    Debug.Log("SOOMLA: Market item with product id of " + item.ProductId);
                }
            }
        }
    }

    void onMarketItemsRefreshFailed(string obj)
    {
        // A failed refresh empties the cache, so the lookups below fall back to default prices and
        // empty titles.
        m_CurrentMarketItems.Clear();
        OnRefreshIAPs();
        Debug.Log("SOOMLA:  Item refresh FAILED");
    }

    public string GetCurrentMarketPriceAndCurrency(string productId, double defaultPrice)
    {
        // Find returns the first item whose ProductId matches, or null if none does.
        MarketItem marketItem = m_CurrentMarketItems.Find(item => item.ProductId == productId);

        if (marketItem != null)
            return marketItem.MarketPriceAndCurrency;

        Debug.Log("SOOMLA:  Don't have market item for product - " + productId);
        // With no cached item, a default of 1.99 is passed as the text "1.99" into the
        // CurrencyFormat term.
        return LocUtils.GetTermTranslationWithParameters("CurrencyFormat", new List<string> { defaultPrice.ToString() }); //Just return the default price				
    }

    public string GetCurrentMarketTitle(string productId)
    {
        MarketItem marketItem = m_CurrentMarketItems.Find(item => item.ProductId == productId);

        if (marketItem != null)
            return marketItem.MarketTitle;

        return string.Empty;
    }

    public bool HaveMarketItemForProduct(string productID)
    {
        MarketItem marketItem = m_CurrentMarketItems.Find(item => item.ProductId == productID);

        if (marketItem != null)
            return true;

        return false;
    }




    //Facebook Soomla stuff
    void onLoginFinished(UserProfile profile, string payload)
    {
        // These login handlers only log; Initialise does not subscribe them.
        Debug.Log("SOOMLA: User login finished!");
    }

    void onLoginFailed(Provider provider, string message, string payload)
    {
        Debug.Log("SOOMLA: User login for " + provider.ToString() + " failed!\nMessage:\n" + message + "\nPayload:\n" + payload);
    }

    void onLoginCancelled(Provider provider, string payload)
    {
        Debug.Log("SOOMLA: User login for " + provider.ToString() + " cancelled!\nPayload:\n" + payload);
    }
}
