// Stands in for Soomla.Store.StoreEvents: the store's static events; Raise* lets a test play the store's part (e.g. a completed purchase).
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action<List<MarketItem>> OnMarketItemsRefreshFinished;
        public static event Action<string> OnMarketItemsRefreshFailed;
        public static event Action OnBillingSupported;
        public static event Action OnBillingNotSupported;
        public static event Action<int> OnUnexpectedStoreError;
        public static event Action OnSoomlaStoreInitialized;

        public static void RaiseCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
        {
            OnCurrencyBalanceChanged?.Invoke(currency, balance, amountAdded);
        }

        public static void RaiseMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extraInfo)
        {
            OnMarketPurchase?.Invoke(item, payload, extraInfo);
        }

        public static void RaiseMarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            OnMarketPurchaseCancelled?.Invoke(item);
        }

        public static void RaiseMarketItemsRefreshFinished(List<MarketItem> items)
        {
            OnMarketItemsRefreshFinished?.Invoke(items);
        }

        public static void RaiseMarketItemsRefreshFailed(string error)
        {
            OnMarketItemsRefreshFailed?.Invoke(error);
        }

        public static void RaiseBillingSupported()
        {
            OnBillingSupported?.Invoke();
        }

        public static void RaiseBillingNotSupported()
        {
            OnBillingNotSupported?.Invoke();
        }

        public static void RaiseUnexpectedStoreError(int errorCode)
        {
            OnUnexpectedStoreError?.Invoke(errorCode);
        }

        public static void RaiseSoomlaStoreInitialized()
        {
            OnSoomlaStoreInitialized?.Invoke();
        }

        internal static void ResetState()
        {
            OnCurrencyBalanceChanged = null;
            OnMarketPurchase = null;
            OnMarketPurchaseCancelled = null;
            OnMarketItemsRefreshFinished = null;
            OnMarketItemsRefreshFailed = null;
            OnBillingSupported = null;
            OnBillingNotSupported = null;
            OnUnexpectedStoreError = null;
            OnSoomlaStoreInitialized = null;
        }
    }
}
