/*
 * Checks the outfit store and in-app purchases. Outfit entries in PlayerPrefs are read as 2 for
 * the outfit in use, 1 for owned and 0 for not owned, and each store row shows the matching label.
 * Purchases grant anything only after AppStore.MarkPaid. The no_ads product also has to turn
 * banners off and survive a restart.
 */
using System.Linq;
using Platform;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Label reads the Text two levels under a row, by the given child indexes.
    /// </summary>
    static string Label(GameObject row, int child, int grandchild) => row.transform.GetChild(child).GetChild(grandchild).GetComponent<Text>().text;

    [Fact]
    public void OutfitStoreSelectsOwnedOutfitsAndAsksTheStoreForOthers()
    {
        // Sixteen entries: outfit 0 in use, outfit 3 owned, the rest not owned.
        PlayerPrefs.SetString("outfit", "2,0,0,1," + string.Join(",", Enumerable.Repeat("0", 12)));
        StartGame();
        Press("Store Menu", "SetActive", "true");
        var store = Find<StoreMenu>("Store Menu");
        Assert.Equal("Em uso", Label(store.outfits[0], 1, 1));
        Assert.Equal("Usar", Label(store.outfits[3], 1, 1));
        // An owned outfit that is not in use also has its child 3 shown.
        Assert.True(store.outfits[3].transform.GetChild(3).gameObject.activeSelf);
        Assert.Equal("Comprar", Label(store.outfits[4], 1, 0));

        // Confirming an owned outfit selects it: its entry becomes 2 and selectedOutfit is saved
        // as "3". The assert expects entry 0 to stay at 2.
        Press("Store Menu", "OpenOutifitModal", "3");
        Press("Outfit Modal", "CheckOutfit");
        Assert.Equal(3, (int)PlayerDataControll.instance.selectedOutfit);
        Assert.Equal("2,0,0,2", string.Join(",", PlayerPrefs.GetString("outfit").Split(',').Take(4)));
        Assert.Equal("3", PlayerPrefs.GetString("selectedOutfit"));
        Assert.Equal("Em uso", Label(store.outfits[3], 1, 1));

        // Outfit 4 is not owned, so the modal shows its store price and creator frame. Confirming
        // it without payment leaves its entry at 0.
        Press("Store Menu", "OpenOutifitModal", "4");
        var modal = Find<OutfitModal>("Outfit Modal");
        Assert.Equal("R$ 4,90", modal.outfitCostButton.transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(modal.creatorFrame.activeSelf);
        Press("Outfit Modal", "OpenCreatorWebsite");
        Assert.Equal("https://example.org/magossauro", Engine.OpenedUrls.Last());
        Press("Outfit Modal", "CheckOutfit");
        Assert.Equal(0, (int)PlayerDataControll.instance.outfit[4]);
        // Outfit 2 has no creator, so the creator text must be hidden.
        Press("Store Menu", "OpenOutifitModal", "2");
        Assert.False(modal.creatorText.gameObject.activeInHierarchy);

        Press("Store Menu", "ShowPresent");
        Assert.Equal(NewPresent.PresentsTypes.PRESENT, NewPresent.instance.presentType);
    }

    [Fact]
    public void InAppStoreListsPricesAndAnswersUnpaid()
    {
        StartGame();
        int coins = PlayerDataControll.instance.coins;
        Press("IAP Modal", "SetActive", "true");
        var modal = Find<IAPModal>("IAP Modal");
        // Row 0 is visible until no_ads is owned. Rows 2 and 8 show product labels and prices from
        // the store.
        Assert.True(modal.productList.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("R$ 9,90", Label(modal.productList.transform.GetChild(0).gameObject, 2, 0));
        Assert.Equal("18.000 Moedas", modal.productList.transform.GetChild(2).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("R$ 79,90", Label(modal.productList.transform.GetChild(8).gameObject, 2, 0));

        // Buying without MarkPaid must change nothing: coins stay the same and no_ads stays
        // unpurchased.
        Press("IAP Modal", "BuyProduct", "coins_pack_04");
        Press("IAP Modal", "BuyProduct", "no_ads");
        Assert.Equal(coins, (int)PlayerDataControll.instance.coins);
        Assert.False(IAPManager.instance.IsNoAdsPurchased());
    }

    [Fact]
    public void APaidPurchaseGivesExactlyItsProduct()
    {
        StartGame();
        int coins = PlayerDataControll.instance.coins, diamonds = PlayerDataControll.instance.diamonds;
        // The second, unpaid coins_pack_02 buy adds nothing, so coins rise by 18000 in all and
        // totalCoins counts them. Coin and diamond packs leave the outfit array untouched.
        AppStore.MarkPaid("coins_pack_02");
        AppStore.MarkPaid("diamonds_pack_03");
        IAPManager.instance.BuyProduct("coins_pack_02");
        IAPManager.instance.BuyProduct("diamonds_pack_03");
        IAPManager.instance.BuyProduct("coins_pack_02");
        Assert.Equal(coins + 18000, (int)PlayerDataControll.instance.coins);
        Assert.Equal(18000, (int)PlayerDataControll.instance.totalCoins);
        Assert.Equal(diamonds + 150, (int)PlayerDataControll.instance.diamonds);
        Assert.Equal(new[] { 2, 0 }, PlayerDataControll.instance.outfit.Take(2).Select(o => (int)o));

        AppStore.MarkPaid("outfit_leon");
        IAPManager.instance.BuyProduct("outfit_leon");
        Assert.Equal(1, (int)PlayerDataControll.instance.outfit[2]);

        // no_ads must hide a banner already showing and block later ShowBanner calls. After a
        // restart the purchase still holds, and the no-ads row in the IAP modal is hidden.
        AdManager.instance.ShowBanner();
        Assert.True(AdNetwork.bannerShown);
        AppStore.MarkPaid("no_ads");
        IAPManager.instance.BuyProduct("no_ads");
        Assert.False(AdNetwork.bannerShown);
        AdManager.instance.ShowBanner();
        Assert.False(AdNetwork.bannerShown);
        Restart();
        Assert.True(IAPManager.instance.IsNoAdsPurchased());
        Press("IAP Modal", "SetActive", "true");
        Assert.False(Find<IAPModal>("IAP Modal").productList.transform.GetChild(0).gameObject.activeSelf);
    }
}
