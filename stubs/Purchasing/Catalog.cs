// Stand-in for Unity IAP's product catalogue (UnityEngine.Purchasing.ProductCatalog,
// ProductCatalogItem, StoreID): LoadDefaultCatalog reads the store catalogue data file
// Resources/IAPProductCatalog.json through Resources.Load<TextAsset>("IAPProductCatalog"); a
// missing file gives an empty catalogue. Read from it: "products": [{ "id", "type" (0 or
// Consumable), "storeIDs": [{ "store", "id" }], "defaultDescription": { "title" }, "googlePrice":
// { "num" } or "udpPrice": { "num" } or "price", and optionally "isoCurrencyCode" }]; anything
// else in the file is ignored.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public class StoreID
    {
        public string store;
        public string id;

        public StoreID(string store, string id)
        {
            this.store = store;
            this.id = id;
        }
    }

    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;

        internal readonly List<StoreID> storeIDs = new List<StoreID>();
        internal string title = "";
        /// <summary>
        /// One price stands in for Unity IAP's separate googlePrice and udpPrice fields: ReadPrice
        /// takes googlePrice.num, else udpPrice.num, else price, so a null googlePrice num and a
        /// udpPrice num of 1.99 give 1.99.
        /// </summary>
        internal decimal price;
        internal string isoCurrencyCode;

        public ICollection<StoreID> allStoreIDs
        {
            get { return storeIDs; }
        }
    }

    public class ProductCatalog
    {
        private readonly List<ProductCatalogItem> products = new List<ProductCatalogItem>();

        public ICollection<ProductCatalogItem> allProducts
        {
            get { return products; }
        }

        public static ProductCatalog LoadDefaultCatalog()
        {
            ProductCatalog catalog = new ProductCatalog();
            TextAsset asset = Resources.Load<TextAsset>("IAPProductCatalog");
            if (asset == null || string.IsNullOrWhiteSpace(asset.text))
            {
                return catalog;
            }
            JObject root = JObject.Parse(asset.text);
            if (!(root["products"] is JArray items))
            {
                return catalog;
            }
            foreach (JToken token in items)
            {
                if (!(token is JObject item))
                {
                    continue;
                }
                ProductCatalogItem product = new ProductCatalogItem
                {
                    id = (string)item["id"],
                    type = ReadType(item["type"])
                };
                if (item["storeIDs"] is JArray storeIds)
                {
                    foreach (JToken storeId in storeIds)
                    {
                        product.storeIDs.Add(new StoreID((string)storeId["store"], (string)storeId["id"]));
                    }
                }
                if (item["defaultDescription"] is JObject text)
                {
                    product.title = (string)text["title"] ?? "";
                }
                product.price = ReadPrice(item);
                product.isoCurrencyCode = (string)item["isoCurrencyCode"];
                catalog.products.Add(product);
            }
            return catalog;
        }

        private static ProductType ReadType(JToken token)
        {
            if (token == null)
            {
                return ProductType.Consumable;
            }
            if (token.Type == JTokenType.Integer)
            {
                return (ProductType)(int)token;
            }
            return (ProductType)Enum.Parse(typeof(ProductType), (string)token, true);
        }

        private static decimal ReadPrice(JObject item)
        {
            foreach (string key in new[] { "googlePrice", "udpPrice" })
            {
                JToken num = item[key]?["num"];
                if (num != null && num.Type != JTokenType.Null)
                {
                    return (decimal)num;
                }
            }
            JToken price = item["price"];
            if (price != null && price.Type != JTokenType.Null)
            {
                return (decimal)price;
            }
            return 0m;
        }
    }
}
