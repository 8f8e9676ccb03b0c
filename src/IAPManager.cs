/*
 * Keeps one store object across scene loads and turns what AppStore reports into saved player
 * data. BuyProduct and RestorePurchase both hand the store's answer to OnPurchase, which acts on
 * the product id. A no_ads purchase hides the banner. A coins or diamonds pack adds the pack's
 * amount to both the spendable and the lifetime total, and any other id is looked up as an outfit.
 * Every paid result is then saved, and a store or outfit screen that is showing is redrawn.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Platform;
using UnityEngine;

/// <summary>
/// The store's products, and what a paid purchase gives. No-ads is bought when the store owns it.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    // The amounts IAPModal's rows show for coins_pack_01..04 and diamonds_pack_01..04.
    public int[] coinsPacks = { 5000, 18000, 70000, 250000 };
    public int[] diamondsPacks = { 10, 35, 150, 500 };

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

    public bool IsNoAdsPurchased()
    {
        return AppStore.IsOwned("no_ads");
    }

    public StoreProduct GetProduct(string productId)
    {
        return AppStore.GetProduct(productId);
    }

    public void BuyProduct(string productId)
    {
        AppStore.Purchase(productId, OnPurchase);
    }

    public void RestorePurchase()
    {
        // Restored items count as paid, so each id the store reports takes the same grant path as
        // a new purchase.
        AppStore.Restore(productId => OnPurchase(productId, true));
    }

    void OnPurchase(string productId, bool paid)
    {
        if (!paid)
        {
            return;
        }

        if (productId == "no_ads")
        {
            AdManager.instance.HideBanner();
        }
        else if (productId.StartsWith("coins_pack_"))
        {
            // The pack number after the prefix counts from one: coins_pack_03 gives "3", index 2,
            // and adds 70000 coins.
            int amount = coinsPacks[int.Parse(productId.Substring("coins_pack_".Length)) - 1];
            PlayerDataControll.instance.coins += amount;
            PlayerDataControll.instance.totalCoins += amount;
        }
        else if (productId.StartsWith("diamonds_pack_"))
        {
            int amount = diamondsPacks[int.Parse(productId.Substring("diamonds_pack_".Length)) - 1];
            PlayerDataControll.instance.diamonds += amount;
            PlayerDataControll.instance.totalDiamonds += amount;
        }
        else
        {
            // Outfit ids are indexed one lower than PlayerDataControll.outfit.
            int outfitId = Array.IndexOf(StoreMenu.outfitsPurchaseIds, (ObscuredString)productId) + 1;
            // IndexOf gives -1 for an id that is not an outfit, so outfitId is 0 and nothing
            // changes. An outfit that is already owned keeps its new or seen state.
            if (outfitId > 0 && PlayerDataControll.instance.outfit[outfitId] == 0)
            {
                PlayerDataControll.instance.outfit[outfitId] = 1;
            }
        }

        PlayerDataControll.instance.SaveData();
        if (StoreMenu.instance != null && StoreMenu.instance.isActiveAndEnabled)
        {
            StoreMenu.instance.UpdateUI();
        }
        if (OutfitModal.instance != null && OutfitModal.instance.isActiveAndEnabled)
        {
            OutfitModal.instance.UpdateUI();
        }
    }
}
