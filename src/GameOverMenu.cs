/*
 * Runs the game-over overlay and its timed revive offer. ShowGameOver fills in the run results,
 * prices the coin revive and starts a countdown that FixedUpdate advances until it calls
 * HideRevive. A revive, paid with coins or begun through a reward video, pauses the countdown.
 * Revive then marks the animator as revived and forces the countdown to end, so HideRevive leaves
 * the HUD in place. Other scripts reach the overlay through the static instance set in Start;
 * reviveCount is read by GameOver and also raises the coin price on later showings.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until this component has started.
    /// </summary>
    public static GameOverMenu instance;

    public Text scoreTitle;

    public Text scoreValue;

    public Text runCoinValue;

    public Text runDiamondValue;

    /// <summary>
    /// True while the revive countdown is running. ShowGameOver sets it and HideRevive clears it.
    /// </summary>
    private bool showGameOver;

    public GameObject recordBadge;

    public Text record;

    public GameObject storeBadge;

    public Text achievementsText;

    public GameObject achievementsBadge;

    public Text achievementsToCollect;

    public Text storeTitle;

    public Text playAgain;

    public Image rewardAd;

    /// <summary>
    /// Index 0 is the coin reward sprite and index 1 the diamond reward sprite.
    /// </summary>
    public Sprite[] rewardAdSprite;

    public Text rewardAdText;

    public Text reviveTitleText;

    public Image progressBar;

    public Text progressBarSeconds;

    public Text reviveVideoText;

    /// <summary>
    /// Seconds elapsed in the current countdown; the countdown ends once this reaches time.
    /// </summary>
    private float timeAux;

    public Image reviveCoinButton;

    /// <summary>
    /// In this array and the video button's sprite array, index 0 is the usable look and index 1
    /// the disabled look.
    /// </summary>
    public Sprite[] reviveCoinButtonSprites;

    public Image reviveVideoButton;

    public Sprite[] reviveVideoButtonSprites;

    public Text reviveCoinText;

    /// <summary>
    /// Length of the revive countdown in seconds.
    /// </summary>
    private float time = 5f;

    private ObscuredBool rewardAdIsDiamond = false;

    /// <summary>
    /// Multiplied in place on each showing after a revive, so the price compounds: 500, then 1500,
    /// then 4500.
    /// </summary>
    private ObscuredInt coinReviveCost = 500;

    private ObscuredInt coinReviveCostMultiplier = 3;

    /// <summary>
    /// Incremented by Revive. GameOver adds it to the lifetime revive totals.
    /// </summary>
    public ObscuredInt reviveCount = 0;

    /// <summary>
    /// Must be true, alongside an available reward video, for the video revive button to work.
    /// </summary>
    [HideInInspector]
    public ObscuredBool rewardReviveEnabled = true;

    /// <summary>
    /// Freezes the countdown while a coin or video revive is in progress. Revive clears it.
    /// </summary>
    private bool pauseReviveTimer;

    [HideInInspector]
    public bool backButtonEnabled = true;

    public Text[] playerCoinValue;

    private Animator animator;

    public GameObject presentPrefab;

    /// <summary>
    /// Registers the singleton and writes the localized labels.
    /// </summary>
    private void Start()
    {
        instance = this;
        this.animator = gameObject.GetComponent<Animator>();
        this.scoreTitle.text = MultipleLanguageDatabase.database.score;
        this.achievementsText.text = MultipleLanguageDatabase.database.achievements;
        this.storeTitle.text = MultipleLanguageDatabase.database.outfit;
        this.playAgain.text = MultipleLanguageDatabase.database.playAgain;
        this.reviveTitleText.text = MultipleLanguageDatabase.database.revive + "?";
        this.reviveVideoText.text = MultipleLanguageDatabase.database.free;
        this.record.text = MultipleLanguageDatabase.database.record;
        AdManager.instance.HideBanner();
    }

    /// <summary>
    /// Advances the countdown while it is running and not paused. For example, with time 5 and
    /// timeAux 0.3, the bar fill is 0.94 and the label is (int)4.7 + 1 = 5; at timeAux 4.2 it shows
    /// 1. The label therefore counts 5 down to 1, never 0.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.showGameOver && !this.pauseReviveTimer)
        {
            if (this.timeAux < this.time)
            {
                this.timeAux += Time.unscaledDeltaTime;
                this.progressBar.fillAmount = 1f - this.timeAux / this.time;
                this.progressBarSeconds.text = ((int)(this.time - this.timeAux) + 1).ToString();
            }
            else
            {
                // HideRevive clears showGameOver, so this branch runs once per countdown.
                this.HideRevive();
            }
        }
    }

    public void ShowGameOver()
    {
        AdManager.instance.ShowBanner();
        // Custom numeric formats pad with zeros: a distance of 42 shows "0042 M" and 7 coins show
        // "x 007".
        this.scoreValue.text = GameController.instance.distance.ToString("0000 M");
        this.runCoinValue.text = GameController.instance.coins.ToString("x 000");
        this.runDiamondValue.text = GameController.instance.diamonds.ToString("x 000");
        for (int i = 0; i < this.playerCoinValue.Length; i++)
        {
            this.playerCoinValue[i].text = PlayerDataControll.instance.coins.ToString("000");
        }
        this.CheckBadges();
        // Counts the achievements whose state equals 1, which the badge shows as the number
        // waiting to be collected.
        int achievementsReady = 0;
        for (int j = 0; j < PlayerDataControll.instance.achievements.Length; j++)
        {
            if (PlayerDataControll.instance.achievements[j] == 1)
            {
                achievementsReady++;
            }
        }
        if (achievementsReady > 0)
        {
            this.achievementsToCollect.text = achievementsReady.ToString();
            this.achievementsBadge.SetActive(true);
        }
        else
        {
            this.achievementsBadge.gameObject.SetActive(false);
        }
        // The first game over keeps the base price; each later showing triples whatever the price
        // already is.
        if (this.reviveCount != 0)
        {
            this.coinReviveCost = this.coinReviveCost * this.coinReviveCostMultiplier;
        }
        this.reviveCoinText.text = this.coinReviveCost.ToString();
        // A player who cannot afford the price sees the disabled sprite, and the button itself is
        // turned off.
        if (PlayerDataControll.instance.coins >= this.coinReviveCost)
        {
            this.reviveCoinButton.sprite = this.reviveCoinButtonSprites[0];
            this.reviveCoinButton.GetComponent<Button>().enabled = true;
        }
        else
        {
            this.reviveCoinButton.sprite = this.reviveCoinButtonSprites[1];
            this.reviveCoinButton.GetComponent<Button>().enabled = false;
        }
        if (this.rewardReviveEnabled && AdManager.instance.IsRewardVideoAvailable())
        {
            this.reviveVideoButton.sprite = this.reviveVideoButtonSprites[0];
            this.reviveVideoButton.GetComponent<Button>().enabled = true;
        }
        else
        {
            this.reviveVideoButton.sprite = this.reviveVideoButtonSprites[1];
            this.reviveVideoButton.GetComponent<Button>().enabled = false;
        }
        // Resets the animator flags and the countdown before it starts running, so the revive
        // offer begins a full countdown each time.
        HUD.instance.powerUpTimer.GetComponent<Animator>().SetTrigger("Hide");
        this.animator.SetTrigger("Show");
        this.animator.SetBool("Revived", false);
        this.timeAux = 0f;
        this.showGameOver = true;
        // Range(0, 101) with ints yields 0 to 100. Values 0 to 74 (75 of 101) pick the coin
        // reward, and 75 to 100 pick diamonds.
        int numeroAleatorio = Random.Range(0, 101);
        if (numeroAleatorio < 75)
        {
            this.rewardAdIsDiamond = false;
            this.rewardAd.sprite = this.rewardAdSprite[0];
        }
        else
        {
            this.rewardAdIsDiamond = true;
            this.rewardAd.sprite = this.rewardAdSprite[1];
        }
    }

    /// <summary>
    /// A value of 0 buys the revive with coins; any other value asks for the reward video.
    /// </summary>
    public void ReviveButton(int i)
    {
        if (i == 0)
        {
            // The price is checked again here because the button's enabled state was only set when
            // the overlay opened.
            if (PlayerDataControll.instance.coins >= coinReviveCost)
            {
                // Pausing first keeps the countdown from expiring while the revive is processed.
                // The coins are deducted and saved before Revive runs.
                this.pauseReviveTimer = true;
                PlayerDataControll.instance.coins -= this.coinReviveCost;
                PlayerDataControll.instance.SaveData();
                this.Revive();
                Firebase.Analytics.FirebaseAnalytics.LogEvent(
                    Firebase.Analytics.FirebaseAnalytics.EventSpendVirtualCurrency,
                     new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemName, "Revive"),
                     new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterVirtualCurrencyName, "Coins"),
                     new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, (long)coinReviveCost)
                );
            }
        }
        else if (this.rewardReviveEnabled && AdManager.instance.IsRewardVideoAvailable())
        {
            // The countdown stays paused until something calls Revive, which clears the pause.
            this.pauseReviveTimer = true;
            AdManager.instance.ShowRewardVideo(AdManager.RewardType.REVIVE);
        }
    }

    /// <summary>
    /// Resumes play after a paid or rewarded revive.
    /// </summary>
    public void Revive()
    {
        AdManager.instance.HideBanner();
        this.animator.SetBool("Revived", true);
        // Forcing elapsed time to the limit makes the next FixedUpdate call HideRevive. Because
        // Revived is now true, that call leaves the HUD visible.
        this.timeAux = this.time;
        // Raising the count makes the next ShowGameOver triple the coin price.
        this.reviveCount++;
        this.pauseReviveTimer = false;
        this.SetPauseButton(1);
        DesnecessauroController.instance.Revive();
    }

    /// <summary>
    /// Grants whichever reward ShowGameOver picked by its random roll.
    /// </summary>
    public void RewardAdButton()
    {
        if (this.rewardAdIsDiamond)
        {
            AdManager.instance.ShowRewardVideo(AdManager.RewardType.DIAMONDS);
            return;
        }
        AdManager.instance.ShowRewardVideo(AdManager.RewardType.COINS);
    }

    public void DisableRewardAdButton()
    {
        this.rewardAd.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the revive offer and stops the countdown.
    /// </summary>
    public void HideRevive()
    {
        this.timeAux = this.time;
        this.animator.SetTrigger("Hide");
        this.showGameOver = false;
        // Only a run that was not revived hides the HUD, its power-up timer and the laser.
        if (!this.animator.GetBool("Revived"))
        {
            HUD.instance.GetComponent<Animator>().SetTrigger("Hide");
            HUD.instance.powerUpTimer.GetComponent<Animator>().SetTrigger("Hide");
            HUD.instance.laser.GetComponent<Animator>().SetTrigger("Hide");
        }
    }

    /// <summary>
    /// A state of 0 disables the pause button; any other value enables it.
    /// </summary>
    public void SetPauseButton(int state)
    {
        if (state == 0)
        {
            HUD.instance.pauseButton.interactable = false;
        }
        else
        {
            HUD.instance.pauseButton.interactable = true;
        }
    }

    public void LoadNextScene(string sceneName)
    {
        LoadScene.instance.Load(sceneName);
    }

    public void PlaySoundFX(int id)
    {
        SoundManager.instance.PlaySoundFX(id);
    }

    /// <summary>
    /// Also called from GameOver before it merges the run into the totals.
    /// </summary>
    public void CheckBadges()
    {
        // When the run beats the stored best, bestDistance is raised here in memory, truncated to
        // int; this method does not save it.
        if (GameController.instance.distance > PlayerDataControll.instance.bestDistance)
        {
            this.recordBadge.SetActive(true);
            PlayerDataControll.instance.bestDistance = (int)GameController.instance.distance;
        }
        else
        {
            this.recordBadge.SetActive(false);
        }
        // The store badge starts hidden and is shown only when some outfit entry equals 1. The
        // loop stops at the first such entry.
        this.storeBadge.SetActive(false);
        for (int i = 0; i < PlayerDataControll.instance.outfit.Length; i++)
        {
            if (PlayerDataControll.instance.outfit[i] == 1)
            {
                this.storeBadge.SetActive(true);
                this.storeBadge.transform.GetChild(0).GetComponent<Text>().text = MultipleLanguageDatabase.database.newText;
                return;
            }
        }
    }

    /// <summary>
    /// Any nonzero value enables the back button.
    /// </summary>
    public void SetBackButton(int enabled)
    {
        this.backButtonEnabled = enabled != 0;
    }
}
