using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// State and counters of one run. Distance grows with the runner's speed from the start of the run
/// until game over.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;
    public static event Action Change;

    // "Play" while running, "Game Over" after death; HUD and MenuController toggle "NADA".
    public string gameState = "Play";
    public bool gameStart, pause, invincibility, invincibilityTemp, bossInGame, magnetCoin, doubleCoin, powerUp, bananaActive;
    // Which half of the screen jumps: the left one with the classic control.
    public bool touchDefault;

    public ObscuredInt coins, diamonds, obstaclesJumped, obstaclesRolled, obstaclesExploded, bossDefeated;
    public ObscuredInt[] totalPowerUpsPicked = new ObscuredInt[3];  // 0 magnet, 1 double coin, 2 pudding
    public float distance;
    public int multiplierDistance = 1;

    public float timeWaitPowerUpRun;
    public float[] powerUpsTime;   // seconds a power-up lasts, per upgrade level
    public Material[] materials;    // 0 coin, 1 double coin

    void Awake()
    {
        instance = this;
        touchDefault = PlayerDataControll.instance.classicControl;
    }

    void Update()
    {
        if (gameStart && gameState != "Game Over")
        {
            distance += DesnecessauroController.instance.velocity * multiplierDistance * Time.deltaTime;
        }
    }

    /// <summary>
    /// Coins swap material on Change. DesnecessauroController calls this just before it sets or
    /// clears doubleCoin, so the event is raised after that, on the next invoke step.
    /// </summary>
    public void ChangeColorPowerUp()
    {
        Invoke("RaiseChange", 0);
    }

    void RaiseChange()
    {
        if (Change != null)
        {
            Change();
        }
    }

    public void GameOver()
    {
        gameState = "Game Over";
        GameOverMenu.instance.ShowGameOver();
    }

    public void Revive()
    {
        gameState = "Play";
    }
}
