using Platform;
using UnityEngine;

/// <summary>
/// Banner, interstitial and reward videos from the ad network. Showing a banner or an interstitial
/// does nothing once no-ads is bought; a video watched to the end gives its reward.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public enum RewardType { REVIVE, DIAMONDS, COINS, SPECIAL_BANANA }

    // What the COINS and DIAMONDS videos of the game over screen give.
    public int rewardCoins = 100;
    public int rewardDiamonds = 1;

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

    bool NoAds()
    {
        return IAPManager.instance != null && IAPManager.instance.IsNoAdsPurchased();
    }

    public void ShowBanner()
    {
        if (!NoAds())
        {
            AdNetwork.ShowBanner();
        }
    }

    public void HideBanner()
    {
        AdNetwork.HideBanner();
    }

    public void ShowInterstitial()
    {
        if (!NoAds())
        {
            AdNetwork.ShowInterstitial();
        }
    }

    public bool IsRewardVideoAvailable()
    {
        return AdNetwork.IsRewardedVideoReady();
    }

    public void ShowRewardVideo(RewardType type)
    {
        AdNetwork.ShowRewardedVideo(watched =>
        {
            if (watched)
            {
                GiveReward(type);
            }
        });
    }

    void GiveReward(RewardType type)
    {
        switch (type)
        {
            case RewardType.REVIVE:
                GameOverMenu.instance.Revive();
                break;
            case RewardType.SPECIAL_BANANA:
                // The same distance as the coin-paid boost (HUD.PowerUpRunCoin).
                HUD.instance.PowerUpRun(1000);
                break;
            case RewardType.COINS:
                PlayerDataControll.instance.coins += rewardCoins;
                PlayerDataControll.instance.totalCoins += rewardCoins;
                PlayerDataControll.instance.SaveData();
                GameOverMenu.instance.DisableRewardAdButton();
                break;
            case RewardType.DIAMONDS:
                PlayerDataControll.instance.diamonds += rewardDiamonds;
                PlayerDataControll.instance.totalDiamonds += rewardDiamonds;
                PlayerDataControll.instance.SaveData();
                GameOverMenu.instance.DisableRewardAdButton();
                break;
        }
    }
}
