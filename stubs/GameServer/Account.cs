// Stand-in for the game's backend server: one player's account as the server stores it. Player
// is the client's PlayerVo (UserTroopers, Inventory, Results, Wallet, Name, Level, Xp,
// LastLevelId) and Settings its SettingsVo, both kept as JSON with the client's property names.
// The wallet rules are the client's (WalletModel): a balance is Amount (earned) plus
// PurchasedAmount (bought with money), and spending takes earned currency first.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    internal sealed class Account
    {
        public int Id;
        public string DeviceId;
        // Login type name (FACEBOOK, GAMECENTER, GOOGLE) -> that account's external id.
        public Dictionary<string, string> Links = new Dictionary<string, string>();
        public JObject Player;
        public JObject Settings;

        internal JArray Wallet
        {
            get { return (JArray)Player["Wallet"]["GroupList"]; }
        }

        internal JArray Inventory
        {
            get { return (JArray)Player["Inventory"]; }
        }

        internal JArray Results
        {
            get { return (JArray)Player["Results"]; }
        }

        internal JArray Troopers
        {
            get { return (JArray)Player["UserTroopers"]; }
        }

        private JObject Currency(string type)
        {
            return Wallet.OfType<JObject>().FirstOrDefault(c => Names.Of(c["CurrencyType"], Names.Currency) == type);
        }

        internal int Balance(string type)
        {
            JObject currency = Currency(type);
            return currency == null ? 0 : (int)currency["Amount"] + ((int?)currency["PurchasedAmount"] ?? 0);
        }

        internal void Add(string type, int amount, bool purchased = false)
        {
            JObject currency = Currency(type);
            if (currency == null)
            {
                currency = new JObject { ["CurrencyType"] = type, ["Amount"] = 0, ["PurchasedAmount"] = 0 };
                Wallet.Add(currency);
            }
            string field = purchased ? "PurchasedAmount" : "Amount";
            currency[field] = ((int?)currency[field] ?? 0) + amount;
        }

        // False, and nothing taken, when the amount is below 1 or the balance is short.
        internal bool Withdraw(string type, int amount)
        {
            JObject currency = Currency(type);
            if (amount < 1 || currency == null || Balance(type) < amount)
            {
                return false;
            }
            int earned = (int)currency["Amount"];
            if (earned >= amount)
            {
                currency["Amount"] = earned - amount;
            }
            else
            {
                currency["Amount"] = 0;
                currency["PurchasedAmount"] = (int)currency["PurchasedAmount"] - (amount - earned);
            }
            return true;
        }

        internal JObject InventoryEntry(int id)
        {
            return Inventory.OfType<JObject>().FirstOrDefault(i => (int?)i["Id"] == id);
        }

        internal int NextInventoryId()
        {
            return Inventory.OfType<JObject>().Select(i => (int?)i["Id"] ?? 0).DefaultIfEmpty(0).Max() + 1;
        }

        internal JObject Trooper(string key)
        {
            return Troopers.OfType<JObject>().FirstOrDefault(t => (string)t["TrooperKey"] == key);
        }

        internal JObject Result(int levelId)
        {
            return Results.OfType<JObject>().FirstOrDefault(r => (int?)r["LevelId"] == levelId);
        }
    }
}
