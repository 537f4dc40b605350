namespace Assets.Tests.Lobby.Scripts
{
	/// <summary>
	/// The item a trooper shows in a lobby slot. None (0) shows nothing; a value n above it shows
	/// LobbyTrooperView.SlotItems[n - 1].
	/// </summary>
	public enum SlotItem
	{
		None
	}
}
