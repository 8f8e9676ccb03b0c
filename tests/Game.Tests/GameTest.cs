using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine and empty PlayerPrefs, with the start's own scenes.</summary>
public abstract class GameTest
{
    static GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        Engine.EchoLog = false;
        Scenes.Install();
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Platform.AppStore.Reset();
    }

    /// <summary>Starts the game at the first scene and runs until the menu has loaded.</summary>
    protected static void StartGame()
    {
        SceneManager.LoadScene(Scenes.First);
        Commands.Frames(3);
    }

    /// <summary>A new start of the program: everything goes but what was saved.</summary>
    protected static void Restart()
    {
        Engine.Reset();
        StartGame();
    }

    protected static void Press(string objectName, string method, string argument = null) => Commands.Press(objectName, method, argument);

    protected static T Find<T>(string objectName) => Engine.FindAny(objectName).GetComponent<T>();

    protected static T Find<T>(string parent, string child) =>
        Engine.Subtree(Engine.FindAny(parent)).First(o => o.name == child).GetComponent<T>();

    protected static DesnecessauroController Runner => DesnecessauroController.instance;

    protected static void WaitFor(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Commands.Frames(1);
        Assert.True(condition(), $"state {GameController.instance?.gameState} x {Runner?.transform.position.x} y {Runner?.transform.position.y} v {Runner?.velocity} inv {GameController.instance?.invincibility}/{GameController.instance?.invincibilityTemp} dash {Runner?.dashAux} scenery {GenerateLevel.instance?.currentScenery} laser {HUD.instance?.laserBarSize}");
    }

    /// <summary>Puts an object of the level ahead of the runner, at its own height or the one given.</summary>
    protected static GameObject PlaceAhead(GameObject go, float distance, float? y = null)
    {
        Engine.Run(() =>
        {
            go.transform.position = new Vector3(Runner.transform.position.x + distance, y ?? go.transform.position.y);
            go.SetActive(true);
        });
        return go;
    }

    /// <summary>A free short obstacle of the current scenery's pool, not the one the level will place next.</summary>
    protected static GameObject Obstacle() => GenerateLevel.instance.scenery[GenerateLevel.instance.currentScenery].shortItems.First(i => !i.gameObject.activeSelf && i != GenerateLevel.instance.nextObjectSpawn).gameObject;

    /// <summary>From the menu's play button to the intro's events, with the tutorial already done.</summary>
    protected static void StartRun()
    {
        PlayerDataControll.instance.tutorial = true;
        Press("Main Menu", "LoadNextScene", "Scene");
        Commands.Frames(2);
        Press("Initial Animation", "DropBookAnimation");
        Press("Initial Animation", "DesnecessauroJump");
        Commands.Wait(1);
    }
}
