/*
 * Fills a statistics screen each time it is enabled: section titles and row labels come from the
 * shared localized text database, and values come from the persistent player data, with "m"
 * appended to distances. Coins per run is derived from total coins and games played, with a guard
 * against a zero count. Play time is the only live value: a one-second repeating invoke refreshes
 * it while the menu is open, and DisableMenu cancels that repeat before hiding the object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each statistic pairs a label Text with a value Text, both assigned in the inspector.
/// </summary>
public class StatisticMenu : MonoBehaviour
{
    public Text statisticTitle;

    public Text currencyTitle;
    public Text coins;
    public Text coinsValue;
    public Text totalCoins;
    public Text totalCoinsValue;
    public Text coinsPerRun;
    public Text coinsPerRunValue;
    
    public Text distanceTitle;
    public Text bestDistance;
    public Text bestDistanceValue;
    public Text totalDistance;
    public Text totalDistanceValue;

    public Text presentsTitle;
    public Text totalDailyPresents;
    public Text totalDailyPresentsValue;
    public Text totalCodePresents;
    public Text totalCodePresentsValue;
    public Text totalCommonPresents;
    public Text totalCommonPresentsValue;
    public Text totalUncommonPresents;
    public Text totalUncommonPresentsValue;
    public Text totalRarePresents;
    public Text totalRarePresentsValue;
    public Text totalEpicPresents;
    public Text totalEpicPresentsValue;

    public Text powerUpsTitle;
    public Text magnetism;
    public Text magnetismValue;
    public Text doubleCoins;
    public Text doubleCoinsValue;
    public Text legendaryPudding;
    public Text legendaryPuddingValue;

    public Text reviveTitle;
    public Text consecutiveRevive;
    public Text consecutiveReviveValue;
    public Text totalRevive;
    public Text totalReviveValue;

    public Text othersTitle;
    public Text totalGamesPlayed;
    public Text totalGamesPlayedValue;
    public Text playTime;
    public Text playTimeValue;

    void OnEnable()
    {
        // Labels are rebuilt from the database on every enable, so the current database text shows
        // each time the menu opens.
        statisticTitle.text = MultipleLanguageDatabase.database.statistics;

        currencyTitle.text = MultipleLanguageDatabase.database.coins;
        coins.text = MultipleLanguageDatabase.database.current + ":";
        coinsValue.text = PlayerDataControll.instance.coins.ToString();
        totalCoins.text = MultipleLanguageDatabase.database.total + ":";
        totalCoinsValue.text = PlayerDataControll.instance.totalCoins.ToString();
        coinsPerRun.text = MultipleLanguageDatabase.database.coins + "/" + MultipleLanguageDatabase.database.run + ":";
        // With no runs played the division would be by zero, so the divider falls back to 1. For
        // example, 250 total coins with 0 games shows 250, and 250 coins over 10 games shows 25.
        int divider = PlayerDataControll.instance.totalGamesPlayed == 0 ? 1 : PlayerDataControll.instance.totalGamesPlayed;
        coinsPerRunValue.text = (PlayerDataControll.instance.totalCoins / divider).ToString();

        distanceTitle.text = MultipleLanguageDatabase.database.distance;
        bestDistance.text = MultipleLanguageDatabase.database.record + ":";
        bestDistanceValue.text = PlayerDataControll.instance.bestDistance.ToString() + "m";
        totalDistance.text = MultipleLanguageDatabase.database.total + ":";
        totalDistanceValue.text = PlayerDataControll.instance.totalDistance.ToString() + "m";

        presentsTitle.text = MultipleLanguageDatabase.database.presents;
        totalCommonPresents.text = MultipleLanguageDatabase.database.commonPresent + ":";
        totalUncommonPresents.text = MultipleLanguageDatabase.database.uncommonPresent + ":";
        totalRarePresents.text = MultipleLanguageDatabase.database.rarePresent + ":";
        totalEpicPresents.text = MultipleLanguageDatabase.database.epicPresent + ":";
        totalDailyPresents.text = MultipleLanguageDatabase.database.dailyPresent + ":";
        totalDailyPresentsValue.text = PlayerDataControll.instance.totalDailyPresentsOpened.ToString();
        totalCodePresents.text = MultipleLanguageDatabase.database.codePresent + ":";
        totalCodePresentsValue.text = PlayerDataControll.instance.totalActivationCodeUsed.ToString();

        powerUpsTitle.text = MultipleLanguageDatabase.database.powerUpsTitle;
        // The three power-up rows read indices 0, 1 and 2 of both powerUpsNames and
        // totalPowerUpsPicked, so those two arrays must share the same order.
        magnetism.text = MultipleLanguageDatabase.database.powerUpsNames[0] + ":";
        magnetismValue.text = PlayerDataControll.instance.totalPowerUpsPicked[0].ToString();
        doubleCoins.text = MultipleLanguageDatabase.database.powerUpsNames[1] + ":";
        doubleCoinsValue.text = PlayerDataControll.instance.totalPowerUpsPicked[1].ToString();
        legendaryPudding.text = MultipleLanguageDatabase.database.powerUpsNames[2] + ":";
        legendaryPuddingValue.text = PlayerDataControll.instance.totalPowerUpsPicked[2].ToString();

        reviveTitle.text = MultipleLanguageDatabase.database.revive;
        consecutiveRevive.text = MultipleLanguageDatabase.database.consecutive + ":";
        consecutiveReviveValue.text = PlayerDataControll.instance.consecutiveRevive.ToString();
        totalRevive.text = MultipleLanguageDatabase.database.total + ":";
        totalReviveValue.text = PlayerDataControll.instance.totalRevive.ToString();

        othersTitle.text = MultipleLanguageDatabase.database.others;
        totalGamesPlayed.text = MultipleLanguageDatabase.database.runs + ":";
        totalGamesPlayedValue.text = PlayerDataControll.instance.totalGamesPlayed.ToString();
        // The value for this row is written by UpdateTotalPlayTime, not here.
        playTime.text = MultipleLanguageDatabase.database.gameplayTime + ":";

        // Starts with no delay and repeats every second, so the play time is filled at once rather
        // than after a one-second wait.
        InvokeRepeating("UpdateTotalPlayTime", 0, 1);
    }

    /// <summary>
    /// Called by name through InvokeRepeating and CancelInvoke, so renaming it means changing both
    /// string references.
    /// </summary>
    private void UpdateTotalPlayTime()
    {
        // Asks the player data to bring its accumulated playtime up to date before reading it, so
        // the shown value keeps rising while the menu is open.
        PlayerDataControll.instance.UpdateTotalPlaytime();

        // TimeSpan.Hours only runs from 0 to 23, so playtime of a day or more needs a separate day
        // field.
        if (PlayerDataControll.instance.totalPlaytime.Days > 0)
        {
            // Custom numeric formats treat ':' as a literal, so 1 day 2 h 3 min 4 s becomes
            // "1:02:03:04". The longer text gets the smaller font size of 26.
            playTimeValue.text = PlayerDataControll.instance.totalPlaytime.Days.ToString("#:") + PlayerDataControll.instance.totalPlaytime.Hours.ToString("00:") + PlayerDataControll.instance.totalPlaytime.Minutes.ToString("00:") + PlayerDataControll.instance.totalPlaytime.Seconds.ToString("00");
            playTimeValue.fontSize = 26;
            playTime.fontSize = 26;
        }
        else
        {
            // Under a day the text holds hours, minutes and seconds: 2 h 3 min 4 s gives
            // "02:03:04", at font size 28.
            playTimeValue.text = PlayerDataControll.instance.totalPlaytime.Hours.ToString("00:") + PlayerDataControll.instance.totalPlaytime.Minutes.ToString("00:") + PlayerDataControll.instance.totalPlaytime.Seconds.ToString("00");
            playTimeValue.fontSize = 28;
            playTime.fontSize = 28;
        }

    }

    /// <summary>
    /// Cancelling here pairs with the InvokeRepeating in OnEnable, so reopening the menu does not
    /// add a second timer.
    /// </summary>
    public void DisableMenu()
    {
        CancelInvoke("UpdateTotalPlayTime");
        gameObject.SetActive(false);
    }
}
