/*
 * Settles a finished run when the game-over panel is enabled. The run's coins, diamonds, distance,
 * power-ups, revives and obstacle counts are merged into the saved player totals and saved. The
 * result is then sent to game services and reported to Unity Analytics and Firebase. The same
 * enable step submits the distance to the "leaderboard" board and hooks the submission callback,
 * which drives the leaderboard panel. ChangeCustomLeaderboardUI steps through six global/friends
 * by all-time/week/today views and requests as many top scores as the list has row objects;
 * ActionScoresListLoaded then fills those rows.
 */
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UMP;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Text leaderboardTitle;

    /// <summary>
    /// Parent of the leaderboard rows. Its child count sets how many scores are requested, and each
    /// row is read as three Text children: rank at index 0, name at 1 and score at 2.
    /// </summary>
    public GameObject leaderboardPlayersList;

    /// <summary>
    /// Shown while a leaderboard request is pending. Its first child holds the localized loading
    /// label.
    /// </summary>
    public GameObject loadingObject;

    /// <summary>
    /// Starts at the enum's default value. It is set only in ChangeCustomLeaderboardUI and is read
    /// both by the score request and by each GetScore lookup.
    /// </summary>
    private UM_CollectionType displayCollection;

    private UM_TimeSpan displayTime = UM_TimeSpan.ALL_TIME;

    /// <summary>
    /// Index 0 to 5 of the current leaderboard view. Its starting value of 0 matches the global
    /// all-time title that OnEnable writes.
    /// </summary>
    private int leaderboardOption;

    public GameObject presentPrefab;

    /// <summary>
    /// Its material is swapped by OnEnable to show whether the present is affordable.
    /// </summary>
    public Image presentButton;

    public Material grayMaterial;

    private void OnEnable()
    {
        // Runs before the totals are merged below, so the record badge compares this run with the
        // previous best. CheckBadges itself raises bestDistance when the run beats it.
        GameOverMenu.instance.CheckBadges();
        this.loadingObject.transform.GetChild(0).GetComponent<Text>().text = MultipleLanguageDatabase.database.loading;
        this.leaderboardTitle.text = MultipleLanguageDatabase.database.global + " - " + MultipleLanguageDatabase.database.allTime;
        // The lifetime totals use int casts, which truncate; for example, a distance of 1234.9
        // adds 1234 to totalDistance.
        PlayerDataControll.instance.coins += GameController.instance.coins;
        PlayerDataControll.instance.totalCoins += (int)GameController.instance.coins;
        PlayerDataControll.instance.diamonds += GameController.instance.diamonds;
        PlayerDataControll.instance.totalDiamonds += (int)GameController.instance.diamonds;
        PlayerDataControll.instance.totalDistance += (int)GameController.instance.distance;
        if (PlayerDataControll.instance.bestDistance < (int)GameController.instance.distance)
        {
            PlayerDataControll.instance.bestDistance = (int)GameController.instance.distance;
        }
        // Indices 0, 1 and 2 are the power-ups reported below as magnetism, doubleCoin and
        // pudding.
        PlayerDataControll.instance.totalPowerUpsPicked[0] += GameController.instance.totalPowerUpsPicked[0];
        PlayerDataControll.instance.totalPowerUpsPicked[1] += GameController.instance.totalPowerUpsPicked[1];
        PlayerDataControll.instance.totalPowerUpsPicked[2] += GameController.instance.totalPowerUpsPicked[2];
        // Counts one game for each time this panel is enabled.
        PlayerDataControll.instance.totalGamesPlayed++;
        // consecutiveRevive keeps the highest revive count reached in a single run, while
        // totalRevive sums all of them.
        PlayerDataControll.instance.totalRevive += GameOverMenu.instance.reviveCount;
        if (PlayerDataControll.instance.consecutiveRevive < GameOverMenu.instance.reviveCount)
        {
            PlayerDataControll.instance.consecutiveRevive = GameOverMenu.instance.reviveCount;
        }
        PlayerDataControll.instance.obstaclesJumped += GameController.instance.obstaclesJumped;
        PlayerDataControll.instance.obstaclesRolled += GameController.instance.obstaclesRolled;
        PlayerDataControll.instance.obstaclesExploded += GameController.instance.obstaclesExploded;
        PlayerDataControll.instance.bossDefeated += GameController.instance.bossDefeated;
        // Saved after every merge above, so the stored data holds the whole run.
        PlayerDataControll.instance.SaveData();
        // Game services are optional. When the manager is absent, no score is submitted and the
        // submission callback is never hooked, so the leaderboard is not loaded from here.
        if (GameServicesManager.instance != null)
        {
            GameServicesManager.instance.SaveGame();
            // Subscribed before the score is sent so the result callback cannot be missed; the
            // handler removes itself after one call.
            UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
            GameServicesManager.instance.SendLeaderboardScore("leaderboard", (int)GameController.instance.distance);
            GameServicesManager.instance.AchievementsCheck();
        }
        // Unity Analytics receives two custom events: a run summary and the per-run power-up
        // counts.
        string event_name = "Game Over";
        Dictionary<string, object> event_values = new Dictionary<string, object>
    {
        { "coins", GameController.instance.coins },
        { "diamonds", GameController.instance.diamonds },
        { "distance", (int)GameController.instance.distance },
        { "revives", GameOverMenu.instance.reviveCount },
        { "bossDefeated", GameController.instance.bossDefeated },
        { "obstaclesJumped", GameController.instance.obstaclesJumped },
        { "obstaclesRolled", GameController.instance.obstaclesRolled },
        { "obstaclesExploded", GameController.instance.obstaclesExploded }
    };
        UnityEngine.Analytics.Analytics.CustomEvent(event_name, event_values);
        event_name = "Game Over - Power Ups";
        event_values = new Dictionary<string, object>
    {
        { "magnetism", GameController.instance.totalPowerUpsPicked[0] },
        { "doubleCoin", GameController.instance.totalPowerUpsPicked[1] },
        { "pudding", GameController.instance.totalPowerUpsPicked[2] }
    };
        UnityEngine.Analytics.Analytics.CustomEvent(event_name, event_values);
        // Firebase receives the same run values in one combined event, each cast to long.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("game_over",
            new Firebase.Analytics.Parameter("coins", (long)GameController.instance.coins),
            new Firebase.Analytics.Parameter("diamonds", (long)GameController.instance.diamonds),
            new Firebase.Analytics.Parameter("distance", (long)GameController.instance.distance),
            new Firebase.Analytics.Parameter("revives", (long)GameOverMenu.instance.reviveCount),
            new Firebase.Analytics.Parameter("bossDefeated", (long)GameController.instance.bossDefeated),
            new Firebase.Analytics.Parameter("obstaclesJumped", (long)GameController.instance.obstaclesJumped),
            new Firebase.Analytics.Parameter("obstaclesRolled", (long)GameController.instance.obstaclesRolled),
            new Firebase.Analytics.Parameter("obstaclesExploded", (long)GameController.instance.obstaclesExploded),
            new Firebase.Analytics.Parameter("magnetism", (long)GameController.instance.totalPowerUpsPicked[0]),
            new Firebase.Analytics.Parameter("doubleCoin", (long)GameController.instance.totalPowerUpsPicked[1]),
            new Firebase.Analytics.Parameter("pudding", (long)GameController.instance.totalPowerUpsPicked[2])
        );

        // Earn-currency events are logged only for positive amounts, so a run with 0 diamonds logs
        // only the coin event.
        if (GameController.instance.coins > 0)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            Firebase.Analytics.FirebaseAnalytics.EventEarnVirtualCurrency,
            new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterVirtualCurrencyName, "Coins"),
            new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, (long)GameController.instance.coins)
            );
        }
        if (GameController.instance.diamonds > 0)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            Firebase.Analytics.FirebaseAnalytics.EventEarnVirtualCurrency,
            new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterVirtualCurrencyName, "Diamonds"),
            new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, (long)GameController.instance.diamonds)
            );
        }
        // The score is the distance truncated to int.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(
            Firebase.Analytics.FirebaseAnalytics.EventPostScore,
            Firebase.Analytics.FirebaseAnalytics.ParameterScore,
            (int)GameController.instance.distance
        );

        this.presentButton.gameObject.transform.GetChild(0).GetComponent<Text>().text = MultipleLanguageDatabase.database.openPresent;
        // Compared after this run's diamonds were added above. A null material gives the Image its
        // default look, while the gray material marks the present as unaffordable.
        if (PlayerDataControll.instance.diamonds >= NewPresent.presentCost)
        {
            this.presentButton.material = null;
        }
        else
        {
            this.presentButton.material = grayMaterial;
        }
        // Ads and the daily present are optional; each is used only when its manager exists.
        if (AdManager.instance != null) {
            AdManager.instance.ShowInterstitial();
        }
        if (DailyPresentController.instance != null) {
            DailyPresentController.instance.GetPresentReward();
        }
        // Frees assets that are no longer referenced once the run has ended.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// One-shot callback for the score submission. It unsubscribes first, then reloads the current
    /// view with a step of 0. The result is not checked, so the reload happens even if submission
    /// failed.
    /// </summary>
    private void HandleActionScoreSubmitted(UM_LeaderboardResult res)
    {
        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
        this.ChangeCustomLeaderboardUI(0);
    }

    /// <summary>
    /// Takes 0 to reload the current view, or a step such as -1 or +1 to move to another view. The
    /// list is hidden and the loading object shown first. If the player is not logged in, nothing
    /// else runs and the panel stays in that loading state.
    /// </summary>
    public void ChangeCustomLeaderboardUI(int value)
    {
        this.loadingObject.SetActive(true);
        this.leaderboardPlayersList.SetActive(false);
        if (GameServicesManager.instance.IsLoggedIn())
        {
            this.leaderboardOption += value;
            // These two lines wrap the index rather than take a remainder: -1 becomes 5 and 6
            // becomes 0. A larger overshoot, such as 4 + 3 = 7, also lands on 0.
            this.leaderboardOption = ((this.leaderboardOption >= 0) ? this.leaderboardOption : 5);
            this.leaderboardOption = ((this.leaderboardOption <= 5) ? this.leaderboardOption : 0);
            // Options 0 to 2 are the global board for all time, this week and today; 3 to 5 are
            // the same spans for friends.
            switch (this.leaderboardOption)
            {
                case 0:
                    this.displayCollection = UM_CollectionType.Global;
                    this.displayTime = UM_TimeSpan.ALL_TIME;
                    this.leaderboardTitle.text = MultipleLanguageDatabase.database.global + " - " + MultipleLanguageDatabase.database.allTime;
                    break;
                case 1:
                    this.displayCollection = UM_CollectionType.Global;
                    this.displayTime = UM_TimeSpan.WEEK;
                    this.leaderboardTitle.text = MultipleLanguageDatabase.database.global + " - " + MultipleLanguageDatabase.database.thisWeek;
                    break;
                case 2:
                    this.displayCollection = UM_CollectionType.Global;
                    this.displayTime = UM_TimeSpan.TODAY;
                    this.leaderboardTitle.text = MultipleLanguageDatabase.database.global + " - " + MultipleLanguageDatabase.database.today;
                    break;
                case 3:
                    this.displayCollection = UM_CollectionType.Social;
                    this.displayTime = UM_TimeSpan.ALL_TIME;
                    this.leaderboardTitle.text = MultipleLanguageDatabase.database.friends + " - " + MultipleLanguageDatabase.database.allTime;
                    break;
                case 4:
                    this.displayCollection = UM_CollectionType.Social;
                    this.displayTime = UM_TimeSpan.WEEK;
                    this.leaderboardTitle.text = MultipleLanguageDatabase.database.friends + " - " + MultipleLanguageDatabase.database.thisWeek;
                    break;
                case 5:
                    this.displayCollection = UM_CollectionType.Social;
                    this.displayTime = UM_TimeSpan.TODAY;
                    this.leaderboardTitle.text = MultipleLanguageDatabase.database.friends + " - " + MultipleLanguageDatabase.database.today;
                    break;
            }
            // Hooked just before the request, and removed by the handler once the result arrives.
            UM_GameServiceManager.ActionScoresListLoaded += ActionScoresListLoaded;
            // Asks for exactly as many scores as there are rows to fill.
            Singleton<UM_GameServiceManager>.Instance.LoadTopScores("leaderboard", this.leaderboardPlayersList.transform.childCount, this.displayTime, this.displayCollection);
        }
    }

    /// <summary>
    /// Fills the rows from the loaded scores for the view chosen in ChangeCustomLeaderboardUI.
    /// </summary>
    private void ActionScoresListLoaded(UM_LeaderboardResult res)
    {
        UM_GameServiceManager.ActionScoresListLoaded -= ActionScoresListLoaded;
        // The loading object is hidden on both success and failure. On failure the list stays
        // hidden, because ChangeCustomLeaderboardUI turned it off.
        this.loadingObject.SetActive(false);
        if (res.IsSucceeded)
        {
            this.leaderboardPlayersList.SetActive(true);
            int i = 0;
            int childCount = this.leaderboardPlayersList.transform.childCount;
            while (i < childCount)
            {

                // Looks up rank index i within the selected time span and collection. A null
                // result means the board has fewer scores than there are rows.
                UM_Score score = res.Leaderboard.GetScore(i, this.displayTime, this.displayCollection);
                if (score != null)
                {
                    this.leaderboardPlayersList.transform.GetChild(i).gameObject.SetActive(true);
                    // Ranks are shown from 1, so row index 0 reads "1".
                    this.leaderboardPlayersList.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                    this.leaderboardPlayersList.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = score.Player.Name;
                    this.leaderboardPlayersList.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = score.LongScore + " m";
                }
                else
                {
                    // Rows without a score are hidden, so entries from a previously shown view do
                    // not remain visible.
                    this.leaderboardPlayersList.transform.GetChild(i).gameObject.SetActive(false);
                }
                i++;
            }
        }
        else
        {
            // Only the error code and description are logged; the panel keeps its hidden-list
            // state.
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }

    /// <summary>
    /// Every "*" in the localized share message is replaced with the truncated distance; for
    /// example, 1234.7 is shared as 1234.
    /// </summary>
    public void ShareButton()
    {
        Share.instance.ShareButton(MultipleLanguageDatabase.database.shareMessage.Replace("*", ((int)GameController.instance.distance).ToString()));
        // Logs the share to Firebase with "Game Over" as both content type and item id.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(
          Firebase.Analytics.FirebaseAnalytics.EventShare,
          new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterContentType, "Game Over"),
          new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemId, "Game Over")
        );
    }

    public void ShowPresent()
    {
        // The present is spawned as a new object each time the button is used.
        GameObject present = Instantiate(presentPrefab);
        // Keeps the present at the scene root instead of under any parent.
        present.transform.parent = null;
        // Set right after Instantiate, so the type is in place before the component's Start runs,
        // but after its Awake and OnEnable have already run.
        present.GetComponentInChildren<NewPresent>().presentType = NewPresent.PresentsTypes.PRESENT;
    }
}
