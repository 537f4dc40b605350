namespace Assets.Tests.Lobby.Scripts
{
	/// <summary>
	/// The pose of a lobby slot; its value is the "state" integer given to the trooper's animator.
	/// </summary>
	public enum LobbyLocation
	{
	}
}
