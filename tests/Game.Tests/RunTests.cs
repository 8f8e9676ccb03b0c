/*
 * Plays the endless run after StartRun, feeding taps and time, then checks distance, coins,
 * controls, power-ups and game over. PlaceAhead puts a scene object in front of the runner at a
 * given distance and optional height offset. Obstacle supplies something to collide with.
 * Triggered reads the animator's triggers list so each animation cue can be asserted.
 */
using System.Linq;
using Platform;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
    static bool Triggered(GameObject go, string trigger) => go.GetComponent<Animator>().triggers.Contains(trigger);

    [Fact]
    public void ARunCountsDistanceAndCoinsAndAnObstacleOpensTheReviveOffer()
    {
        StartGame();
        StartRun();
        float distance = GameController.instance.distance;
        Commands.Wait(2);
        // Two seconds of running should cover about 20 meters, with slack for frame timing. The
        // HUD writes the distance as four digits followed by M.
        Assert.InRange(GameController.instance.distance - distance, 19, 22);
        Assert.Equal(GameController.instance.distance.ToString("0000 M"), HUD.instance.distance.text);
        // Ground pieces more than 20 units ahead of the camera must already be active, so the
        // level is built ahead of the runner.
        Assert.True(GenerateLevel.instance.scenery[0].groundWalk.Count(g => g.activeSelf && g.transform.position.x > Camera.main.transform.position.x + 20) > 0);

        // Coin group 0 placed three units ahead gives 6 coins once passed, shown as x 006.
        PlaceAhead(GenerateLevel.instance.groupCoins[0], 3);
        Commands.Wait(1.5f);
        Assert.Equal(6, (int)GameController.instance.coins);
        Assert.Equal("x 006", HUD.instance.coins.text);

        Scenery scenery = GenerateLevel.instance.scenery[0];
        // The obstacle is placed only once short or medium scenery items are active ahead of the
        // camera, waiting with a limit of 6.
        WaitFor(() => scenery.shortItems.Concat(scenery.mediumItems).Any(i => i.gameObject.activeSelf && i.transform.position.x > Camera.main.transform.position.x), 6);
        PlaceAhead(Obstacle(), 3);
        Commands.Wait(1);
        // Hitting the obstacle ends the run, triggers Show on the game-over menu and copies the
        // run coins in the "x 000" format.
        Assert.Equal("Game Over", GameController.instance.gameState);
        Assert.True(Triggered(GameOverMenu.instance.gameObject, "Show"));
        Assert.Equal(((int)GameController.instance.coins).ToString("x 000"), GameOverMenu.instance.runCoinValue.text);
    }

    [Fact]
    public void TapsJumpAndDashByTheControlScheme()
    {
        StartGame();
        StartRun();
        Commands.Wait(1);
        // Triggers are cleared so only the taps below can set them.
        Runner.animator.triggers.Clear();
        // In the default scheme a true tap jumps and a second one in the air double-jumps. A false
        // tap after landing dashes.
        Commands.Tap(true);
        Commands.Frames(3);
        Assert.True(Triggered(Runner.gameObject, "Jump"));
        Assert.True(Runner.rigidbody.velocity.y > 0);
        Commands.Tap(true);
        Assert.True(Triggered(Runner.gameObject, "DoubleJump"));
        Commands.Wait(1.5f);
        Commands.Tap(false);
        Assert.True(Runner.dashAux);
        Assert.True(Triggered(Runner.gameObject, "Twist"));

        // During the dash, an obstacle two units ahead is exploded instead of ending the run.
        PlaceAhead(Obstacle(), 2);
        Commands.Wait(0.5f);
        Assert.Equal("Play", GameController.instance.gameState);
        Assert.Equal(1, (int)GameController.instance.obstaclesExploded);
    }

    [Fact]
    public void TheOtherControlSchemeSwapsTheHalves()
    {
        // Classic control stored as the string False swaps the halves: a true tap dashes, a false
        // one jumps, and the left label reads DASH.
        PlayerPrefs.SetString("classicControl", "False");
        StartGame();
        StartRun();
        Commands.Wait(1);
        Runner.animator.triggers.Clear();
        Commands.Tap(true);
        Assert.True(Triggered(Runner.gameObject, "Twist"));
        Assert.False(Triggered(Runner.gameObject, "Jump"));
        Commands.Tap(false);
        Assert.True(Triggered(Runner.gameObject, "Jump"));
        Assert.Equal("DASH", HUD.instance.textLeftControll.text);
    }

    [Fact]
    public void PowerUpsShowTheirTimerAndLastTheirTime()
    {
        StartGame();
        StartRun();
        // Power-ups are placed two units ahead with a −2.5 height offset.
        PlaceAhead(Engine.FindAny("Double Coin"), 2, -2.5f);
        Commands.Wait(0.5f);
        Assert.True(GameController.instance.doubleCoin);
        Assert.True(HUD.instance.powerUpTimer.gameObject.activeSelf);
        Assert.Equal(HUD.instance.powerUpTimerSprites[1], HUD.instance.powerUpTimer.sprite);
        // Group 0 gave 6 coins in the first run test, so 12 here shows every coin counting twice.
        PlaceAhead(GenerateLevel.instance.groupCoins[0], 3);
        Commands.Wait(1.5f);
        Assert.Equal(12, (int)GameController.instance.coins);
        // A group placed 70 ahead shows the double-coin material while the power-up lasts and the
        // normal material after it ends.
        GameObject ahead = PlaceAhead(GenerateLevel.instance.groupCoins[1], 70);
        Commands.Frames(10);
        Assert.Equal(GameController.instance.materials[1].name, ahead.GetComponentInChildren<SpriteRenderer>().material.name);
        // The extra 4.5 seconds take the double coin past its end. The timer then plays Hide and
        // the pickup stays counted in slot 1.
        Commands.Wait(4.5f);
        Assert.False(GameController.instance.doubleCoin);
        Assert.Equal(GameController.instance.materials[0].name, ahead.GetComponentInChildren<SpriteRenderer>().material.name);
        Assert.True(Triggered(HUD.instance.powerUpTimer.gameObject, "Hide"));
        Assert.Equal(1, (int)GameController.instance.totalPowerUpsPicked[1]);

        // A magnet power-up switches the timer to the first sprite and turns on the runner's
        // magnetic object.
        PlaceAhead(Engine.FindAny("Magnetic"), 2, -2.5f);
        Commands.Wait(0.5f);
        Assert.True(GameController.instance.magnetCoin);
        Assert.True(Runner.gameObjectMagnetic.activeSelf);
        Assert.Equal(HUD.instance.powerUpTimerSprites[0], HUD.instance.powerUpTimer.sprite);
    }

    [Fact]
    public void InvincibilityKeepsTheRunGoing()
    {
        StartGame();
        StartRun();
        PlaceAhead(Engine.FindAny("Pudim"), 2, -2.5f);
        Commands.Wait(0.5f);
        Assert.True(GameController.instance.invincibility);
        // An obstacle hit while invincible is knocked out with its Out trigger and the run keeps
        // playing. Twelve more seconds end the effect and restore the runner's first material.
        GameObject obstacle = PlaceAhead(Obstacle(), 8);
        Commands.Wait(1);
        Assert.Equal("Play", GameController.instance.gameState);
        Assert.True(Triggered(obstacle, "Out"));
        Commands.Wait(12);
        Assert.False(GameController.instance.invincibility);
        Assert.Equal(Runner.materials[0], Runner.spriteRederer.material);
    }
}
