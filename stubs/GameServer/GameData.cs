// Stand-in for the game's backend server: its static game data. The server reads the same data
// files the game ships (<data path>/Resources/ItemData, MissionData, TrooperData, PlayerData,
// PurchaseData and BulletData .json) and hands them out in the shapes of the client's "init" reply.
// It also builds a new player's record, the same start the offline game gives (InitUserDataCommand).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
    // The client's enums as the server accepts them: by name (any case) or by number, as the
    // client's JsonConvert writes them. Replies always use the name.
    internal static class Names
    {
        internal static readonly string[] Currency = { "Coin", "Bullet", "Medal", "Grenade" };
        internal static readonly string[] SkillValue = { "Health", "Speed", "Attack", "Range", "Accuracy" };
        internal static readonly string[] Login = { "DEVICE", "GAMECENTER", "FACEBOOK", "GOOGLE" };

        internal static string Of(JToken token, string[] names)
        {
            if (token == null)
            {
                return null;
            }
            if (token.Type == JTokenType.Integer)
            {
                long index = (long)token;
                return index >= 0 && index < names.Length ? names[index] : null;
            }
            if (token.Type == JTokenType.String)
            {
                string text = (string)token;
                return names.FirstOrDefault(n => string.Equals(n, text, StringComparison.OrdinalIgnoreCase));
            }
            return null;
        }
    }

    internal sealed class GameData
    {
        // Offline new-player stock (InitUserDataCommand): wallet, troopers and the levels that get
        // an empty result. Quality is the engine's default quality level.
        private static readonly (string type, int amount)[] StartWallet = { ("Bullet", 2000), ("Coin", 100000), ("Grenade", 1), ("Medal", 200) };
        private static readonly string[] StartTroopers = { "char01", "char02", "char03", "char04", "char05", "char06", "char07", "char08" };
        private static readonly int[] StartResults = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        private const int DefaultQuality = 2;

        private JArray items;
        private JArray missions;
        private JArray levels;
        private JArray troopers;
        private JArray xpList;
        private JArray scoreMultipliers;
        private JArray coinProducts;
        private JArray bulletPacks;

        internal static GameData Load()
        {
            JObject mission = Read("MissionData");
            JObject player = Read("PlayerData");
            return new GameData
            {
                items = List(Read("ItemData"), "List"),
                missions = List(mission, "List"),
                levels = List(mission, "LevelList"),
                troopers = List(Read("TrooperData"), "GroupList"),
                xpList = List(player, "List"),
                scoreMultipliers = List(player, "ScoreMultipliers"),
                coinProducts = List(Read("PurchaseData"), "List"),
                bulletPacks = List(Read("BulletData"), "List")
            };
        }

        private static JObject Read(string name)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(Engine.DataPath, "Resources", name + ".json")));
        }

        private static JArray List(JObject file, string name)
        {
            return file[name] as JArray ?? new JArray();
        }

        internal JObject Item(string key)
        {
            return Find(items, "MetaKey", key);
        }

        internal JObject Trooper(string key)
        {
            return Find(troopers, "MetaKey", key);
        }

        internal JObject Level(int id)
        {
            return levels.OfType<JObject>().FirstOrDefault(l => (int?)l["Id"] == id);
        }

        internal JObject Mission(int metaIndex)
        {
            return missions.OfType<JObject>().FirstOrDefault(m => (int?)m["MetaIndex"] == metaIndex);
        }

        // A store product bought with real money (PurchaseData).
        internal JObject CoinProduct(string key)
        {
            return Find(coinProducts, "MetaKey", key);
        }

        // A bullet pack bought with coins (BulletData, or a PurchaseData entry rewarding bullets).
        internal JObject BulletPack(string key)
        {
            JObject pack = Find(bulletPacks, "MetaKey", key) ?? Find(coinProducts, "MetaKey", key);
            return pack != null && RewardType(pack) == "Bullet" && pack["Price"] != null ? pack : null;
        }

        // The offer whose reward is grenades: its Price is the coin price of one grenade (the
        // client reads it the same way, PurchaseModel.Load(PurchaseGroupVo)). Null when no data
        // file has one.
        internal JObject GrenadeOffer()
        {
            return coinProducts.Concat(bulletPacks).OfType<JObject>().FirstOrDefault(o => RewardType(o) == "Grenade" && o["Price"] != null);
        }

        internal static string RewardType(JObject offer)
        {
            return Names.Of(offer["Reward"]?["CurrencyType"], Names.Currency);
        }

        // The level that follows a finished one (MissionModel.NextLevel): the next level of the
        // mission, else the first level of the next mission; 0 when the game has no more.
        internal int NextLevelId(JObject level)
        {
            int next = (int?)level["NextLevelId"] ?? 0;
            if (next != 0)
            {
                return next;
            }
            JObject mission = Mission((int?)level["MissionId"] ?? 0);
            int nextMission = (int?)mission?["NextMissionId"] ?? 0;
            return nextMission == 0 ? 0 : (int?)Mission(nextMission)?["FirstLevelId"] ?? 0;
        }

        // XP needed to leave each player level, by position (PlayerModel.GetRequiredXp).
        internal int RequiredXp(int playerLevel)
        {
            return playerLevel >= 0 && playerLevel < xpList.Count ? (int?)xpList[playerLevel]["Xp"] ?? 0 : int.MaxValue;
        }

        // InitVo: UserData, ItemData, MissionData, TrooperData, XpData, ScoreData, PurchaseData,
        // SettingsData.
        internal JObject Init(Account account)
        {
            JArray xp = new JArray();
            for (int i = 0; i < xpList.Count; i++)
            {
                xp.Add(new JObject { ["Id"] = i, ["Xp"] = xpList[i]["Xp"] ?? 0 });
            }
            return new JObject
            {
                ["UserData"] = account.Player.DeepClone(),
                ["ItemData"] = new JObject { ["ItemList"] = items.DeepClone() },
                ["MissionData"] = new JObject { ["MissionList"] = missions.DeepClone(), ["LevelList"] = levels.DeepClone() },
                ["TrooperData"] = new JObject { ["GroupList"] = troopers.DeepClone() },
                ["XpData"] = new JObject { ["XpList"] = xp },
                ["ScoreData"] = new JObject { ["ScoreList"] = scoreMultipliers.DeepClone() },
                ["PurchaseData"] = new JObject { ["PurchaseList"] = new JArray(coinProducts.Concat(bulletPacks).Select(o => o.DeepClone())) },
                ["SettingsData"] = account.Settings.DeepClone()
            };
        }

        // PlayerVo of a new player: PlayerModel.Reset, then the offline new-user stock. Each
        // trooper gets its default weapon as a used inventory entry (TeamModel.Add), inventory ids
        // counting from 1, and every skill at level 1.
        internal JObject NewPlayer()
        {
            JArray inventory = new JArray();
            JArray userTroopers = new JArray();
            foreach (string key in StartTroopers)
            {
                JObject trooper = Trooper(key);
                string weapon = (string)trooper?["DefaultWeaponKey"];
                if (trooper == null || Item(weapon) == null)
                {
                    Debug.LogWarning("GameServer: no trooper " + key + " or its default weapon in the data; not given");
                    continue;
                }
                int inventoryId = inventory.Count + 1;
                inventory.Add(new JObject { ["Id"] = inventoryId, ["ItemKey"] = weapon, ["IsUsed"] = true });
                userTroopers.Add(new JObject
                {
                    ["WeaponInventoryId"] = inventoryId,
                    ["TrooperKey"] = key,
                    ["Levels"] = new JArray(Names.SkillValue.Select(s => new JObject { ["SkillValueType"] = s, ["Value"] = 1 }))
                });
            }
            return new JObject
            {
                ["UserTroopers"] = userTroopers,
                ["Inventory"] = inventory,
                ["Results"] = new JArray(StartResults.Select(NewResult)),
                ["Wallet"] = new JObject
                {
                    ["GroupList"] = new JArray(StartWallet.Select(w => new JObject { ["CurrencyType"] = w.type, ["Amount"] = w.amount, ["PurchasedAmount"] = 0 }))
                },
                ["Name"] = null,
                ["Level"] = 1,
                ["Xp"] = 0f,
                ["LastLevelId"] = 1
            };
        }

        // SettingsVo of a new player (PlayerModel.Reset), in the language it registered with.
        internal static JObject NewSettings(int userId, string language)
        {
            return new JObject
            {
                ["Music"] = 1.0f,
                ["Effects"] = 0.8f,
                ["Quality"] = DefaultQuality,
                ["Language"] = string.IsNullOrEmpty(language) ? "en" : language,
                ["RemoveAds"] = false,
                ["UserId"] = userId
            };
        }

        // ResultVo of a level not played yet (ResultModel.Add with score 0).
        internal static JObject NewResult(int levelId)
        {
            return new JObject
            {
                ["Score"] = 0,
                ["Star"] = 0,
                ["IsLevelCompleted"] = false,
                ["LevelId"] = levelId,
                ["MedalIndexList"] = null,
                ["MedalCount"] = 0
            };
        }

        private static JObject Find(JArray list, string field, string key)
        {
            return key == null ? null : list.OfType<JObject>().FirstOrDefault(o => (string)o[field] == key);
        }
    }
}
