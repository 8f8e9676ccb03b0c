using UnityEngine;

/// <summary>
/// Every text the screens show, loaded from one file per language under Resources/Languages. The
/// chosen language is kept in PlayerPrefs; until the player changes it, it is Portuguese.
/// </summary>
public class MultipleLanguageDatabase : MonoBehaviour
{
    public static MultipleLanguageDatabase database;

    // Language files in the order ChangeLanguage steps through them.
    public string[] languages = { "Languages/pt", "Languages/en" };
    int selectedLanguage;

    public string languageName;
    public string achievements, activationCode, allTime, artist, buy, codeInputPlaceholder, codeNoUsesLeft, codeNoUsesLeftMsg;
    public string codePresent, codeUsed, codeUsedMsg, coins, commonPresent, connectionError, connectionErrorMsg, consecutive;
    public string controls, credits, current, dailyPresent, dailyPresentMsg, dialogExitGameMessage, dialogExitGameTitle, diamonds;
    public string distance, epicPresent, free, friends, gallery, gamePaused, gameplayTime, global, invalidCode, invalidCodeMsg;
    public string language, laser, loading, music, newText, no, noAds, notification, openPresent, options, others, outfit;
    public string photo, playAgain, powerUpsTitle, presents, presentsTitle, programmer, rarePresent, record, restart;
    public string restorePurchase, resume, revive, run, runLogo, runs, score, select, selected, shareMessage, sharePhotoMessage;
    public string shareTitle, signedOut, signedOutMsg, soundEffects, soundFx, statistics, store, thisWeek, today, total;
    public string tunaCake, uncommonPresent, yes;
    public string[] achievementsTitle, achievementsDescription, outfitNames, outfitDescription, powerUpsNames, notificationMsgs, tutorialInstructions;

    void Awake()
    {
        if (database == null || database == this)
        {
            DontDestroyOnLoad(gameObject);
            database = this;
            selectedLanguage = PlayerPrefs.GetInt("language", 0);
            LoadLanguage();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Steps through the languages by direction, wrapping at both ends, and keeps the choice.
    /// </summary>
    public void ChangeLanguage(int direction)
    {
        selectedLanguage = ((selectedLanguage + direction) % languages.Length + languages.Length) % languages.Length;
        PlayerPrefs.SetInt("language", selectedLanguage);
        PlayerPrefs.Save();
        LoadLanguage();
    }

    public string GetSelectedLanguage()
    {
        return languageName;
    }

    void LoadLanguage()
    {
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(languages[selectedLanguage]).text, this);
    }
}
