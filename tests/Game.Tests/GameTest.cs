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
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json"));
        Engine.EchoLog = false;
        Scenes.Install();
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Engine.Reset();
        UnityEngine.Random.InitState(7);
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
