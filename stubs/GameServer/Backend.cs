// Stand-in for the game's backend server (the host the online game's BackendService talks to,
// http://backend.example:8090/<command>). Backend.Register() installs it as the in-process
// handler for that host (UnityWebRequest.RegisterHandler; Engine.Reset forgets handlers, so
// register again after each reset). It answers the client's commands with a GenericResponseVo
// {success, errorMessage, responseCode, entity}, where entity is the reply object written as a
// JSON string, and keeps each account (device, linked logins, PlayerVo, SettingsVo) in memory and
// in <persistentDataPath>/GameServer.json, so a restarted game meets the same server.
//
// Sessions: the client sends no session header, token or cookie after "login", so the server
// takes the account of the last successful login or register as the session; "logout" ends it.
// Commands other than login, register and logout answer 401 without a session.
//
// responseCode: 100 done; 102 login with an unknown account (the client then registers); 400
// request data missing or wrong; 401 no session; 402 balance short; 404 no such item, trooper,
// level or product; 409 refused in the account's state (max skill level, weapon in use,
// duplicate receipt, device already registered). Unknown commands answer HTTP 404, a body that is
// not JSON HTTP 400, a wrong method HTTP 405.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace GameServer
{
    public static class Backend
    {
        public const string Host = "backend.example";
        public const string FileName = "GameServer.json";

        private static readonly object gate = new object();
        private static readonly HashSet<string> receipts = new HashSet<string>();
        private static string folder;
        private static GameData data;
        private static State state;
        private static Account session;

        private sealed class State
        {
            public int NextAccountId = 1;
            public List<Account> Accounts = new List<Account>();
        }

        private sealed class Reply
        {
            public bool success;
            public string errorMessage;
            public int responseCode;
            public string entity;
        }

        // The file holding the server's accounts.
        public static string StatePath
        {
            get { return Path.Combine(folder ?? Application.persistentDataPath, FileName); }
        }

        // Starts the server for host "backend.example": reads the game data from
        // <Engine.DataPath>/Resources and the accounts from <dataPath>/GameServer.json (dataPath:
        // Application.persistentDataPath when null; no file: no accounts). No one is logged in.
        public static void Register(string dataPath = null)
        {
            lock (gate)
            {
                folder = dataPath ?? Application.persistentDataPath;
                data = GameData.Load();
                state = File.Exists(StatePath) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(StatePath)) ?? new State() : new State();
                session = null;
                receipts.Clear();
            }
            UnityWebRequest.RegisterHandler(Host, Handle);
        }

        private static (long code, byte[] body) Handle(UnityWebRequest request)
        {
            string command = new Uri(request.url).AbsolutePath.Trim('/');
            bool get = command == "init" || command == "reset";
            if (!Commands.ContainsKey(command))
            {
                return (404, new byte[0]);
            }
            if (!string.Equals(request.method, get ? "GET" : "POST", StringComparison.OrdinalIgnoreCase))
            {
                return (405, new byte[0]);
            }
            JObject body = null;
            byte[] upload = request.uploadHandler?.data;
            if (upload != null && upload.Length > 0)
            {
                try
                {
                    body = JToken.Parse(Encoding.UTF8.GetString(upload)) as JObject;
                }
                catch (JsonReaderException)
                {
                    return (400, new byte[0]);
                }
            }
            Reply reply;
            lock (gate)
            {
                reply = session != null || command == "login" || command == "register" || command == "logout"
                    ? Commands[command](body ?? new JObject())
                    : Fail(401, "not logged in");
                if (reply.success)
                {
                    Save();
                }
            }
            Debug.Log("GameServer: " + command + " -> " + reply.responseCode + (reply.success ? "" : " " + reply.errorMessage));
            return (200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply)));
        }

        private static readonly Dictionary<string, Func<JObject, Reply>> Commands = new Dictionary<string, Func<JObject, Reply>>
        {
            { "login", Login },
            { "register", RegisterAccount },
            { "logout", Logout },
            { "link", Link },
            { "init", Init },
            { "reset", ResetAccount },
            { "buy/item", BuyItem },
            { "giveitem", GiveItem },
            { "trooper/upgrade", UpgradeTrooper },
            { "purchase/bullet", PurchaseBullet },
            { "purchase/android", PurchaseAndroid },
            { "purchase/grenade", PurchaseGrenade },
            { "collect/grenade", CollectGrenade },
            { "spend/grenade", SpendGrenade },
            { "level/start", StartLevel },
            { "level/finish", FinishLevel },
            { "usersettings", ChangeSettings }
        };

        // LoginRequestVo {Type, ExternalId, DeviceId, Version, Platform} -> LoginResponseVo
        // {Update}: 100 and a session for a known device (DEVICE) or linked account, else 102.
        private static Reply Login(JObject body)
        {
            string type = Names.Of(body["Type"], Names.Login);
            string externalId = (string)body["ExternalId"];
            if (type == null || string.IsNullOrEmpty(externalId))
            {
                return Fail(400, "login needs Type and ExternalId", new JObject { ["Update"] = false });
            }
            Account account = type == "DEVICE"
                ? state.Accounts.FirstOrDefault(a => a.DeviceId == externalId)
                : state.Accounts.FirstOrDefault(a => a.Links.TryGetValue(type, out string id) && id == externalId);
            if (account == null)
            {
                return Fail(102, "unknown account", new JObject { ["Update"] = false });
            }
            session = account;
            return Done(new JObject { ["Update"] = false });
        }

        // RegisterRequestVo {Type, ExternalId (the device id), LanguageCode}: a new account with a
        // new player's record, and a session for it.
        private static Reply RegisterAccount(JObject body)
        {
            string deviceId = (string)body["ExternalId"];
            if (string.IsNullOrEmpty(deviceId))
            {
                return Fail(400, "register needs ExternalId");
            }
            Account known = state.Accounts.FirstOrDefault(a => a.DeviceId == deviceId);
            if (known != null)
            {
                session = known;
                return Fail(409, "device already registered");
            }
            Account account = new Account { Id = state.NextAccountId++, DeviceId = deviceId, Player = data.NewPlayer() };
            account.Settings = GameData.NewSettings(account.Id, (string)body["LanguageCode"]);
            state.Accounts.Add(account);
            session = account;
            return Done();
        }

        private static Reply Logout(JObject body)
        {
            session = null;
            return Done();
        }

        // LinkRequestVo {LinkType, AccessToken, ExternalId (device)} -> LinkResponseVo
        // {ResponseCode}: 100 linked to this account (now or before), 200 linked to another one.
        private static Reply Link(JObject body)
        {
            string type = Names.Of(body["LinkType"], Names.Login);
            string token = (string)body["AccessToken"];
            if (type == null || type == "DEVICE" || string.IsNullOrEmpty(token))
            {
                return Fail(400, "link needs LinkType and AccessToken", new JObject { ["ResponseCode"] = 400 });
            }
            Account owner = state.Accounts.FirstOrDefault(a => a.Links.TryGetValue(type, out string id) && id == token);
            if (owner != null && owner != session)
            {
                return Fail(200, "linked to another account", new JObject { ["ResponseCode"] = 200 });
            }
            session.Links[type] = token;
            return Done(new JObject { ["ResponseCode"] = 100 });
        }

        // GET -> InitVo from the game data and the session's account.
        private static Reply Init(JObject body)
        {
            return Done(data.Init(session));
        }

        // GET: the session's account starts over as a new player (same device and links).
        private static Reply ResetAccount(JObject body)
        {
            session.Player = data.NewPlayer();
            session.Settings = GameData.NewSettings(session.Id, (string)session.Settings["Language"]);
            return Done();
        }

        // BuyItemRequestVo {ItemKey} -> BuyItemResponse {ItemKey, InventoryId}: pays the item's
        // Coin price and adds an unused inventory entry.
        private static Reply BuyItem(JObject body)
        {
            string key = (string)body["ItemKey"];
            JObject item = data.Item(key);
            JObject answer = new JObject { ["ItemKey"] = key, ["InventoryId"] = 0 };
            if (item == null)
            {
                return Fail(404, "no item " + key, answer);
            }
            if (!session.Withdraw("Coin", (int?)item["Coin"] ?? 0))
            {
                return Fail(402, "not enough Coin", answer);
            }
            int id = session.NextInventoryId();
            session.Inventory.Add(new JObject { ["Id"] = id, ["ItemKey"] = key, ["IsUsed"] = false });
            answer["InventoryId"] = id;
            return Done(answer);
        }

        // GiveItemRequestVo {ItemId (inventory id), TrooperKey} -> GiveItemResponseVo {NewItemId,
        // OldItemId}: the trooper's weapon becomes that entry, the old one is freed.
        private static Reply GiveItem(JObject body)
        {
            int id = (int?)body["ItemId"] ?? 0;
            JObject trooper = session.Trooper((string)body["TrooperKey"]);
            JObject entry = session.InventoryEntry(id);
            int oldId = (int?)trooper?["WeaponInventoryId"] ?? 0;
            JObject answer = new JObject { ["NewItemId"] = id, ["OldItemId"] = oldId };
            if (trooper == null || entry == null)
            {
                return Fail(404, "no such trooper or weapon", answer);
            }
            if (oldId == id)
            {
                return Done(answer);
            }
            if ((bool?)entry["IsUsed"] == true)
            {
                return Fail(409, "weapon " + id + " is in use", answer);
            }
            JObject old = session.InventoryEntry(oldId);
            if (old != null)
            {
                old["IsUsed"] = false;
            }
            entry["IsUsed"] = true;
            trooper["WeaponInventoryId"] = id;
            return Done(answer);
        }

        // UpgradeTrooperRequestVo {TrooperKey, SkillValueTypeEnum}: pays the step's
        // UpgradeItemCount in medals and raises that skill one level, up to the trooper's last.
        private static Reply UpgradeTrooper(JObject body)
        {
            string key = (string)body["TrooperKey"];
            string skill = Names.Of(body["SkillValueTypeEnum"], Names.SkillValue);
            JObject trooper = session.Trooper(key);
            JObject level = trooper?["Levels"]?.OfType<JObject>().FirstOrDefault(l => Names.Of(l["SkillValueType"], Names.SkillValue) == skill);
            JArray steps = data.Trooper(key)?["UpgradeList"]?.OfType<JObject>()
                .FirstOrDefault(u => Names.Of(u["SkillValueType"], Names.SkillValue) == skill)?["List"] as JArray;
            if (level == null || steps == null)
            {
                return Fail(404, "no trooper " + key + " with skill " + skill);
            }
            int current = (int)level["Value"];
            if (current < 1 || current >= steps.Count)
            {
                return Fail(409, skill + " is at its last level");
            }
            if (!session.Withdraw("Medal", (int?)steps[current - 1]["UpgradeItemCount"] ?? 0))
            {
                return Fail(402, "not enough Medal");
            }
            level["Value"] = current + 1;
            return Done();
        }

        // PurchaseBulletRequestVo {BulletId}: pays the pack's Price in coins, adds its bullets.
        private static Reply PurchaseBullet(JObject body)
        {
            string key = (string)body["BulletId"];
            JObject pack = data.BulletPack(key);
            if (pack == null)
            {
                return Fail(404, "no bullet pack " + key);
            }
            if (!session.Withdraw("Coin", (int)pack["Price"]))
            {
                return Fail(402, "not enough Coin");
            }
            session.Add("Bullet", (int)pack["Reward"]["Amount"]);
            return Done();
        }

        // PurchaseCoinRequestVo {Payload, CurrencyCode, Price} -> PurchaseResponseVo {ProductId,
        // PurchaseState (0 bought, 1 refused), Type, Amount}. Payload is the store's receipt
        // payload {productId, storeSpecificId, transactionId}, which billing gives only for a paid
        // purchase; a product of the store catalogue data whose transaction was not credited yet
        // credits its reward as bought currency and removes ads.
        private static Reply PurchaseAndroid(JObject body)
        {
            JObject payload = null;
            try
            {
                payload = JToken.Parse((string)body["Payload"] ?? "") as JObject;
            }
            catch (JsonReaderException)
            {
            }
            string productId = (string)payload?["productId"];
            string transaction = (string)payload?["transactionId"];
            JObject product = data.CoinProduct(productId);
            JObject answer = new JObject { ["ProductId"] = productId, ["PurchaseState"] = 1, ["Type"] = "Coin", ["Amount"] = 0 };
            if (string.IsNullOrEmpty(transaction) || product == null)
            {
                return Fail(product == null && transaction != null ? 404 : 400, "no valid paid receipt", answer);
            }
            if (!receipts.Add(transaction))
            {
                return Fail(409, "receipt " + transaction + " was already credited", answer);
            }
            string type = GameData.RewardType(product);
            int amount = (int)product["Reward"]["Amount"];
            session.Add(type, amount, true);
            session.Settings["RemoveAds"] = true;
            answer["PurchaseState"] = 0;
            answer["Type"] = type;
            answer["Amount"] = amount;
            return Done(answer);
        }

        // BuyGrenadeRequestVo {Count}: pays Count times the grenade offer's coin price and adds the
        // grenades (the client drops them in the level as bought pick-ups, which it does not report
        // with "collect/grenade").
        private static Reply PurchaseGrenade(JObject body)
        {
            int count = (int?)body["Count"] ?? 0;
            JObject offer = data.GrenadeOffer();
            if (offer == null)
            {
                return Fail(404, "no grenade offer in the purchase data");
            }
            if (count < 1)
            {
                return Fail(400, "Count must be at least 1");
            }
            if (!session.Withdraw("Coin", count * (int)offer["Price"]))
            {
                return Fail(402, "not enough Coin");
            }
            session.Add("Grenade", count);
            return Done();
        }

        private static Reply CollectGrenade(JObject body)
        {
            session.Add("Grenade", 1);
            return Done();
        }

        private static Reply SpendGrenade(JObject body)
        {
            return session.Withdraw("Grenade", 1) ? Done() : Fail(402, "no grenade left");
        }

        // StartLevelRequestVo {Level}: pays the level's Cost.
        private static Reply StartLevel(JObject body)
        {
            int id = (int?)body["Level"] ?? 0;
            JObject level = data.Level(id);
            if (level == null)
            {
                return Fail(404, "no level " + id);
            }
            string type = Names.Of(level["Cost"]?["CurrencyType"], Names.Currency);
            int cost = (int?)level["Cost"]?["Amount"] ?? 0;
            if (type != null && cost > 0 && !session.Withdraw(type, cost))
            {
                return Fail(402, "not enough " + type);
            }
            return Done();
        }

        // ResultVo {Score, Star, IsLevelCompleted, LevelId, MedalIndexList, MedalCount}: stores
        // the result and credits what the client's LevelSuccessCommand credits, as far as the
        // result tells it: the medals it added (MedalCount rise), the XP of a star rise (with
        // level-ups), and on a first completion the level's rewards and the next level.
        private static Reply FinishLevel(JObject body)
        {
            int id = (int?)body["LevelId"] ?? 0;
            JObject level = data.Level(id);
            if (level == null)
            {
                return Fail(404, "no level " + id);
            }
            JObject result = session.Result(id);
            if (result == null)
            {
                result = GameData.NewResult(id);
                session.Results.Add(result);
            }
            bool wasCompleted = (bool?)result["IsLevelCompleted"] ?? false;
            bool completed = (bool?)body["IsLevelCompleted"] ?? false;
            int score = (int?)body["Score"] ?? 0;
            int oldStar = (int?)result["Star"] ?? 0;
            // A star above the old one counts only as far as the score earns it (GetStarCount).
            int star = (int?)body["Star"] ?? 0;
            if (star > oldStar)
            {
                star = Math.Min(star, StarCount(level, score));
            }
            star = Math.Max(star, oldStar);

            float xp = (float?)level["Xp"] ?? 0f;
            if (completed && !wasCompleted)
            {
                AddXp(star == 3 ? xp * 1.7f : star == 2 ? xp * 1.4f : star == 1 ? xp : 0f);
            }
            else if (completed && star > oldStar)
            {
                AddXp(star == 2 ? xp * 1.4f - xp : star == 3 && oldStar == 2 ? xp * 1.7f - xp * 1.4f : xp * 1.7f - xp);
            }

            int medals = ((int?)body["MedalCount"] ?? 0) - ((int?)result["MedalCount"] ?? 0);
            if (medals != 0)
            {
                session.Add("Medal", medals);
            }

            if (completed && !wasCompleted)
            {
                foreach (JObject reward in (level["RewardList"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    string type = Names.Of(reward["CurrencyType"], Names.Currency);
                    if (type != null)
                    {
                        session.Add(type, (int?)reward["Count"] ?? 0);
                    }
                }
                int next = data.NextLevelId(level);
                if ((int?)session.Player["LastLevelId"] == id && next != 0)
                {
                    session.Player["LastLevelId"] = next;
                    if (session.Result(next) == null)
                    {
                        session.Results.Add(GameData.NewResult(next));
                    }
                }
            }

            result["Score"] = score;
            result["Star"] = star;
            result["IsLevelCompleted"] = wasCompleted || completed;
            result["MedalIndexList"] = body["MedalIndexList"]?.DeepClone();
            result["MedalCount"] = (int?)body["MedalCount"] ?? 0;
            return Done();
        }

        private static int StarCount(JObject level, int score)
        {
            int down = (int?)level["StarDownLimit"] ?? 0;
            int up = (int?)level["StarUpLimit"] ?? 0;
            return score < down ? 1 : score < up ? 2 : 3;
        }

        // PlayerModel.UpdateXp: at most one level-up per call.
        private static void AddXp(float xp)
        {
            float total = ((float?)session.Player["Xp"] ?? 0f) + xp;
            session.Player["Xp"] = total;
            int level = (int?)session.Player["Level"] ?? 1;
            if (total >= data.RequiredXp(level))
            {
                session.Player["Level"] = level + 1;
            }
        }

        // SettingsVo {Music, Effects, Quality, Language, RemoveAds, UserId}: stores what the player
        // chooses; RemoveAds and UserId stay the server's.
        private static Reply ChangeSettings(JObject body)
        {
            foreach (string name in new[] { "Music", "Effects", "Quality", "Language" })
            {
                if (body[name] != null && body[name].Type != JTokenType.Null)
                {
                    session.Settings[name] = body[name].DeepClone();
                }
            }
            return Done();
        }

        private static Reply Done(JObject entity = null)
        {
            return new Reply { success = true, responseCode = 100, entity = (entity ?? new JObject()).ToString(Formatting.None) };
        }

        private static Reply Fail(int code, string message, JObject entity = null)
        {
            return new Reply { success = false, errorMessage = message, responseCode = code, entity = (entity ?? new JObject()).ToString(Formatting.None) };
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StatePath));
            File.WriteAllText(StatePath, JsonConvert.SerializeObject(state, Formatting.Indented));
        }
    }
}
