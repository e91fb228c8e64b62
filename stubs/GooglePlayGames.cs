// Stand-in for the Google Play Games client, written for this project from how src calls it;
// not Google's code. Activating it puts the machine-local sign-in stand-in behind Social.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : LocalPlatform
    {
        static PlayGamesPlatform instance;

        protected override string Name => "PlayGames";

        // Called once a launch: like a new app process, the client starts signed out.
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config)
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
            LocalUser.SignedIn = false;
        }

        public static void Activate()
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
            Social.Active = instance;
            Debug.Log("PlayGames: activated as the social platform");
        }
    }
}
