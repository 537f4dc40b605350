// Stand-in for the Game Center identity-signature plugin (Online.GameCenterSignature): there is
// no Game Center here, so Generate never signs in and answers OnFailed on a later frame.
using UnityEngine;

namespace Online
{
    public static class GameCenterSignature
    {
        public delegate void OnSucceeded(string publicKeyUrl, ulong timestamp, string signature, string salt,
            string playerId, string alias, string bundleId);

        public delegate void OnFailed(string reason);

        public static void Generate(OnSucceeded onSucceeded, OnFailed onFailed)
        {
            new AsyncOperation().Begin(() => onFailed?.Invoke("Game Center is not available: the local player is not authenticated"));
        }
    }
}
