/*
 * Drives the menu scenes end to end through the GameTest helpers. Each test seeds PlayerPrefs
 * before StartGame or a scene load, then triggers buttons with Press, which names a scene object,
 * one of its methods and an optional string argument. It then reads singletons, UI text and
 * PlayerPrefs back. Commands advances frames and time and feeds back presses and dialog answers,
 * so any check after a load or a coroutine first lets frames pass.
 */
using System;
using System.Linq;
using CYVEVIOEntertainment.API;
using Firebase.Messaging;
using Platform;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void GameStartLoadsSavedDataAndLanguageThenTheMenu()
    {
        // Coins are seeded as a string, language as an index that the asserts below expect to read
        // back as English, and music volume as a linear level.
        PlayerPrefs.SetString("coins", "42");
        PlayerPrefs.SetInt("language", 1);
        PlayerPrefs.SetFloat("musicVolume", 0.1f);
        // A 2560x1440 screen is set so the later assert can show the game bringing it down to
        // 1920x1080.
        Engine.SetScreen(2560, 1440);

        // The loading overlay, child 0 of LoadScene, is up after the first frame and gone after
        // the second. The checks below depend on that two-frame order.
        SceneManager.LoadScene(Scenes.First);
        Commands.Frames(1);
        Assert.True(LoadScene.instance.transform.GetChild(0).gameObject.activeSelf);
        Commands.Frames(1);

        Assert.Equal(42, (int)PlayerDataControll.instance.coins);
        Assert.Equal("English", MultipleLanguageDatabase.database.GetSelectedLanguage());
        Assert.True(SoundManager.instance.backgroundMusicAudioSource.isPlaying);
        Assert.Equal("GARDEN", SoundManager.instance.backgroundMusicAudioSource.clip.name);
        // The mixer holds decibels, not the linear level. 0.1 comes back as −20 dB, which fits
        // 20·log10(0.1).
        SoundManager.instance.masterAudioMixer.GetFloat("musicVolume", out float music);
        Assert.Equal(-20, music, 2);
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.False(LoadScene.instance.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Outfits", Find<MainMenu>("Main Menu").storeTitle.text);
    }

    [Fact]
    public void PushMessagesAndTokenAreLogged()
    {
        StartGame();
        // Every Unity log message is captured so the message handler's output can be matched line
        // by line.
        var log = new System.Collections.Generic.List<string>();
        Application.logMessageReceived += (message, stack, type) => log.Add(message);
        // Data entries are expected back as indented "key: value" lines, which is why the gift
        // check starts with two spaces.
        FirebaseMessaging.Deliver(new FirebaseMessage
        {
            Notification = new FirebaseNotification { Title = "Hi", Body = "Come back" },
            From = "sender",
            Data = new System.Collections.Generic.Dictionary<string, string> { { "gift", "3" } }
        });
        FirebaseMessaging.DeliverToken("token-1");
        Assert.Contains("title: Hi", log);
        Assert.Contains("body: Come back", log);
        Assert.Contains("from: sender", log);
        Assert.Contains("  gift: 3", log);
        Assert.Contains("Received Registration Token: token-1", log);
    }

    [Fact]
    public void MainMenuShowsBadgesGivesBetaDiamondsAndAsksBeforeExit()
    {
        StartGame();
        // Marking photo 3 and outfit 5 with 1 should light the gallery and store badges. isBeta
        // should grant 15 diamonds with an alert on the menu load.
        PlayerDataControll.instance.photos[3] = 1;
        PlayerDataControll.instance.outfit[5] = 1;
        PlayerDataControll.instance.isBeta = true;
        int diamonds = PlayerDataControll.instance.diamonds;
        // Reloading the menu reruns its start-up on the changed data. The overlay must already
        // carry a sprite and an animator controller before any frame passes.
        LoadScene.instance.Load("Menu");
        Assert.NotNull(LoadScene.instance.transform.GetChild(0).GetComponent<Image>().sprite);
        Assert.NotNull(LoadScene.instance.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController);
        Commands.Frames(2);

        var menu = Find<MainMenu>("Main Menu");
        Assert.True(menu.galleryBadge.activeSelf);
        Assert.True(menu.storeBadge.activeSelf);
        Assert.Equal(diamonds + 15, (int)PlayerDataControll.instance.diamonds);
        Assert.Equal("Diamantes Grátis", AlertWindow.instance.alertTitle.text);
        Assert.Contains("ShowGameAds", InHomeGameAds.instance.calls);
        var collapse = Find<OptionsCollapse>("Options Collapse");
        // The button is moved off its rest x so the hide step can be seen putting it back at x 0
        // while keeping y 10.
        collapse.transform.position = new Vector3(50, 300, 0);
        collapse.moreGamesButton.transform.localPosition = new Vector3(40, 10, 0);
        Press("Options Collapse", "SetActive", "false");
        Assert.Equal(new Vector3(0, 10, 0), collapse.moreGamesButton.transform.localPosition);
        Assert.False(collapse.moreGamesButton.gameObject.activeSelf);

        // Back opens a native quit dialog titled Sair. Answering no must leave the game running;
        // answering yes at the end requests quit.
        Commands.Back();
        Assert.Equal("Sair", MobileNativeDialog.Current.Title);
        Commands.Answer(false);
        Assert.False(Engine.QuitRequested);

        Press("Main Menu", "OpenLeaderboardUI");
        Press("Main Menu", "OpenAcievementsUI");
        // Leaderboards are recorded as "leaderboard:" plus the board id and achievements as a bare
        // name, in the order pressed.
        Assert.Equal(new[] { "leaderboard:leaderboard", "achievements" }, SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.shownScreens);

        Commands.Back();
        Commands.Answer(true);
        Assert.True(Engine.QuitRequested);
        // Quitting is expected to persist the edited photo array, so index 3 reads back as 1 from
        // the comma list.
        Assert.Equal("1", PlayerPrefs.GetString("photos").Split(',')[3]);
    }

    [Fact]
    public void PlayButtonLoadsTheRun()
    {
        StartGame();
        // The sound effect is pressed before the load, and one frame is enough for the run scene
        // and its GameController to be active.
        Press("Main Menu", "PlayStartGameSoundFX");
        Press("Main Menu", "LoadNextScene", "Scene");
        Commands.Frames(1);
        Assert.Equal("Scene", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameController.instance);
    }

    [Fact]
    public void OptionsChangeLanguageNotificationsControlsAndVolume()
    {
        StartGame();
        // With no language seeded, the options open in Portuguese, which the Opções check relies
        // on.
        Press("Options Menu", "SetActive", "true");
        var options = Find<OptionsMenu>("Options Menu");
        Assert.Equal("Opções", options.optionsText.text);

        // UpdateLanguage steps and wraps. +1 gives English, another +1 returns to Português, and
        // −1 goes back to English, stored as index 1.
        Press("Options Menu", "UpdateLanguage", "1");
        Assert.Equal("Options", options.optionsText.text);
        Assert.Equal("English", options.languageText.text);
        Press("Options Menu", "UpdateLanguage", "1");
        Assert.Equal("Português", options.languageText.text);
        Press("Options Menu", "UpdateLanguage", "-1");
        Assert.Equal(1, PlayerPrefs.GetInt("language"));

        // The first toggle turns notifications off and leaves nothing scheduled. The second turns
        // them back on and is expected to schedule six.
        Press("Options Menu", "ChangeNotification");
        Assert.Equal("OFF", options.notificationOption.text);
        Assert.Empty(SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.scheduled);
        Press("Options Menu", "ChangeNotification");
        Assert.Equal(6, SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.scheduled.Count);

        Press("Options Menu", "SetPlayerControll", "false");
        Assert.False(options.controllButton2.interactable);
        // Restart checks that the control choice and the language survive a reload, so both must
        // already be in PlayerPrefs.
        Restart();
        Assert.False(PlayerDataControll.instance.classicControl);
        Assert.Equal("English", MultipleLanguageDatabase.database.GetSelectedLanguage());

        Press("Options Menu", "SetActive", "true");
        options = Find<OptionsMenu>("Options Menu");
        // Slider levels 0 and 0.01 are expected as −80 dB and about −40 dB. 0.01 fits
        // 20·log10(0.01) = −40, and the value is rounded because the float is not exact.
        options.musicSlider.value = 0;
        options.fxSlider.value = 0.01f;
        Press("Options Menu", "OnVolumeChanged");
        options.masterAudioMixer.GetFloat("musicVolume", out float music);
        options.masterAudioMixer.GetFloat("soundFXVolume", out float fx);
        Assert.Equal((-80f, -40f), (music, (float)Math.Round(fx)));
        // A music level of 0 is expected to switch the music icon to the second sprite.
        Assert.Equal(options.musicSprites[1], options.musicImage.sprite);
        Press("Options Menu", "SavePrefs");
        Assert.Equal(0.01f, PlayerPrefs.GetFloat("soundFXVolume"));
    }

    [Fact]
    public void RestorePurchaseGivesBackWhatWasPaid()
    {
        StartGame();
        // Paying and buying grants outfit 5. Clearing it locally lets RestorePurchase show that
        // the paid item is given back.
        AppStore.MarkPaid("outfit_finn");
        IAPManager.instance.BuyProduct("outfit_finn");
        PlayerDataControll.instance.outfit[5] = 0;
        Press("Options Menu", "SetActive", "true");
        Press("Options Menu", "RestorePurchase");
        Assert.Equal(1, (int)PlayerDataControll.instance.outfit[5]);
    }

    [Fact]
    public void CreditsAndStatisticsShowTotalsAndPlayTime()
    {
        // Totals are seeded as strings. 900 coins over 3 games gives the 300 coins per run
        // asserted below.
        PlayerPrefs.SetString("totalCoins", "900");
        PlayerPrefs.SetString("totalGamesPlayed", "3");
        PlayerPrefs.SetString("totalActivationCodeUsed", "2");
        StartGame();
        // Owning no_ads is what hides the credits banner space checked below.
        AppStore.MarkPaid("no_ads");
        IAPManager.instance.BuyProduct("no_ads");
        Press("Credits Menu", "SetActive", "true");
        var credits = Find<CreditsMenu>("Credits Menu");
        Assert.Equal("Créditos", credits.creditsTitle.text);
        Assert.False(credits.bannerSpace.activeSelf);
        Press("Credits Menu", "OpenWebsite", "https://example.org/");
        Assert.Contains("https://example.org/", Engine.OpenedUrls);

        Press("Statistic Menu", "SetActive", "true");
        var statistics = Find<StatisticMenu>("Statistic Menu");
        Assert.Equal("900", statistics.totalCoinsValue.text);
        Assert.Equal("300", statistics.coinsPerRunValue.text);
        // The daily present handed out by StartGame counts as one, and the seeded two code uses
        // show unchanged.
        Assert.Equal(("1", "2"), (statistics.totalDailyPresentsValue.text, statistics.totalCodePresentsValue.text));
        string before = statistics.playTimeValue.text;
        // Waiting past two seconds must change the play-time text. After DisableMenu the text must
        // stay fixed, so the timer stops with the menu.
        Commands.Wait(2.1f);
        Assert.NotEqual(before, statistics.playTimeValue.text);
        Press("Statistic Menu", "DisableMenu");
        string stopped = statistics.playTimeValue.text;
        Commands.Wait(2);
        Assert.Equal(stopped, statistics.playTimeValue.text);
        Assert.False(statistics.gameObject.activeSelf);
    }

    [Fact]
    public void GalleryCountsPhotosAndViewingOneClearsItsBadge()
    {
        // Thirty entries: index 0 is 1, index 1 is 2, indexes 2 to 28 are 0 and index 29 is 2.
        // That makes three unlocked photos and "03 / 30". The asserts treat 1 as a new photo with
        // its badge on and 2 as one already seen.
        PlayerPrefs.SetString("photos", "1,2," + string.Join(",", Enumerable.Repeat("0", 27)) + ",2");
        StartGame();
        Press("Gallery Menu", "SetActive", "true");
        var gallery = Find<GalleryMenu>("Gallery Menu");
        Assert.Equal("03 / 30", gallery.photoNumberText.text);
        // Child 0 is the new photo, child 29 a seen one and child 2 a locked one whose button must
        // not be clickable.
        Transform first = gallery.photoList.transform.GetChild(0), last = gallery.photoList.transform.GetChild(29), locked = gallery.photoList.transform.GetChild(2);
        Assert.True(first.GetChild(3).gameObject.activeSelf);
        Assert.Equal(gallery.unlockedPhotoSprite[1], last.GetChild(1).GetComponent<Image>().sprite);
        Assert.Equal(gallery.lockedPhotoSprite[0], locked.GetChild(1).GetComponent<Image>().sprite);
        Assert.False(locked.GetComponent<Button>().interactable);

        Press("Photo Modal", "SetActive", "true");
        // Opening photo 0 shows its one-based number, turns its stored value from 1 to 2 and hides
        // its badge.
        Press("Photo Modal", "SetPhoto", "0");
        var modal = Find<PhotoModal>("Photo Modal");
        Assert.Equal("1", modal.photoNumber.text);
        Assert.False(first.GetChild(3).gameObject.activeSelf);
        Assert.Equal("2", PlayerPrefs.GetString("photos").Split(',')[0]);
        // Sharing should post a fixed Portuguese caption and log a share event whose second
        // parameter names the photo as "Photo 1".
        Press("Photo Modal", "ShareButton");
        Assert.Equal("Olha a foto que eu ganhei!", ShareSheet.shared.Last());
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.LoggedEvents, e => e.name == "share" && e.parameters[1].Value.Equals("Photo 1"));
    }
}
