/*
 * Exercises the diamond-bought present, the activation-code present, the daily present timer and
 * achievement unlocks. The static helpers open a store present with a chosen diamond balance,
 * strike and open it, and read slot colors and labels. They also rig the drop tables: OnlyTier
 * leaves one tier as the only rate, and OnlyReward does the same for one reward inside a tier, so
 * each open becomes predictable. Activation codes are seeded straight into the Firebase Realtime
 * Database under ActivationCode/<code>. EnterCode returns the alert title that the check produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PresentTests : GameTest
{
    /// <summary>
    /// The balance is set before the store opens so the present's HUD and cost check see it. The
    /// returned object is the live singleton.
    /// </summary>
    static NewPresent OpenStorePresent(int diamonds)
    {
        PlayerDataControll.instance.diamonds = diamonds;
        Press("Store Menu", "SetActive", "true");
        Press("Store Menu", "ShowPresent");
        return NewPresent.instance;
    }

    /// <summary>
    /// Three hits are what a present needs before OpenPresent does anything, as the first test
    /// shows with two.
    /// </summary>
    static void HitAndOpen(NewPresent present)
    {
        for (int i = 0; i < 3; i++) Press(present.name, "HitPresent");
        Press(present.name, "OpenPresent");
    }

    static Color32 SlotColor(NewPresent present, int slot) => present.rewards.transform.GetChild(slot).GetChild(0).GetComponent<Image>().color;

    static string SlotLabel(NewPresent present, int slot) => present.rewards.transform.GetChild(slot).GetChild(2).GetComponent<Text>().text;

    /// <summary>
    /// Tiers are listed from common to epic. OnlyTier zeroes all four rates before raising one, so
    /// no other tier can be rolled.
    /// </summary>
    static NewPresent.Drop[] Tiers(NewPresent present) => new[] { present.commonDrops, present.uncommonDrops, present.rareDrops, present.epicDrops };

    static void OnlyTier(NewPresent present, NewPresent.Drop tier)
    {
        foreach (var drop in Tiers(present)) drop.dropRate = 0;
        // A rate of 1000 with the other three at 0 leaves this tier as the only possible pick.
        tier.dropRate = 1000;
    }

    static void OnlyReward(NewPresent.Drop tier, string reward)
    {
        // outfitDrop is a plain rate while the other three rewards hold a rate field. Any reward
        // name other than these four zeroes all of them.
        tier.coinDrop.rate = reward == "coins" ? 1000 : 0;
        tier.photoDrop.rate = reward == "photo" ? 1000 : 0;
        tier.outfitDrop = reward == "outfit" ? 1000 : 0;
        tier.diamondDrop.rate = reward == "diamonds" ? 1000 : 0;
    }

    [Fact]
    public void APresentCostsDiamondsAndOpensAfterItsHits()
    {
        StartGame();
        NewPresent present = OpenStorePresent(10);
        Press(present.name, "UpdateUI");
        // The HUD shows the diamond balance padded to three digits and the remaining hits padded
        // to two.
        Assert.Equal("x 010", present.hud.transform.GetChild(1).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("x 03", present.hud.transform.GetChild(2).GetChild(0).GetComponent<Text>().text);

        // Two hits are one short, so opening does nothing and no diamonds are spent.
        for (int i = 0; i < 2; i++) Press(present.name, "HitPresent");
        Press(present.name, "OpenPresent");
        Assert.Equal(10, (int)PlayerDataControll.instance.diamonds);

        // Diamond rewards are zeroed so the balance after opening shows only the cost: 10 − 3 = 7.
        foreach (var drop in Tiers(present)) drop.diamondDrop.value = 0;
        Press(present.name, "HitPresent");
        Press(present.name, "OpenPresent");
        Assert.Equal(7, (int)PlayerDataControll.instance.diamonds);
        Assert.Equal(1, (int)PlayerDataControll.instance.totalPresentsOpened);
        Assert.Equal(PlayerDataControll.instance.totalPresentsOpened.ToString(), PlayerPrefs.GetString("totalPresentsOpened"));
        // All three slots must get a label. The spend event carries the cost of 3 as a long in its
        // third parameter.
        Assert.All(Enumerable.Range(0, 3), slot => Assert.NotEqual("", SlotLabel(present, slot)));
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.LoggedEvents, e => e.name == "spend_virtual_currency" && e.parameters[2].Value.Equals(3L));

        // Removing the clone takes one frame.
        Press(present.name, "DestroyPresent");
        Commands.Frames(1);
        Assert.Null(Engine.FindAny("Present(Clone)"));
    }

    [Fact]
    public void WithoutAPhotoOrRareDropTheSmallestCoinSlotBecomesAPhoto()
    {
        StartGame();
        NewPresent present = OpenStorePresent(3);
        // Only common coins can drop, so the open must force one photo. Slot 0 becomes a "Foto #"
        // slot shown in the uncommon color, and the other two slots give 100 coins each, 200 in
        // all.
        OnlyTier(present, present.commonDrops);
        OnlyReward(present.commonDrops, "coins");
        HitAndOpen(present);
        Assert.Equal(200, (int)PlayerDataControll.instance.coins);
        Assert.Equal(200, (int)PlayerDataControll.instance.totalCoins);
        Assert.StartsWith("Foto #", SlotLabel(present, 0));
        Assert.Equal("100 Moedas", SlotLabel(present, 1));
        Assert.Equal(1, PlayerDataControll.instance.photos.Count(p => p == 1));
        Assert.Equal((Color32)present.uncommonDrops.color, SlotColor(present, 0));

        // Uncommon diamonds need no forced photo. Coins stay at 200, slot 0 shows 3 diamonds, and
        // the slots add 9 in all, so 3 − 3 + 9 = 9.
        PlayerDataControll.instance.diamonds = 3;
        OnlyTier(present, present.uncommonDrops);
        OnlyReward(present.uncommonDrops, "diamonds");
        HitAndOpen(present);
        Assert.Equal(200, (int)PlayerDataControll.instance.coins);
        Assert.Equal("3 Diamantes", SlotLabel(present, 0));
        Assert.Equal(9, (int)PlayerDataControll.instance.diamonds);
    }

    [Fact]
    public void TierBandsPickTheirTierAndRewards()
    {
        StartGame();
        NewPresent present = OpenStorePresent(12);
        // An epic photo drop should mark every obtained photo as golden and color slot 2 with the
        // epic color.
        OnlyTier(present, present.epicDrops);
        OnlyReward(present.epicDrops, "photo");
        HitAndOpen(present);
        Assert.True(PlayerDataControll.instance.photos.Count(p => p > 0) > 0);
        Assert.All(Enumerable.Range(0, 30).Where(i => PlayerDataControll.instance.photos[i] > 0), i => Assert.True(PlayerDataControll.instance.goldenPhotos[i]));
        Assert.Equal((Color32)present.epicDrops.color, SlotColor(present, 2));

        OnlyTier(present, present.rareDrops);
        OnlyReward(present.rareDrops, "diamonds");
        HitAndOpen(present);
        // Two presents cost 3 each and the rare diamond slots add 30: 12 − 6 + 30 = 36.
        Assert.Equal(12 - 6 + 30, (int)PlayerDataControll.instance.diamonds);
        Assert.Equal((Color32)present.rareDrops.color, SlotColor(present, 1));

        OnlyTier(present, present.uncommonDrops);
        OnlyReward(present.uncommonDrops, "coins");
        HitAndOpen(present);
        // Uncommon coin slots add 600 across the three slots.
        Assert.Equal(600, (int)PlayerDataControll.instance.coins);
        Assert.Equal((Color32)present.uncommonDrops.color, SlotColor(present, 2));

        OnlyTier(present, present.epicDrops);
        OnlyReward(present.epicDrops, "outfit");
        HitAndOpen(present);
        // Epic outfits unlock between one and three outfits past index 0, while outfit 0 keeps the
        // value 2 of the outfit in use.
        Assert.InRange(PlayerDataControll.instance.outfit.Skip(1).Count(o => o == 1), 1, 3);
        Assert.Equal(2, (int)PlayerDataControll.instance.outfit[0]);
    }

    /// <summary>
    /// Seed writes all three fields of one code in a single multi-path update and blocks until it
    /// completes, so the data exists before the game reads it.
    /// </summary>
    static void Seed(string code, string item, long value, long usesLeft) =>
        FirebaseDatabase.DefaultInstance.RootReference.UpdateChildrenAsync(new Dictionary<string, object>
        {
            { "ActivationCode/" + code + "/item", item }, { "ActivationCode/" + code + "/value", value }, { "ActivationCode/" + code + "/usesLeft", usesLeft }
        }).Wait();

    /// <summary>
    /// Two frames give the check time for its database round trip. Null comes back when no alert
    /// window exists.
    /// </summary>
    static string EnterCode(string code)
    {
        Commands.Type("Options Menu", code);
        Press("Options Menu", "CheckActivationCode");
        Commands.Frames(2);
        return AlertWindow.instance != null ? AlertWindow.instance.alertTitle.text : null;
    }

    [Fact]
    public void AGoodCodeIsUsedOnceAndOpensACodePresent()
    {
        // The database is set online so the seed write and the later reads go through.
        FirebaseDatabase.DefaultInstance.GoOnline();
        Seed("goodcode1", "coins", 500, 2);
        StartGame();
        int coins = PlayerDataControll.instance.coins;
        Press("Options Menu", "SetActive", "true");
        // The code is typed in mixed case while it is stored as goodcode1, so the lookup must
        // ignore case. Calling the check directly lets the loading popup be seen before any frame
        // passes.
        Commands.Type("Options Menu", "GoodCode1");
        Engine.Run(() => Find<ActivationCode>("Options Menu").CheckActivationCode());
        Assert.True(LoadingPopup.instance.loading.activeSelf);
        Commands.Frames(2);
        Assert.False(LoadingPopup.instance.loading.activeSelf);

        NewPresent present = NewPresent.instance;
        Assert.Equal(NewPresent.PresentsTypes.CODE_PRESENT, present.presentType);
        // A successful use lowers usesLeft from 2 to 1 and records the player under
        // ActivationCodeUsed/goodcode1.
        FirebaseDatabase.DefaultInstance.GoOnline();
        Assert.Equal("1", FirebaseDatabase.DefaultInstance.GetReference("ActivationCode/goodcode1/usesLeft").GetValueAsync().Result.Value.ToString());
        Assert.True(FirebaseDatabase.DefaultInstance.GetReference("ActivationCodeUsed/goodcode1/Android_local-player").GetValueAsync().Result.Exists);

        HitAndOpen(present);
        // The code present gives the stored value: 500 coins, shown in slot 1, and one more code
        // use counted.
        Assert.Equal(coins + 500, (int)PlayerDataControll.instance.coins);
        Assert.Equal("500 Moedas", SlotLabel(present, 1));
        Assert.Equal(1, (int)PlayerDataControll.instance.totalActivationCodeUsed);
    }

    [Fact]
    public void EachActivationCodeErrorHasItsAlert()
    {
        FirebaseDatabase.DefaultInstance.GoOnline();
        Seed("usedcode1", "diamonds", 5, 3);
        Seed("emptycode", "coins", 100, 0);
        StartGame();
        Press("Options Menu", "SetActive", "true");
        // Each alert title maps to one failure. A disallowed character or an unknown code is
        // invalid, usesLeft 0 is sold out, and a second use by the same player is rejected.
        Assert.Equal("Código inválido", EnterCode("ab#"));
        Assert.Equal("Código inválido", EnterCode("nosuchcode"));
        Assert.Equal("Código esgotado", EnterCode("emptycode"));
        // The first use succeeds and is recorded, which sets up the repeat.
        EnterCode("usedcode1");
        Assert.Equal("Código já usado", EnterCode("usedcode1"));

        // Going offline after the request starts but before the frames run makes the pending read
        // end with the connection alert.
        Commands.Type("Options Menu", "usedcode1");
        Engine.Run(() => Find<ActivationCode>("Options Menu").CheckActivationCode());
        FirebaseDatabase.DefaultInstance.GoOffline();
        Commands.Frames(2);
        Assert.Equal("Erro de conexão", AlertWindow.instance.alertTitle.text);

        // Without a signed-in player the check ends with the disconnected alert and a sign-in
        // message.
        Singleton<UM_GameServiceManager>.Instance.Player = null;
        Assert.Equal("Desconectado", EnterCode("usedcode1"));
        Assert.Equal("Entre no Google Play Service para usar códigos de ativação.", AlertWindow.instance.alertMsg.text);
    }

    [Fact]
    public void TheDailyPresentGivesDiamondsOnceItsCooldownHasPassed()
    {
        StartGame();
        // A fresh start grants the daily present right away: 3 diamonds, an alert, a cooldown of
        // about six hours and six scheduled notifications.
        Assert.Equal(3, (int)PlayerDataControll.instance.diamonds);
        Assert.True(DailyPresentController.instance.alertWindow.activeSelf);
        Assert.Equal("Você ganhou 3 diamantes no presente diário!", DailyPresentController.instance.alertMsg.text);
        Assert.InRange((PlayerDataControll.instance.dailyPresentCooldown - DateTime.Now).TotalHours, 5.9, 6);
        Assert.Equal(6, Singleton<UM_NotificationController>.Instance.scheduled.Count);

        // A second claim during the cooldown must not add diamonds.
        DailyPresentController.instance.GetPresentReward();
        Assert.Equal(3, (int)PlayerDataControll.instance.diamonds);
        // 200.5 minutes ahead reads back as 3 hours and 20 minutes, so the leftover seconds are
        // dropped, not rounded up.
        PlayerDataControll.instance.dailyPresentCooldown = DateTime.Now.AddMinutes(200.5);
        var timer = DailyPresentController.instance.UpdatePresentTimer();
        Assert.Equal((3, 20), (timer.hours, timer.minutes));
        // The granted balance must survive a restart as the string "3" in PlayerPrefs, and the
        // restart inside the cooldown must not grant another present.
        Restart();
        Assert.Equal("3", PlayerPrefs.GetString("diamonds"));
    }

    /// <summary>
    /// The seeded count is the number opened before this start. The cooldown it sets is 5, 30, 60,
    /// 120 and 240 minutes for counts 1 to 5 and 360 for a count of 9, and the start itself raises
    /// the count by one.
    /// </summary>
    [Theory]
    [InlineData(1, 5)]
    [InlineData(2, 30)]
    [InlineData(3, 60)]
    [InlineData(4, 120)]
    [InlineData(5, 240)]
    [InlineData(9, 360)]
    public void TheDailyCooldownGrowsWithPresentsOpened(int opened, int minutes)
    {
        PlayerPrefs.SetString("totalDailyPresentsOpened", opened.ToString());
        // Notifications are switched off, so none may be scheduled even though a present is
        // granted.
        PlayerPrefs.SetString("notification", "False");
        StartGame();
        // The range allows up to a minute of elapsed time between the grant and the check.
        Assert.InRange((PlayerDataControll.instance.dailyPresentCooldown - DateTime.Now).TotalMinutes, minutes - 1, minutes);
        Assert.Equal(opened + 1, (int)PlayerDataControll.instance.totalDailyPresentsOpened);
        Assert.Empty(Singleton<UM_NotificationController>.Instance.scheduled);
    }

    [Fact]
    public void AchievementsUnlockFromTotalsAndAreReported()
    {
        // A best distance of 2500 meets the first two distance achievements and is 2500/3000 of
        // the third. 24 revives are 0.96 of the 25 that index 31 needs.
        PlayerPrefs.SetString("bestDistance", "2500");
        PlayerPrefs.SetString("totalRevive", "24");
        StartGame();
        var achievements = AchievementsManager.instance;
        Assert.Equal(new[] { 1, 1, 0 }, PlayerDataControll.instance.achievements.Take(3).Select(a => (int)a));
        Assert.Equal(2500f / 3000f, achievements.achievementProgress[2], 3);
        Assert.Equal(0.96f, achievements.achievementProgress[31], 3);

        // Each call shows the next pending unlock in order, so the second call shows Corredor II
        // and leaves the animator's pending count at 0.
        Press("AchievementsManager", "ShowAchievementNotification");
        Transform notification = achievements.achievementObject.transform;
        Assert.Equal("achievement_01", notification.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("Corredor I", notification.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("x 1000", notification.GetChild(4).GetChild(1).GetComponent<Text>().text);
        Press("AchievementsManager", "ShowAchievementNotification");
        Assert.Equal("Corredor II", notification.GetChild(2).GetComponent<Text>().text);
        Assert.True(notification.GetChild(5).gameObject.activeSelf);
        Assert.Equal(0, achievements.GetComponent<Animator>().GetInteger("UnlockedAchievementsCount"));

        // Reaching 25 revives unlocks index 31, reported as achievement_32 because the ids are
        // one-based and the array is zero-based. The array is then saved as a comma list.
        PlayerDataControll.instance.totalRevive = 25;
        GameServicesManager.instance.AchievementsCheck();
        Assert.Equal(new[] { "achievement_01", "achievement_02", "achievement_32" }, Singleton<UM_GameServiceManager>.Instance.unlockedAchievements.OrderBy(a => a));
        Assert.Equal("1", PlayerPrefs.GetString("achievements").Split(',')[31]);
    }
}
