/*
 * Endpoint names for RequestVo.Command; BackendService appends each one verbatim to its server
 * URL, so values with a slash, such as level/start, form nested paths.
 */
namespace Assets.Scripts.Project.Services
{
	public class BackendServiceCommand
	{
		public const string CollectDailyReward = "collectdailyreward";
		public const string UpdateTrooper = "updatetrooper";
		public const string UnlockTrooper = "unlocktrooper";
		public const string UnlockLevel = "unlocklevel";
		public const string UnlockMission = "unlockmission";
		public const string OpenChest = "openchest";

		public const string Initialize = "init";
		public const string Login = "login";
		/// <summary>
		/// Equals the literal that BackendService.Logout builds its URI from; that method doesn't
		/// read this constant, so a change here doesn't reach it.
		/// </summary>
		public const string Logout = "logout";
		public const string Register = "register";
		public const string Link = "link";

		/// <summary>
		/// Trooper training posts to trooper/upgrade, while UpdateTrooper above uses its own path.
		/// </summary>
		public const string TrainTrooper = "trooper/upgrade";
		public const string PurchaseBullet = "purchase/bullet";
		public const string PurchaseAndroid = "purchase/android";
		public const string PurchaseIOS = "purchase/ios";
		public const string CheckConnection = "connect";
		public const string BuyItem = "buy/item";
		public const string GiveItem = "giveitem";
		public const string BuyGrenade = "purchase/grenade";
		public const string ThrowGrenade = "spend/grenade";
		public const string CollectGrenade = "collect/grenade";
		public const string StartLevel = "level/start";
		public const string FinishLevel = "level/finish";
		public const string ChangeSettings = "usersettings";
		public const string Reset = "reset";
	}

}
