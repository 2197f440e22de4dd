// Stand-in for XNA's gamers (Microsoft.Xna.Framework.GamerServices): the profiles signed in on
// this machine. A profile signs in when the guide's sign-in screen closes; its gamertag comes
// from the environment variable XNA_GAMERTAG, else the user's name, and its gamerscore from
// XNA_GAMERSCORE, else 0.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; protected set; }
    }

    public class GamerProfile
    {
        internal GamerProfile(int gamerScore)
        {
            GamerScore = gamerScore;
        }

        public int GamerScore { get; private set; }
    }

    public class SignedInGamer : Gamer
    {
        private readonly GamerProfile profile;

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex, int gamerScore)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            profile = new GamerProfile(gamerScore);
            Avatar = AvatarDescription.CreateRandom();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>The avatar that AvatarDescription.BeginGetFromGamer hands back.</summary>
        internal AvatarDescription Avatar { get; private set; }

        public GamerProfile GetProfile()
        {
            return profile;
        }
    }

    /// <summary>
    /// Has no PlayerIndex indexer here, unlike XNA's, which gives the gamer on that pad or null.
    /// </summary>
    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection()
            : base(new List<SignedInGamer>())
        {
        }

        /// <summary>
        /// Signs the local profile in on the first pad that has no gamer.
        /// </summary>
        internal void SignInLocalProfile()
        {
            lock (Items)
            {
                for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
                {
                    if (!Exists(index))
                    {
                        string gamertag = Environment.GetEnvironmentVariable("XNA_GAMERTAG");
                        int gamerScore;
                        int.TryParse(Environment.GetEnvironmentVariable("XNA_GAMERSCORE"), out gamerScore);
                        Items.Add(new SignedInGamer(
                            string.IsNullOrEmpty(gamertag) ? Environment.UserName : gamertag,
                            index, gamerScore));
                        return;
                    }
                }
            }
        }

        internal void Remove(PlayerIndex playerIndex)
        {
            lock (Items)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].PlayerIndex == playerIndex)
                    {
                        Items.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        internal void Clear()
        {
            lock (Items)
            {
                Items.Clear();
            }
        }

        private bool Exists(PlayerIndex playerIndex)
        {
            foreach (SignedInGamer gamer in Items)
            {
                if (gamer.PlayerIndex == playerIndex)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
