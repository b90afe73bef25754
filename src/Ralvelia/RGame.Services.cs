using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using EasyMobile;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace Ralvelia {
  // Pivotol! Game class
  public partial class RGame {
    // Palette change branding tags.
    public static string PALETTE_ID = "PIVOTOL_PALETTE";
    public static string PALETTE_START = "PALETTE";
    public static string PALETTE_END = "END_PALETTE";

    // For keeping track of animations per second.
    public static float FRAMETIME_RATIO = 0;
    public static float FRAMETIME_ACTUAL = 0;
    public static Vector2 SCREEN_CENTER = Vector2.zero;

    // Directory separator (windows uses back slash).  If we change platform...
    public static string DIR_SEP = "/";

    // Each platform does things a little differently.
    public enum GamePlatform {
      NONE,
      IOS,
      GOOGLE,
      AMAZON,
      NUM_GAME_PLATFORMS,
    };

    // Play an ad d'uh
    public void ShowAd() {
      // Both flags are cleared first so a result left over from an earlier ad is never read as the
      // outcome of this one.
      watching_skipped = false;
      watching_complete = false;
      if(Advertisement.IsReady()) {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Debug.Log("Showing ad");
        Advertisement.Show(options);
      } else {
        // With no ad ready, no callback will ever arrive, so this is marked skipped at once;
        // callers see it the same as a skipped video.
        watching_skipped = true;
        Debug.Log("Ad not ready, shouldn't have called ShowAd");
      }
    }

    // Handle Ad show results.
    public void HandleShowResult(ShowResult result) {
      // Only Finished sets watching_complete; Skipped and Failed both set watching_skipped, so a
      // failed video earns nothing.
      if(result == ShowResult.Finished) {
        Debug.Log("Video completed");
        watching_complete = true;
      } else if (result == ShowResult.Skipped) {
        Debug.Log("Video skipped, no reward");
        watching_skipped = true;
      } else if (result == ShowResult.Failed) {
        Debug.Log("Video failed, no reward?");
        watching_skipped = true;
      }
    }
    
    // Open the developer's page for this platform.
    public void OpenDeveloperList() {
      String url = String.Empty;
      switch (platform) {
        case GamePlatform.IOS:
          url = "itms-apps://itunes.com/apps/examplestudio/";
        break;
        case GamePlatform.GOOGLE:
          url = "http://play.google.com/store/apps/developer?id=ExampleStudio";
        break;
        default: 
          url = "http://examplestudio.example/";
        break;
      }
      
      // Every switch branch assigns a non-empty url, so this check only matters if a branch is
      // later made to leave it empty.
      if(url != String.Empty) {
        Application.OpenURL(url);
      }
    }
    
    // Open the newsletter page.
    public void OpenNewsletter() {
      String url = "http://examplestudio.example/newsletter/";
      
      if(url != String.Empty) {
        Application.OpenURL(url);
      }
    }

    // Ask to rate game.
    public void RateTheGame() {
      // NONE and AMAZON fall through with no request, so on those platforms this does nothing.
      switch (platform) {
        case GamePlatform.IOS:
          
          EasyMobile.StoreReview.RequestRating ();
        break;
        case GamePlatform.GOOGLE:
          EasyMobile.StoreReview.RequestRating();
        break;
      }
    }
    
    // Set what our new default platform is.
    public void InitPlatform() {
      // The store follows the device: Google Play on Android, the App Store on iOS, else NONE,
      // which sends RateTheGame to no branch and OpenDeveloperList to its default page.
      platform = Application.platform == RuntimePlatform.Android ? GamePlatform.GOOGLE
        : Application.platform == RuntimePlatform.IPhonePlayer ? GamePlatform.IOS : GamePlatform.NONE;
    }

    // Shortcut.
    public bool GameServicesActive() {
      // Both must hold: the flag set by GSAuthenticate and the live authenticated state, so a
      // later sign-out blocks reporting even while the flag stays true.
      return (game_services_active && Social.localUser.authenticated); 
    }

    public void InitGameServices() {
      Debug.Log("Init GS login");
      PlayGamesPlatform.DebugLogEnabled = true;
      // Activate makes Play Games the Social platform, so it must run before any Social call such
      // as Authenticate.
      PlayGamesPlatform.Activate();

      InitPlatform();
    }

    // Sign in to game services.
    public void DelayedGoogleSignIn() {
      // The result comes back through the callback, so game_services_active stays as it was until
      // GSAuthenticate runs.
      Social.localUser.Authenticate((bool s) => GSAuthenticate(s));
    }

    // Callback for game services.
    public void GSAuthenticate(bool success) {
      if(success) {
        game_services_active = true;
        Debug.Log("GS Authenticated, local user: " + Social.localUser.userName);

      }  else {
        game_services_active = false;
        Debug.Log("Failed to authenticate GS"); 
      }
    }

    // Forces review of our achievments.
    public void ForcePreviousAchievements() {
      if(GameServicesActive()) {
        for(int i = 0; i < (int)AchieveType.NUM_ACHIEVEMENTS; i++) {
          if(achievements.achieve_complete[i]) {
            // Reports only completed achievements, at 100 percent, under the service's id, as
            // SendGSAchievement does.
            String ach_id = google_achieve[i];
            Social.ReportProgress(ach_id, 100.0f, null);
          }
        }
      }
    }

    // Send the LB score to GS.
    public void SendGSLeaderboards() {
      if(GameServicesActive()) {
        String lb_id = google_lb;
        Debug.Log("Sending a leaderboard score: " + best_score);
        Social.ReportScore(best_score, lb_id, null);
      }
    }

    // Send an achievement to GS.
    public void SendGSAchievement(int id) {
      if(GameServicesActive()) {
        // id must be a valid index into google_achieve or this throws.
        String ach_id = google_achieve[id];
        Social.ReportProgress(ach_id, 100.0f, null);
      }
    }

    // Calls the GS UI window that shows all our achievments.
    public void ShowGSAchievements() {
      if(GameServicesActive()) {
        Debug.Log("Trying to show Achievements UI...");
        Social.ShowAchievementsUI();
      } else {
        Debug.Log("Not signed in, but we're gonna try to show achievements anyway.  GS_active: " + game_services_active + " user: " + Social.localUser.authenticated);
        // The UI is opened even when not signed in; the log records both flags to show which one
        // failed.
        Social.ShowAchievementsUI();
      }
    }

    // Calls the GS UI window that shows all our leaderboards.
    public void ShowGSLeaderboard() {
      if(GameServicesActive()) {
        Debug.Log("Trying to show Leaderboard UI...");
        Social.ShowLeaderboardUI();
      } else {
        Debug.Log("Not signed in, but we're gonna try to show leaderboards anyway.  GS_active: " + game_services_active + " user: " + Social.localUser.authenticated);
        Social.ShowLeaderboardUI();
      }
    }
  }
  
}
