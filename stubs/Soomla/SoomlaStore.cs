// Stands in for Soomla.Store.SoomlaStore: keeps the store assets; billing is reported available, but no purchase ever completes
// (BuyMarketItem answers with a cancelled purchase). Only a test raising StoreEvents can complete one.
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        public static bool Initialized { get; private set; }

        public static IStoreAssets Assets { get; private set; }

        // The last purchase asked for (product id and payload), for tests.
        public static string LastRequestedProductId { get; private set; }
        public static string LastRequestedPayload { get; private set; }

        public static bool Initialize(IStoreAssets storeAssets)
        {
            Assets = storeAssets;
            Initialized = true;
            StoreEvents.RaiseSoomlaStoreInitialized();
            return true;
        }

        public static void StartIabServiceInBg()
        {
            StoreEvents.RaiseBillingSupported();
        }

        public static void StopIabServiceInBg()
        {
        }

        public static void RefreshMarketItemsDetails()
        {
            if (Assets == null)
            {
                return;
            }
            StoreEvents.RaiseMarketItemsRefreshFinished(MarketItems());
        }

        /// <summary>
        /// Restores no purchases: Soomla's RefreshInventory also restores transactions, while this
        /// only repeats the market details refresh.
        /// </summary>
        public static void RefreshInventory()
        {
            RefreshMarketItemsDetails();
        }

        static List<MarketItem> MarketItems()
        {
            List<MarketItem> items = new List<MarketItem>();
            foreach (VirtualCurrencyPack pack in Assets.GetCurrencyPacks())
            {
                if (pack.PurchaseType is PurchaseWithMarket market)
                {
                    // Titles and descriptions come from the pack itself here, not from the app
                    // store's listing as in Soomla.
                    market.MarketItem.MarketTitle = pack.Name;
                    market.MarketItem.MarketDescription = pack.Description;
                    items.Add(market.MarketItem);
                }
            }
            return items;
        }

        public static void BuyMarketItem(string productId, string payload)
        {
            LastRequestedProductId = productId;
            LastRequestedPayload = payload;
            if (Assets == null)
            {
                return;
            }
            foreach (VirtualCurrencyPack pack in Assets.GetCurrencyPacks())
            {
                if (pack.PurchaseType is PurchaseWithMarket market && market.MarketItem.ProductId == productId)
                {
                    StoreEvents.RaiseMarketPurchaseCancelled(pack);
                }
            }
        }

        internal static void ResetState()
        {
            Initialized = false;
            Assets = null;
            LastRequestedProductId = null;
            LastRequestedPayload = null;
        }
    }
}
