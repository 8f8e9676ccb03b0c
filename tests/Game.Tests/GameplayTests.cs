using System;
using System.Linq;
using Platform;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : GameTest
{
    static void Die()
    {
        // A scenery change on the way would put the obstacle away with its scenery.
        WaitFor(() => !GenerateLevel.instance.transitionInScene, 10);
        PlaceAhead(Obstacle(), 3);
        WaitFor(() => GameController.instance.gameState == "Game Over", 2);
    }

    [Fact]
    public void TheTutorialPausesAtEachHintAndEndsByStartingTheRun()
    {
        StartGame();
        Press("Main Menu", "LoadNextScene", "Scene");
        Commands.Frames(2);
        Press("Initial Animation", "DropBookAnimation");
        Press("Initial Animation", "DesnecessauroJump");
        Assert.False(Runner.playerInput);
        var tutorial = Tutorial.instance;
        // The ten hints stop time one by one. Each must show its own index and text, and after
        // half a second the button on the side whose image is shown resumes time.
        for (int hint = 0; hint < 10; hint++)
        {
            WaitFor(() => Time.timeScale == 0, 5);
            Assert.Equal(hint, tutorial.currentCollider);
            Assert.Equal(MultipleLanguageDatabase.database.tutorialInstructions[hint], tutorial.textTutorial.text);
            Assert.True(GameController.instance.pause);
            Commands.Wait(0.5f);
            Press("Tutorial", tutorial.imageLeft.gameObject.activeSelf ? "LeftButton" : "RightButton");
            Assert.Equal(1, Time.timeScale);
        }
        // Finishing the last hint sets PlayerDataControll's tutorial flag and brings the pause
        // button up.
        WaitFor(() => PlayerDataControll.instance.tutorial, 5);
        Assert.True(HUD.instance.pauseButton.gameObject.activeSelf);
        Commands.Wait(0.5f);
        Assert.True(Runner.playerInput);
        Commands.Wait(2);
        // Two seconds later the level must have placed at least one short or medium item of the
        // first scenery.
        Assert.Contains(GenerateLevel.instance.scenery[0].shortItems.Concat(GenerateLevel.instance.scenery[0].mediumItems), i => i.gameObject.activeSelf);
    }

    [Fact]
    public void TheStartBoostCostsCoinsAndRunsAtDoubleDistance()
    {
        // A best distance of 1200 makes the boost available, and 1500 coins pay its 1000 price,
        // leaving the 500 checked after the press.
        PlayerPrefs.SetString("bestDistance", "1200");
        PlayerPrefs.SetString("coins", "1500");
        StartGame();
        StartRun();
        Assert.True(HUD.instance.powerUpRun.activeSelf);
        // Under the boost panel's first child, child 1 is the coin button and child 0's own first
        // child holds the price text.
        Assert.True(HUD.instance.powerUpRun.transform.GetChild(0).GetChild(1).GetComponent<Button>().interactable);
        Assert.Equal("1000", HUD.instance.powerUpRun.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);

        Press("HUD", "PowerUpRunCoin");
        Assert.Equal(500, (int)PlayerDataControll.instance.coins);
        Assert.True(GameController.instance.bananaActive);
        Assert.Equal(2, GameController.instance.multiplierDistance);
        Press("Desnecessauro Child", "IncreaseVelocityBanana");
        float start = GameController.instance.distance;
        WaitFor(() => !GameController.instance.bananaActive, 8);
        // At double distance the boost must add between 1000 and 1300 metres before it ends;
        // afterwards the multiplier is back to 1 and the runner's velocity is 16.
        Assert.InRange(GameController.instance.distance - start, 1000, 1300);
        Assert.Equal(1, GameController.instance.multiplierDistance);
        Assert.Equal(16, Runner.velocity);
        Press("HUD", "PowerUpRunVideoReward");
        // With the boost over, the video option no longer starts a new one.
        Assert.False(GameController.instance.bananaActive);
    }

    [Fact]
    public void TheBoostIsOfferedOnlyAfterAThousandMetresAndGreysWhatCannotBeUsed()
    {
        StartGame();
        StartRun();
        // Without a saved best distance the boost is not offered; below, a best of exactly 1000 is
        // enough.
        Assert.False(HUD.instance.powerUpRun.activeSelf);

        PlayerPrefs.SetString("bestDistance", "1000");
        // The value is saved before Restart so it outlives Engine.Reset.
        PlayerPrefs.Save();
        Restart();
        StartRun();
        Assert.True(HUD.instance.powerUpRun.activeSelf);
        // With no coins, the coin button is not interactable and its image uses the grey material,
        // while the video option still starts the boost.
        Assert.False(HUD.instance.powerUpRun.transform.GetChild(0).GetChild(1).GetComponent<Button>().interactable);
        Assert.Equal(HUD.instance.grayShader, HUD.instance.powerUpRun.transform.GetChild(0).GetChild(0).GetComponent<Image>().material);
        Press("HUD", "PowerUpRunVideoReward");
        Assert.True(GameController.instance.bananaActive);
        Commands.Wait(5);
        Assert.True(HUD.instance.powerUpRun.GetComponent<Animator>().triggers.Contains("Press"));
        Press("Menu Controller", "PowerUpRun", "1000");
        Assert.False(Find<MenuController>("Menu Controller").powerUpRunActive);
    }

    [Fact]
    public void PauseStopsTimeAndResumeOrMenuLeavesIt()
    {
        StartGame();
        StartRun();
        // Clearing the recorded ad calls makes the sequence checked at the end start from this
        // pause.
        AdNetwork.calls.Clear();
        // The first Back pauses: time stops, the mixer switches to its "Paused" snapshot, and
        // distance stays put through a second of waiting.
        Commands.Back();
        var pause = PauseGameMenu.instance;
        Assert.True(pause.isActiveAndEnabled);
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameController.instance.pause);
        Assert.Equal("Paused", SoundManager.instance.masterAudioMixer.activeSnapshot.name);
        Assert.Equal("Jogo pausado", pause.gamePaused.text);
        float distance = GameController.instance.distance;
        Commands.Wait(1);
        Assert.Equal(distance, GameController.instance.distance);

        // A second Back only hides the menu and restores the "Default" snapshot; time starts again
        // only with ResumeGame.
        Commands.Back();
        Assert.True(pause.GetComponent<Animator>().triggers.Contains("Hide"));
        Assert.Equal("Default", SoundManager.instance.masterAudioMixer.activeSnapshot.name);
        Press("Pause Menu", "ResumeGame");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.gameObject.activeSelf);

        Press("HUD", "PauseGame");
        // Leaving through the pause menu reloads the run scene with time running, and the intro is
        // replayed so the runner moves again.
        Press("Pause Menu", "LoadNextScene", "Scene");
        Commands.Frames(1);
        Assert.Equal(1, Time.timeScale);
        Press("Initial Animation", "DropBookAnimation");
        Press("Initial Animation", "DesnecessauroJump");
        Commands.Wait(1);
        Assert.True(GameController.instance.distance > 0);
        // Only the first four ad calls are compared: banner shown, hidden, shown again, then an
        // interstitial.
        Assert.Equal(new[] { "ShowBanner", "HideBanner", "ShowBanner", "ShowInterstitial" }, AdNetwork.calls.Take(4));
    }

    [Fact]
    public void ResumeKeepsTimeStoppedWhileTheTutorialHoldsIt()
    {
        StartGame();
        Press("Main Menu", "LoadNextScene", "Scene");
        Commands.Frames(2);
        Press("Initial Animation", "DropBookAnimation");
        // Once the tutorial has stopped time, pausing and resuming must leave it stopped while
        // still clearing the pause flag.
        WaitFor(() => Time.timeScale == 0, 6);
        Press("HUD", "PauseGame");
        Press("Pause Menu", "ResumeGame");
        Assert.Equal(0, Time.timeScale);
        Assert.False(GameController.instance.pause);
    }

    [Fact]
    public void DeathOffersARevivePaidWithCoinsOrAVideoThenTheFinalScreenRecordsTheRun()
    {
        // With 600 coins, the first revive at 500 leaves 100. The second costs 1500, so its coin
        // button is disabled and the video button, argument "1", is used instead.
        PlayerPrefs.SetString("coins", "600");
        StartGame();
        StartRun();
        Commands.Wait(1);
        Die();
        var menu = GameOverMenu.instance;
        Assert.Equal("500", menu.reviveCoinText.text);
        Assert.True(menu.reviveCoinButton.GetComponent<Button>().enabled);
        Commands.Wait(2.1f);
        // The countdown reads 3 after 2.1 s here, and 1 after 4.3 s in the offer-closing fact.
        Assert.Equal("3", menu.progressBarSeconds.text);

        Press("Game Over Menu", "ReviveButton", "0");
        Assert.Equal(100, (int)PlayerDataControll.instance.coins);
        Assert.Equal("Play", GameController.instance.gameState);
        Assert.True(GameController.instance.invincibility);
        Assert.Equal(1, (int)menu.reviveCount);
        // Invincibility must end before the next death is set up.
        WaitFor(() => !GameController.instance.invincibility, 25);

        Die();
        Assert.Equal("1500", menu.reviveCoinText.text);
        Assert.False(menu.reviveCoinButton.GetComponent<Button>().enabled);
        Commands.Wait(2);
        Press("Game Over Menu", "ReviveButton", "1");
        Assert.Equal("Play", GameController.instance.gameState);
        WaitFor(() => !GameController.instance.invincibility, 25);

        Die();
        Commands.Wait(5.5f);
        // With no revive taken, 5.5 s after the third death the HUD has received its "Hide"
        // trigger.
        Assert.True(HUD.instance.GetComponent<Animator>().triggers.Contains("Hide"));
        int coins = GameController.instance.coins, distance = (int)GameController.instance.distance;
        // Turning the final screen on records the run: one game, two revives, a best distance
        // equal to the run's whole metres, and the run's coins added to the 100 left.
        Press("Game Over", "SetActive", "true");
        Assert.Equal(1, (int)PlayerDataControll.instance.totalGamesPlayed);
        Assert.Equal(2, (int)PlayerDataControll.instance.totalRevive);
        Assert.Equal(distance, (int)PlayerDataControll.instance.bestDistance);
        Assert.Equal(100 + coins, (int)PlayerDataControll.instance.coins);
        Assert.Equal(distance.ToString(), PlayerPrefs.GetString("bestDistance"));
        var gameOver = Find<GameOver>("Game Over");
        Assert.Equal("Global - Sempre", gameOver.leaderboardTitle.text);
        Transform row = gameOver.leaderboardPlayersList.transform.GetChild(0);
        // The leaderboard's first row shows rank 1, "Player" and the distance followed by " m";
        // the second row stays hidden.
        Assert.Equal(new[] { "1", "Player", distance + " m" }, Enumerable.Range(0, 3).Select(i => row.GetChild(i).GetComponent<Text>().text));
        Assert.False(gameOver.leaderboardPlayersList.transform.GetChild(1).gameObject.activeSelf);

        Press("Game Over", "ShareButton");
        Assert.Equal("Corri " + distance + " metros! Consegue me superar?", ShareSheet.shared.Last());
        Press("Game Over", "ShowPresent");
        Assert.Equal(NewPresent.PresentsTypes.PRESENT, NewPresent.instance.presentType);
    }

    [Fact]
    public void TheLeaderboardOptionsWrapBothWays()
    {
        StartGame();
        StartRun();
        Die();
        Press("Game Over", "SetActive", "true");
        var gameOver = Find<GameOver>("Game Over");
        // Stepping -1 from "Global - Sempre" lands on "Amigos - Hoje", and +1 from there returns,
        // so the options wrap past both ends.
        Press("Game Over", "ChangeCustomLeaderboardUI", "-1");
        Assert.Equal("Amigos - Hoje", gameOver.leaderboardTitle.text);
        Assert.True(gameOver.leaderboardPlayersList.transform.GetChild(0).gameObject.activeSelf);
        Press("Game Over", "ChangeCustomLeaderboardUI", "1");
        Assert.Equal("Global - Sempre", gameOver.leaderboardTitle.text);
        Press("Game Over", "ChangeCustomLeaderboardUI", "2");
        Assert.Equal("Global - Hoje", gameOver.leaderboardTitle.text);

        // With the service manager's Player set to null, a step keeps the current title and shows
        // the loading object.
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player = null;
        Press("Game Over", "ChangeCustomLeaderboardUI", "1");
        Assert.Equal("Global - Hoje", gameOver.leaderboardTitle.text);
        Assert.True(gameOver.loadingObject.activeSelf);
    }

    [Fact]
    public void TheReviveOfferClosesByItselfAndVideosRewardCoinsOrDiamonds()
    {
        StartGame();
        StartRun();
        Die();
        Commands.Wait(4.3f);
        // The offer counts down to 1 by 4.3 s and has been hidden by 5.1 s.
        Assert.Equal("1", GameOverMenu.instance.progressBarSeconds.text);
        Commands.Wait(0.8f);
        Assert.True(GameOverMenu.instance.GetComponent<Animator>().triggers.Contains("Hide"));

        int coins = PlayerDataControll.instance.coins, diamonds = PlayerDataControll.instance.diamonds;
        // The reward is read from the sprite: rewardAdSprite[1] means one diamond, and any other
        // sprite means 100 coins.
        bool diamond = GameOverMenu.instance.rewardAd.sprite == GameOverMenu.instance.rewardAdSprite[1];
        Press("Game Over Menu", "RewardAdButton");
        Assert.Equal(diamond ? (coins, diamonds + 1) : (coins + 100, diamonds), ((int)PlayerDataControll.instance.coins, (int)PlayerDataControll.instance.diamonds));
        Assert.False(GameOverMenu.instance.rewardAd.gameObject.activeSelf);
    }
}
