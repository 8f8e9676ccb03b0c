using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// Leaderboard, achievements and saved game on the platform's game service.
/// </summary>
public class GameServicesManager : MonoBehaviour
{
    public static GameServicesManager instance;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    UM_GameServiceManager Service()
    {
        return Singleton<UM_GameServiceManager>.Instance;
    }

    public bool IsLoggedIn()
    {
        return Service().Player != null;
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        Service().ShowLeaderBoardUI(leaderboardId);
    }

    public void ShowAchievementUI()
    {
        Service().ShowAchievementsUI();
    }

    /// <summary>
    /// The service answers through UM_GameServiceManager.ActionScoreSubmitted.
    /// </summary>
    public void SendLeaderboardScore(string leaderboardId, int score)
    {
        Service().SubmitScore(leaderboardId, score);
    }

    public void SaveGame()
    {
        Service().SaveGame("save", JsonUtility.ToJson(PlayerDataControll.instance));
    }

    /// <summary>
    /// Brings the achievements up to date with the saved totals, saves them and reports each unlocked one.
    /// </summary>
    public void AchievementsCheck()
    {
        AchievementsManager.instance.CheckAchievements();
        PlayerDataControll.instance.SaveData();
        for (int i = 0; i < PlayerDataControll.instance.achievements.Length; i++)
        {
            if (PlayerDataControll.instance.achievements[i] > 0)
            {
                Service().UnlockAchievement("achievement_" + (i + 1).ToString("00"));
            }
        }
    }
}
