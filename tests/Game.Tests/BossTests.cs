/*
 * Drives boss encounters by sending EvaluateBoss and Transition straight to GenerateLevel,
 * pressing named methods on scene objects and waiting in frames until the asserted state appears.
 * StartBossRun gives each fact the same start: a running game with ChangeInvincibility pressed on
 * the HUD and the state reading "NADA". The facts cover the laser boss's defeat and its diamond,
 * the table and giant tuna in scenery 1, and the scenery change itself with scenery 3 forced.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    static void StartBossRun()
    {
        StartGame();
        StartRun();
        Press("HUD", "ChangeInvincibility");
        Assert.Equal("NADA", GameController.instance.gameState);
    }

    [Fact]
    public void TheBossFallsToTheLaserAndDropsAGift()
    {
        StartBossRun();
        // Sending EvaluateBoss straight to the level brings the boss in without running the level
        // up to that point.
        Engine.Run(() => Engine.Send(GenerateLevel.instance, "EvaluateBoss"));
        BossController boss = GenerateLevel.instance.boss;
        Assert.True(boss.gameObject.activeSelf);
        Assert.True(HUD.instance.laser.activeSelf);
        Assert.Equal("Laser", HUD.instance.laserText.text);
        Commands.Wait(3);
        Assert.Contains(boss.obstacles, o => o.gameObject.activeSelf);

        // WaitFor allows 60 frames a second, so 40 gives the laser up to 2400 frames to load.
        WaitFor(() => HUD.instance.laserLoaded, 40);
        Assert.Equal(1, (int)GameController.instance.bossDefeated);
        // The runner's height is compared to two decimal places, so any y that rounds to -1.49
        // passes.
        Assert.Equal(-1.49f, Runner.transform.position.y, 2);
        Press("Desnecessauro Child", "ChangeGravity", "4");
        Press("Desnecessauro Child", "EnablePlayerInput");

        WaitFor(() => GameController.instance.diamonds == 1, 9);
        Assert.True(HUD.instance.diamonds.transform.parent.gameObject.activeSelf);
        Assert.True(boss.animator.triggers.Contains("Death"));
        Assert.True(boss.animator.triggers.Contains("OutScene"));
        Press("Coitadossauro", "DisableBoss");
        Assert.False(GameController.instance.bossInGame);
        WaitFor(() => GenerateLevel.instance.transitionInScene, 8);
    }

    [Fact]
    public void InTheSecondSceneryTheTableAndTheGiantTunaFinishTheBoss()
    {
        StartBossRun();
        // The transition comes first so the boss is evaluated in scenery 1, where the laser text
        // reads "Bolinho de atum" rather than "Laser".
        Engine.Run(() => Engine.Send(GenerateLevel.instance, "Transition"));
        WaitFor(() => GenerateLevel.instance.currentScenery == 1, 6);
        Commands.Wait(2);
        Engine.Run(() => Engine.Send(GenerateLevel.instance, "EvaluateBoss"));
        Assert.Equal("Bolinho de atum", HUD.instance.laserText.text);

        WaitFor(() => Runner.currentTable != null, 40);
        // While the table is in play the boss is not yet counted as defeated; the count reaches 1
        // only after EndTuna.
        Assert.Equal(0, (int)GameController.instance.bossDefeated);
        WaitFor(() => Runner.tuna, 5);
        WaitFor(() => Runner.currentTable.transform.parent == Camera.main.transform, 3);
        Press("Desnecessauro Child", "ShowGiantTuna");
        WaitFor(() => !GenerateLevel.instance.boss.gameObject.activeSelf, 3);
        Assert.False(GameController.instance.bossInGame);
        Press("Desnecessauro Child", "EndTuna");
        Assert.Equal(1, (int)GameController.instance.bossDefeated);
        Assert.Null(Runner.currentTable);
    }

    [Fact]
    public void TheSceneryChangesAtTheTransitionAndTheThirdHasItsWall()
    {
        StartBossRun();
        Engine.Run(() => Engine.Send(GenerateLevel.instance, "Transition"));
        Assert.True(GenerateLevel.instance.transition.gameObject.activeSelf);
        Commands.Wait(1);
        // One second into the transition the music already plays the "RESTAURANT" clip.
        Assert.Equal("RESTAURANT", SoundManager.instance.backgroundMusicAudioSource.clip.name);
        WaitFor(() => GenerateLevel.instance.currentScenery == 1, 5);
        Assert.False(GenerateLevel.instance.scenery[0].gameObject.activeSelf);
        Assert.Contains(GenerateLevel.instance.scenery[1].groundWalk, g => g.activeSelf);
        Assert.True(GenerateLevel.instance.backgrounds[1].activeSelf);
        Commands.Wait(1.5f);
        Assert.False(GenerateLevel.instance.transition.gameObject.activeSelf);
        Commands.Wait(9);
        Assert.False(GenerateLevel.instance.wallMovie.activeSelf);

        // Setting nextScenery to 3 before the transition makes it end in scenery 3, as the wait
        // below requires.
        GenerateLevel.instance.nextScenery = 3;
        Scenery zoo = GenerateLevel.instance.scenery[3];
        // Every short item and every medium item but the first is taken, which leaves
        // mediumItems[0] the only free short or medium item, and the level must then pick it as
        // its next spawn.
        foreach (Items item in zoo.shortItems.Concat(zoo.mediumItems.Skip(1))) item.gameObject.SetActive(true);
        Engine.Run(() => Engine.Send(GenerateLevel.instance, "Transition"));
        WaitFor(() => GenerateLevel.instance.currentScenery == 3, 6);
        Assert.Equal(zoo.mediumItems[0], GenerateLevel.instance.nextObjectSpawn);
        Assert.False(GenerateLevel.instance.flagBossScenery);
        WaitFor(() => GenerateLevel.instance.wallMovie.activeSelf, 11);
        // The wall must appear ahead of the runner, at a larger x.
        Assert.True(GenerateLevel.instance.wallMovie.transform.position.x > Runner.transform.position.x);
    }
}
