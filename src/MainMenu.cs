/*
 * Runs the main menu. Start stores this object in the static instance, shows in-home ads if
 * present, grants a one-time beta diamond bonus, then asks the daily present controller for its
 * reward. Each time the menu is enabled it resets the time scale and refreshes the store and
 * gallery badges. The remaining public methods open game-service screens, play the start sound and
 * remove ads, or load a scene.
 */
using UnityEngine;

using UnityEngine.UI;


using CodeStage.AntiCheat.ObscuredTypes;

using Firebase.Analytics;

using CYVEVIOEntertainment.API;

public class MainMenu : MonoBehaviour
{

	public static MainMenu instance;

    public Text storeTitle;
    public GameObject storeBadge;
    public Text storeBadgeText;
    public GameObject galleryBadge;
    public Text galleryBadgeText;

    public GameObject alertWindowPrefab;

	private bool optionsHiden = true;



	// Use this for initialization
	void Start () 
	{
		instance = this;

        if(InHomeGameAds.instance != null)
        {
            InHomeGameAds.instance.ShowGameAds();
        }

		// The bonus is given only while freeBetaDiamonds is false. The flag is set and saved in
		// the same block, so the bonus is granted once per saved profile. For example, a
		// presentCost of 10 adds 50 to both diamonds and totalDiamonds.
		if(PlayerDataControll.instance.isBeta && !PlayerDataControll.instance.freeBetaDiamonds)
		{
			PlayerDataControll.instance.diamonds += NewPresent.presentCost*5;
			PlayerDataControll.instance.totalDiamonds += NewPresent.presentCost*5;
			PlayerDataControll.instance.freeBetaDiamonds = true;

            GameObject msgBox = Instantiate(alertWindowPrefab, transform.position, transform.rotation);
            msgBox.GetComponentInChildren<AlertWindow>().alertTitle.text = "Diamantes Grátis";
            msgBox.GetComponentInChildren<AlertWindow>().alertMsg.text = string.Format("Obrigado por participar do Beta Fechado. Você acabou de ganhar {0} diamantes grátis! Divirta-se. =]", NewPresent.presentCost * 5);

			// save changes
			PlayerDataControll.instance.SaveData();

			// charts earn event
			FirebaseAnalytics.LogEvent(
				FirebaseAnalytics.EventEarnVirtualCurrency,
				new Parameter[]
				{
					new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Diamonds"),
					new Parameter(FirebaseAnalytics.ParameterValue, (long)(NewPresent.presentCost*5))
				}
			);
		}

        if (DailyPresentController.instance != null)
            DailyPresentController.instance.GetPresentReward();
    }

	void OnEnable()
	{
        // A timeScale left at 0 elsewhere would freeze time-based updates in the menu, so it is
        // reset each time the menu is enabled.
        Time.timeScale = 1;
        UpdateUI();
    }

    public void UpdateUI()
    {
        storeTitle.text = MultipleLanguageDatabase.database.outfit;

        // Both badges are hidden first and shown again only when some entry equals 1. The loop
        // stops at the first match, so an empty array leaves the badge hidden.
        galleryBadge.SetActive(false);

        for(int i = 0; i < PlayerDataControll.instance.photos.Length; i++)
        {
            if(PlayerDataControll.instance.photos[i] == 1)
            {
                galleryBadge.SetActive(true);
                galleryBadgeText.text = MultipleLanguageDatabase.database.newText;
                break;
            }
        }

        storeBadge.SetActive(false);

        for (int i = 0; i < PlayerDataControll.instance.outfit.Length; i++)
        {
            if (PlayerDataControll.instance.outfit[i] == 1)
            {
                storeBadge.SetActive(true);
                storeBadgeText.text = MultipleLanguageDatabase.database.newText;
                break;
            }
        }
    }



	public void OpenLeaderboardUI()
    {
        GameServicesManager.instance.ShowLeaderBoardUI("leaderboard");
    }


    // aciona Menu de conquistas do Google Play Games
    public void OpenAcievementsUI()
    {
        GameServicesManager.instance.ShowAchievementUI();
    }

	public void PlayStartGameSoundFX()
	{
		SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.START_GAME);

        // Ads are removed when the game starts, but only if an ads instance exists.
        if (InHomeGameAds.instance != null)
        {
            InHomeGameAds.instance.Destroy();
        }
    }

    public void LoadNextScene(string sceneName)
    {
        LoadScene.instance.Load(sceneName);
    }
}
