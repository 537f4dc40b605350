// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms' local user: there is no
// platform to sign in to, so Authenticate answers false on a later frame and the user stays
// unauthenticated, with an empty name and id.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        private sealed class LocalUser : ILocalUser
        {
            public string userName
            {
                get { return ""; }
            }

            public string id
            {
                get { return ""; }
            }

            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                new AsyncOperation().Begin(() => callback?.Invoke(false));
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }

        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
