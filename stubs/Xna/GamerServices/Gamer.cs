// Stands in for XNA 4.0's gamer profiles (Microsoft.Xna.Framework.GamerServices: Gamer,
// SignedInGamer, SignedInGamerCollection, GamerPrivileges, GamerPrivilegeSetting,
// SignedOutEventArgs). Profiles are local and offline: nobody is signed in to LIVE.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        private static readonly List<SignedInGamer> signedIn = new List<SignedInGamer>();

        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection(signedIn);

        public string Gamertag { get; protected set; }

        // Adds a local profile for the pad unless one is signed in there already.
        internal static void SignIn(PlayerIndex index)
        {
            if (SignedInGamers[index] == null)
                signedIn.Add(new SignedInGamer(index));
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex index)
        {
            PlayerIndex = index;
            Gamertag = "Player" + ((int)index + 1);
            Privileges = new GamerPrivileges();
        }

        // Nobody signs out here, so this is never raised.
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public PlayerIndex PlayerIndex { get; private set; }

        public bool IsSignedInToLive { get { return false; } }

        public GamerPrivileges Privileges { get; private set; }
    }

    public sealed class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection(IList<SignedInGamer> list) : base(list)
        {
        }

        // The gamer signed in on the pad, or null.
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                {
                    if (gamer.PlayerIndex == index)
                        return gamer;
                }
                return null;
            }
        }
    }

    // An offline profile may neither buy nor talk to anyone.
    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }

        public GamerPrivilegeSetting AllowCommunication { get { return GamerPrivilegeSetting.Blocked; } }
    }

    public enum GamerPrivilegeSetting
    {
        Blocked
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }
    }
}
