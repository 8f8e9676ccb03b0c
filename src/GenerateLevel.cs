/*
 * Runs an endless runner level: it lays out pooled scenery pieces along x, places obstacles and
 * coin groups ahead of the camera, and drives power-ups, boss shots and scenery transitions.
 * Nearly everything runs as self-rescheduling Invoke chains called by method name, and
 * CancelInvoke is the only way to stop a chain. The string gameplayType picks the branch
 * SpawnItems takes ("Normal" places obstacles, "Coins" places coin groups, "Boss" places nothing).
 * The spawn methods share the x thresholds positionSpawnAux, positionLastItem and
 * positionLastGroupCoins, which keep spawns apart. Start must run first, because it sets the
 * static instance and builds the coin and boss-shot pools.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single-scene level generator; public methods are entry points for other controllers, and most
/// private methods are only ever reached through Invoke strings, so renaming them breaks scheduling
/// silently.
/// </summary>
public class GenerateLevel : MonoBehaviour
{
    #region Objects
    /// <summary>
    /// Assigned at the top of Start, so it stays null until this component has started.
    /// </summary>
    public static GenerateLevel instance;

    [Header("Geração dos cenários--------------------------------------------------------------------------------------------------------------------------------------------")]
    public Scenery[] scenery;
    float currentXSpawnCoin;
    /// <summary>
    /// X cursors for the next pooled piece of each layer, advanced by that scenery's increments and
    /// reset to the player's x minus 4 by ChangeScenery.
    /// </summary>
    float currentXGroundWalk;
    float currentXGround;
    float currentXLayer01;
    float currentXLayer02;
    /// <summary>
    /// Indexed like scenery; SpawnAllScenery activates the entry for currentScenery.
    /// </summary>
    public GameObject[] backgrounds;

    public int currentScenery;
    /// <summary>
    /// Always the scenery after currentScenery in cyclic order, chosen by ChooseScenery.
    /// </summary>
    public int nextScenery;
    public bool[] sceneryRandomVisited;

    [Header("Pesos de estatiscas--------------------------------------------------------------------------------------------------------------------------------------------")]
    public int weightRandomCoinsBetweenItems;
    /// <summary>
    /// Two thresholds on a roll of 1 to 100 in ChooseItem: below [0] is tall, from [0] to [1]-1 is
    /// medium, [1] and up is short. With {21, 81}, rolls 1-20 (20%) are tall, 21-80 (60%) medium
    /// and 81-100 (20%) short.
    /// </summary>
    public int[] weightRandomItems;         // 0 1
    /// <summary>
    /// Passed as the two arguments of Items.Coin for every newly chosen next obstacle; replaced
    /// wholesale by ChangeWeightCoinItems.
    /// </summary>
    public int[] weightRandomItemsWithCoins;// 0 1

    [Header("Spawn--------------------------------------------------------------------------------------------------------------------------------------------")]
    public float positionPlusSpawnCamera;
    /// <summary>
    /// X that the next spawn position must pass; pushed forward after each obstacle, coin group and
    /// zoo wall, and when EvaluateGameplay switches to coins.
    /// </summary>
    float positionSpawnAux = 0;
    /// <summary>
    /// Spawns made since the last ChangeGameplay, which resets it to 0; EvaluateGameplay reads it
    /// to decide when to switch modes.
    /// </summary>
    public int countItemsSpawnAux;

    [Header("Spawn de itens--------------------------------------------------------------------------------------------------------------------------------------------")]
    public float timeSpawnItemsAux1;
    public float timeSpawnItemsAux2;
    public float sizeLastGroupCoinsBetweenItems;
    /// <summary>
    /// X of the last placed obstacle; a new obstacle waits while the spawn x is more than 2 units
    /// behind it.
    /// </summary>
    float positionLastItem;

    /// <summary>
    /// Min and max seconds; in SpawnObstacles the drawn time times the player's velocity caps the
    /// size of coins between obstacles, and in SpawnGroupCoins it is the retry delay when no pooled
    /// group is free.
    /// </summary>
    public float[] timeSpawnItems;          // 0 1
    public float[] timeSpawnItemsMin;       // 0 Tempo mínimo para um item ser spawnado  1 Tempo máximo para um item ser spawnado
    /// <summary>
    /// Min and max empty gap in world units added to the two obstacles' half-lengths in
    /// SpawnObstacles.
    /// </summary>
    public float[] lenghtSpawnItems;        // 0 1

    /// <summary>
    /// Last obstacle placed; SpawnObstacles and SpawnGroupCoins both measure distances from its x.
    /// </summary>
    public Items currentObjectSpawn;
    /// <summary>
    /// Chosen one step ahead, so Coin and the power-up placement can be applied to it before it is
    /// activated on the next SpawnObstacles call.
    /// </summary>
    public Items nextObjectSpawn;

    public GameObject wallMovie;

    /// <summary>
    /// True when the last obstacle spawn placed coins between obstacles; the next coin-mode spawn
    /// then adds an extra gap, and the flag is cleared after a completed spawn.
    /// </summary>
    public bool flagCoinsBetweenItems;

    [Header("Spawn de moedas--------------------------------------------------------------------------------------------------------------------------------------------")]
    public float[] lengthSpawnCoins;        // 0 1
    float positionLastGroupCoins;
    /// <summary>
    /// Pool of three instances per prefab, built in Start and rebuilt by RefreshListCoinsCourotine;
    /// CheckCoinsForRevive removes entries from it.
    /// </summary>
    public List<GameObject> groupCoins;
    /// <summary>
    /// Also instantiated directly while the coin magnet is on; those copies are destroyed after 5
    /// seconds instead of being pooled.
    /// </summary>
    public GameObject[] prefabGroupCoins;
    public bool activeCoinsWithoutTime;

    [Header("Spawn de power-ups--------------------------------------------------------------------------------------------------------------------------------------------")]    
    public float[] positionYSpawnLaserBall;
    public float[] timeSpawnPowerUps;       // 0 1 Possui o menor e o maior tempo que um power-up pode spawnar

    /// <summary>
    /// Existing objects; EvaluatePowerUps picks an index at random, and SpawnObstacles places that
    /// one on the next obstacle.
    /// </summary>
    public List<GameObject> powerUps;
    /// <summary>
    /// One pool of four is built per prefab in powerBalls, in the same index order.
    /// </summary>
    public GameObject[] prefabPowerBall;    // 0 1

    /// <summary>
    /// Index into powerUps, set by EvaluatePowerUps and used once spawnPowerUp is set.
    /// </summary>
    int currentPowerUpSpawn;
    /// <summary>
    /// Index into powerBalls: 1 for sceneries 1 and 3, 0 for the others, set in EvaluateBoss.
    /// </summary>
    int currentPowerBall;

    /// <summary>
    /// Pending flag: set by EvaluatePowerUps and consumed by SpawnObstacles when it places the
    /// power-up.
    /// </summary>
    bool spawnPowerUp;

    public string[] powerUpsName;           // 0 Ímã de moedas  1 Força desnecessauro  2 Invencível contra ataques

    [Header("Boss--------------------------------------------------------------------------------------------------------------------------------------------")]
    public float timeWhenBossDie;
    public BossController boss;
    /// <summary>
    /// Set by Transition when it fires while a boss is in game.
    /// </summary>
    public bool waitingBoss;
    /// <summary>
    /// Set when a boss starts and cleared only by ChangeScenery, so EvaluateBoss starts at most one
    /// boss per scenery.
    /// </summary>
    public bool flagBossScenery;
    public bool flagFirstBoss;

    /// <summary>
    /// Compared with Equals against "Normal", "Coins" and "Boss", so values must match exactly; any
    /// other value makes SpawnItems do nothing.
    /// </summary>
    public string gameplayType = "Normal";
    /// <summary>
    /// Fixed at five entries and indexed by scenery index, so scenery indices above 4 throw here.
    /// </summary>
    bool[] sceneryViseted = new bool[5];
    /// <summary>
    /// Parallel to prefabPowerBall; each inner list is a pool of four shots.
    /// </summary>
    public List<List<GameObject>> powerBalls = new List<List<GameObject>>();

    [Header("Transição de cenários--------------------------------------------------------------------------------------------------------------------------------------------")]
    public float positionShowTransition;
    /// <summary>
    /// Seconds until the next transition, drawn by ChooseTimeChangeScenery.
    /// </summary>
    float timeChangeScenery;
    /// <summary>
    /// Level time at which the current transition was scheduled; adding timeChangeScenery gives the
    /// level time it is due, which DefineParametersRevive relies on.
    /// </summary>
    float timeHappenedChangeScenery;
    /// <summary>
    /// Min and max for timeChangeScenery.
    /// </summary>
    public float[] timeChangeSceneryMinMax;

    /// <summary>
    /// Incremented once per ChangeScenery.
    /// </summary>
    int countTransitions;

    /// <summary>
    /// While true, SpawnItems returns without rescheduling itself, so the spawn chain stays stopped
    /// until something calls SpawnItems again.
    /// </summary>
    public bool transitionInScene;
    public Transitions transition;
    #endregion

    // Função executada antes de entrar na cena
    void Start()
    {
        // Set before anything else so code reached through instance during the rest of Start finds
        // this component.
        instance = this;

        // Lays out every free piece of the starting scenery at once; SpawnGroundWalk then keeps
        // adding walk pieces one at a time on its own timer.
        SpawnAllScenery();
        SpawnGroundWalk();
        // The first obstacle gets Coin(0, 0) before any spawning starts.
        nextObjectSpawn = ChooseItem();
        nextObjectSpawn.GetComponent<Items>().Coin(0, 0);
        this.transition.gameObject.SetActive(false);
        
        // When the flag is already true, spawning starts on its own after the power-up run wait;
        // otherwise EndTutorial starts it later. SpawnItems runs one second before
        // DefineParameters.
        if (PlayerDataControll.instance.tutorial == true)
        {
            Invoke("DefineParameters", GameController.instance.timeWaitPowerUpRun + 4);
            Invoke("SpawnItems", GameController.instance.timeWaitPowerUpRun + 3);
        }
        
        // RefreshListCoinsCourotine finds this container by the name "Coins", so the name must
        // stay the same.
        GameObject groupCoinsGameObject = new GameObject("Coins");
        groupCoinsGameObject.transform.parent = this.gameObject.transform;

        // Three instances per prefab, so 4 prefabs give a pool of 12, all inactive at the prefab's
        // position.
        for (int i = 0; i < prefabGroupCoins.Length; i++)
        {
            for (int y = 0; y < 3; y++)
            {
                GameObject newGroupCoins = Instantiate(prefabGroupCoins[i]);
                newGroupCoins.SetActive(false);
                newGroupCoins.transform.position = prefabGroupCoins[i].transform.position;
                newGroupCoins.transform.parent = groupCoinsGameObject.transform;
                groupCoins.Add(newGroupCoins);
            }
        }

        // The coroutine has no yield before its loop, so every boss-shot pool is built before
        // Start continues.
        StartCoroutine(CreateListPowerBalls());

        // Marks the starting scenery as visited, so ChangeScenery does not reset the coin weights
        // when the cycle returns to it.
        sceneryRandomVisited[currentScenery] = true;
        sceneryViseted[currentScenery] = true;

        nextScenery = ChooseScenery();

        // The first attempt does nothing unless the current scenery is 3.
        Invoke("SpawnWallMovie", Random.Range(5f, 10f));
    }

    /// <summary>
    /// Starts the same schedule as Start's direct branch but after 1 second, and sets the tutorial
    /// flag to true so later Start calls take that branch; HUD.HideTutorial is called by name 3
    /// seconds later.
    /// </summary>
    public void EndTutorial()
    {
        Invoke("DefineParameters", 1);
        Invoke("SpawnItems", 1);
        PlayerDataControll.instance.tutorial = true;

        HUD.instance.Invoke("HideTutorial", 3f);
    }

    /// <summary>
    /// Builds a named child object per prefab holding four inactive instances, and appends each
    /// pool to powerBalls in prefab order, so currentPowerBall indexes the matching prefab.
    /// </summary>
    IEnumerator CreateListPowerBalls() // PowerBalls são os tiros do Chefão
    {
        GameObject powerBallsGameObject = new GameObject("Power Balls");
        powerBallsGameObject.transform.parent = this.gameObject.transform;

        for (int i = 0; i < prefabPowerBall.Length; i++)
        {
            GameObject newPowerBallsGameObject = new GameObject(prefabPowerBall[i].name);

            List<GameObject> newListPowerBalls = new List<GameObject>();

            for (int y = 0; y < 4; y++)
            {
                GameObject newPowerBalls = Instantiate(prefabPowerBall[i]);
                newPowerBalls.SetActive(false);
                newListPowerBalls.Add(newPowerBalls);
                newPowerBalls.transform.parent = newPowerBallsGameObject.transform;
            }

            powerBalls.Add(newListPowerBalls);
            newPowerBallsGameObject.transform.parent = powerBallsGameObject.transform;
        }

        yield return null;
    }

    /// <summary>
    /// Mode controller run every 2 seconds; in normal mode it shortens the spawn times and may
    /// switch to coins, and in coin mode it usually switches back.
    /// </summary>
    void EvaluateGameplay()
    {
        // Reschedules itself before any branch, so the chain goes on whatever the outcome and
        // stops only through CancelInvoke.
        Invoke("EvaluateGameplay", 2);

        if(gameplayType.Equals("Normal"))
        {
            // The bound is checked before subtracting, so it can go below the minimum by one step:
            // with a minimum of 1.0 and a current 1.01, one step of 0.03 leaves 0.98 and the
            // decrease stops.
            if (timeSpawnItems[0] > timeSpawnItemsMin[0])
            {
                timeSpawnItems[0] -= Random.Range(0.015f, 0.03f);
            }

            if (timeSpawnItems[1] > timeSpawnItemsMin[1])
            {
                timeSpawnItems[1] -= Random.Range(0.03f, 0.045f);
            }

            // With 5 to 15 spawns the switch chance per check is 1/5 times 1/2 = 10%; above 15 it
            // is 9/10 times 1/2 = 45%.
            if (countItemsSpawnAux >= 5 && countItemsSpawnAux <= 15)
            {
                if (Random.Range(0, 5) == 1 && Random.Range(0, 2) == 0)
                {
                    ChangeGameplay("Coins");
                    // Pushes the spawn threshold 5 to 8 units forward so the first coin group
                    // leaves a gap after the last obstacle.
                    positionSpawnAux += Random.Range(5f, 8f);
                }
            }
            else if (countItemsSpawnAux > 15 && Random.Range(0, 10) < 9 && Random.Range(0, 2) == 0)
            {
                ChangeGameplay("Coins");
                positionSpawnAux += Random.Range(5f, 8f);
            }
        }
        else if(gameplayType.Equals("Coins") && countItemsSpawnAux >= 1)
        {
            // Needs at least one coin spawn first, then switches back with an 8-in-10 chance.
            if(Random.Range(0, 10) <= 7)
                ChangeGameplay("Normal");
        }
    }

    /// <summary>
    /// Scheduled 5 seconds before the next transition; it starts the boss unless a transition is
    /// showing, this scenery already had its boss, a boss is in game or invincibility is on. Under
    /// invincibility it holds off the transition and retries every 2 seconds; in the other blocked
    /// cases it does nothing and does not retry.
    /// </summary>
    public void EvaluateBoss()
    {
        if (!transitionInScene && !flagBossScenery && GameController.instance.bossInGame == false && GameController.instance.invincibility == false)
        {
            // Sceneries 1 and 3 use shot pool 1 with the tunaCake HUD text; the others use pool 0
            // with the laser text.
            if (currentScenery == 1 || currentScenery == 3)
            {
                currentPowerBall = 1;
                HUD.instance.ShowLaser(MultipleLanguageDatabase.database.tunaCake);
            }
            else
            {
                currentPowerBall = 0;
                HUD.instance.ShowLaser(MultipleLanguageDatabase.database.laser);
            }

            flagBossScenery = true;
            GameController.instance.bossInGame = true;
            // Stops obstacle spawns, mode changes and the pending transition for the boss fight;
            // BossDeath later schedules Transition and EvaluateGameplay again.
            CancelInvoke("SpawnItems");
            CancelInvoke("EvaluateGameplay");
            CancelInvoke("Transition");
            // First shot after 3 seconds; SpawnPowerBall then reschedules itself.
            Invoke("SpawnPowerBall", 3f);

            boss.gameObject.SetActive(true);
            gameplayType = "Boss";
        }
        else if(GameController.instance.invincibility == true)
        {
            CancelInvoke("Transition");
            Invoke("EvaluateBoss", 2);
        }
    }

    /// <summary>
    /// Only marks a power-up as pending and picks which one; when one is already pending the
    /// earlier pick is kept. The next check is scheduled only when SpawnObstacles places the
    /// power-up.
    /// </summary>
    void EvaluatePowerUps()
    {
        if (spawnPowerUp == false)
        {
            spawnPowerUp = true;
            currentPowerUpSpawn = Random.Range(0, powerUps.Count);
        }
    }

    /// <summary>
    /// Resetting the counter makes EvaluateGameplay's thresholds count spawns in the new mode only.
    /// </summary>
    void ChangeGameplay(string type)
    {
        countItemsSpawnAux = 0;
        gameplayType = type;
    }

    /// <summary>
    /// Schedule for a normal run, timed from this call: the transition after a drawn T seconds, the
    /// boss check at T minus 5 (T = 60 gives 55), mode checks every 2 seconds, the first power-up
    /// check at 80 seconds, and the item and coin weights stepped over time.
    /// </summary>
    public void DefineParameters()
    {
        ChooseTimeChangeScenery();
        Invoke("Transition", timeChangeScenery);
        // Recorded so DefineParametersRevive can work out how much of this wait is left.
        timeHappenedChangeScenery = Time.timeSinceLevelLoad;
        Invoke("EvaluateGameplay", 2);
        Invoke("EvaluatePowerUps", 80);
        Invoke("EvaluateBoss", timeChangeScenery - 5);
        DesnecessauroController.instance.ChangeVelocity();
        // At 40 seconds {0, 71} allows no tall items (no roll is below 0), 70% medium and 30%
        // short; at 50 seconds {21, 81} gives 20/60/20.
        StartCoroutine(ChangeWeightItems(40, new int[] { 0, 71 }));
        StartCoroutine(ChangeWeightItems(50, new int[] { 21, 81 }));
        StartCoroutine(ChangeWeightCoinItems(38, new int[] { 2, 0 }));
        StartCoroutine(ChangeWeightCoinItems(52, new int[] { 4, 0 }));

        // Each call adds 2 when its time arrives, so after 145 seconds the chance of coins between
        // obstacles has risen by 8 in 10.
        StartCoroutine(ChangeWeightCoinsBetweenItems(35, 2));
        StartCoroutine(ChangeWeightCoinsBetweenItems(65, 2));
        StartCoroutine(ChangeWeightCoinsBetweenItems(105, 2));
        StartCoroutine(ChangeWeightCoinsBetweenItems(145, 2));
    }

    /// <summary>
    /// Shorter schedule: a boss check after 2 to 5 seconds and a power-up check at 15 seconds. The
    /// final weights are set at once (a zero wait still takes a frame), and the coin chance rises
    /// by 3, 2 and 3 at 10, 50 and 130 seconds.
    /// </summary>
    public void DefineParametersPowerUp()
    {
        Invoke("EvaluateBoss", Random.Range(2f, 5f));
        Invoke("EvaluateGameplay", 1);
        Invoke("EvaluatePowerUps", 15);

        StartCoroutine(ChangeWeightItems(0 , new int[] { 21, 81 }));
        StartCoroutine(ChangeWeightCoinItems(0, new int[] { 4, 0 }));

        StartCoroutine(ChangeWeightCoinsBetweenItems(10, 3));
        StartCoroutine(ChangeWeightCoinsBetweenItems(50, 2));
        StartCoroutine(ChangeWeightCoinsBetweenItems(130, 3));
    }

    /// <summary>
    /// Resumes after a revive in coin mode and keeps the old transition time if more than 4 seconds
    /// of it remain; otherwise it draws 5 to 10 seconds. It does not schedule EvaluateBoss.
    /// </summary>
    public void DefineParametersRevive()
    {
        // Remaining time = due time minus now; with T = 60 scheduled at 100, at 150 it is 10, so
        // the transition comes in 10 seconds; at 158 it is 2, so a random 5 to 10 is used.
        float revive = ((timeChangeScenery + timeHappenedChangeScenery) - Time.timeSinceLevelLoad) > 4 ? ((timeChangeScenery + timeHappenedChangeScenery) - Time.timeSinceLevelLoad) : Random.Range(5f, 10f);
        Debug.Log(revive);
        Invoke("SpawnItems", 1);
        Invoke("Transition", revive);
        Invoke("EvaluateGameplay", 1f);
        Invoke("EvaluatePowerUps", Random.Range(timeSpawnPowerUps[0], timeSpawnPowerUps[1]));
        gameplayType = "Coins";
        DesnecessauroController.instance.ChangeVelocity();
    }

    /// <summary>
    /// Replaces the array reference after the delay, so of several pending calls the one that
    /// finishes last wins.
    /// </summary>
    IEnumerator ChangeWeightItems(float time, int[] weight)
    {
        yield return new WaitForSeconds(time);
        weightRandomItems = weight;
    }

    IEnumerator ChangeWeightCoinItems(float time, int[] weight)
    {
        yield return new WaitForSeconds(time);
        weightRandomItemsWithCoins = weight;
    }

    /// <summary>
    /// Adds rather than assigns, so the calls add up.
    /// </summary>
    IEnumerator ChangeWeightCoinsBetweenItems(float time, int weight)
    {
        yield return new WaitForSeconds(time);
        weightRandomCoinsBetweenItems += weight;
    }

    #region Functions to spawn elements in fow
    /// <summary>
    /// Activates the first inactive walk piece at the cursor and advances the cursor; if all pieces
    /// are active nothing is placed this tick. It reads currentScenery on every run, so after
    /// ChangeScenery it uses the new pool and period.
    /// </summary>
    void SpawnGroundWalk()
    {
        for (int i = 0; i < scenery[currentScenery].groundWalk.Count; i++)
        {
            if (!scenery[currentScenery].groundWalk[i].activeSelf)
            {
                scenery[currentScenery].groundWalk[i].transform.localPosition = new Vector3(currentXGroundWalk, scenery[currentScenery].positionSpawnY[0], 0);
                scenery[currentScenery].groundWalk[i].SetActive(true);
                currentXGroundWalk += scenery[currentScenery].xIncreaseGroundWalk;
                break;
            }
        }

        Invoke("SpawnGroundWalk", scenery[currentScenery].timeSpawnGroundWalk);
    }

    /// <summary>
    /// Same pattern as SpawnGroundWalk for the grounds pool, at y from positionSpawnY[1].
    /// </summary>
    void SpawnGround()
    {
        for (int i = 0; i < scenery[currentScenery].grounds.Count; i++)
        {
            if (!scenery[currentScenery].grounds[i].activeSelf)
            {
                scenery[currentScenery].grounds[i].transform.localPosition = new Vector3(currentXGround, scenery[currentScenery].positionSpawnY[1], 0);
                scenery[currentScenery].grounds[i].SetActive(true);
                currentXGround += scenery[currentScenery].xIncreaseGround;
                break;
            }
        }

        Invoke("SpawnGround", scenery[currentScenery].timeSpawnGround);
    }

    /// <summary>
    /// Same pattern for layer01 at positionSpawnY[2]; when randomLayer01 is set, the step is a
    /// random float between the x and y of xIncreaseLayer01Random.
    /// </summary>
    void SpawnLayer01()
    {
        for (int i = 0; i < scenery[currentScenery].layer01.Count; i++)
        {
            if (!scenery[currentScenery].layer01[i].activeSelf)
            {
                scenery[currentScenery].layer01[i].transform.localPosition = new Vector3(currentXLayer01, scenery[currentScenery].positionSpawnY[2], 0);
                scenery[currentScenery].layer01[i].SetActive(true);
                if (scenery[currentScenery].randomLayer01)
                {
                    currentXLayer01 += Random.Range(scenery[currentScenery].xIncreaseLayer01Random.x, scenery[currentScenery].xIncreaseLayer01Random.y);
                }
                else
                {
                    currentXLayer01 += scenery[currentScenery].xIncreaseLayer01;
                }
                break;
            }
        }

        Invoke("SpawnLayer01", scenery[currentScenery].timeSpawnLayer01);
    }

    /// <summary>
    /// Same pattern for layer02 at positionSpawnY[3].
    /// </summary>
    void SpawnLayer02()
    {
        for (int i = 0; i < scenery[currentScenery].layer02.Count; i++)
        {
            if (!scenery[currentScenery].layer02[i].activeSelf)
            {
                scenery[currentScenery].layer02[i].transform.localPosition = new Vector3(currentXLayer02, scenery[currentScenery].positionSpawnY[3], 0);
                scenery[currentScenery].layer02[i].SetActive(true);
                currentXLayer02 += scenery[currentScenery].xIncreaseLayer02;
                break;
            }
        }

        Invoke("SpawnLayer02", scenery[currentScenery].timeSpawnLayer02);
    }

    /// <summary>
    /// Same placement as the four spawn loops but without the break, so every inactive piece is
    /// placed end to end at once: three walk pieces from x = -4 with a step of 10 land at -4, 6 and
    /// 16, leaving the cursor at 26.
    /// </summary>
    void SpawnAllScenery()
    {
        backgrounds[currentScenery].SetActive(true);

        for (int i = 0; i < scenery[currentScenery].groundWalk.Count; i++)
        {
            if (!scenery[currentScenery].groundWalk[i].activeSelf)
            {
                scenery[currentScenery].groundWalk[i].transform.localPosition = new Vector3(currentXGroundWalk, scenery[currentScenery].positionSpawnY[0], 0);
                scenery[currentScenery].groundWalk[i].SetActive(true);
                currentXGroundWalk += scenery[currentScenery].xIncreaseGroundWalk;
            }
        }

        for (int i = 0; i < scenery[currentScenery].grounds.Count; i++)
        {
            if (!scenery[currentScenery].grounds[i].activeSelf)
            {
                scenery[currentScenery].grounds[i].transform.localPosition = new Vector3(currentXGround, scenery[currentScenery].positionSpawnY[1], 0);
                scenery[currentScenery].grounds[i].SetActive(true);
                currentXGround += scenery[currentScenery].xIncreaseGround;
            }
        }

        for (int i = 0; i < scenery[currentScenery].layer01.Count; i++)
        {
            if (!scenery[currentScenery].layer01[i].activeSelf)
            {
                scenery[currentScenery].layer01[i].transform.localPosition = new Vector3(currentXLayer01, scenery[currentScenery].positionSpawnY[2], 0);
                scenery[currentScenery].layer01[i].SetActive(true);
                if (scenery[currentScenery].randomLayer01)
                {
                    currentXLayer01 += Random.Range(scenery[currentScenery].xIncreaseLayer01Random.x, scenery[currentScenery].xIncreaseLayer01Random.y);
                }
                else
                {
                    currentXLayer01 += scenery[currentScenery].xIncreaseLayer01;
                }
            }
        }

        for (int i = 0; i < scenery[currentScenery].layer02.Count; i++)
        {
            if (!scenery[currentScenery].layer02[i].activeSelf)
            {
                scenery[currentScenery].layer02[i].transform.localPosition = new Vector3(currentXLayer02, scenery[currentScenery].positionSpawnY[3], 0);
                scenery[currentScenery].layer02[i].SetActive(true);
                currentXLayer02 += scenery[currentScenery].xIncreaseLayer02;
            }
        }
    }

    /// <summary>
    /// Dispatcher for the spawn chain: the branch it runs schedules the next call itself, and it
    /// returns without rescheduling while a transition is showing or a boss is in game.
    /// </summary>
    public void SpawnItems()
    {
        try
        {
            if (transitionInScene == true || GameController.instance.bossInGame == true)
            {
                return;
            }

            if (gameplayType.Equals("Normal"))
            {
                SpawnObstacles();
            }
            else if (gameplayType.Equals("Coins"))
            {
                SpawnGroupCoins();
            }
        }
        catch (System.Exception error)
        {
            // Any exception from either branch is logged and the chain retries after 1 second
            // instead of ending.
            Debug.LogError("Exceção: " + error.ToString());
            Invoke("SpawnItems", 1);
        }
    }

    /// <summary>
    /// Places nextObjectSpawn at the camera's x plus the offset, picks the following obstacle, may
    /// place coins between the two, and schedules the next call from the spacing between them.
    /// </summary>
    void SpawnObstacles()
    {
        // With the camera at 100 and an offset of 20 this is 120; a previous obstacle at 110 needs
        // more than 123, so the call polls again.
        float positionSpawn = Camera.main.transform.position.x + positionPlusSpawnCamera;
        // If currentObjectSpawn is null the check throws, the error is logged, and the spawn goes
        // ahead without waiting.
        try
        {
            if (positionSpawn <= positionSpawnAux || //<- Se a posição para spawnar o item é menor que a posição para spawnar o próximo item
                positionSpawn < currentObjectSpawn.transform.position.x + 13f || // <- Se a posição para spawnar o objeto é menor que a posição do último item mais 13
                positionSpawn < positionLastItem - 2f) // <- Se a posição de spawn é menor que a posição que o ultimo objeto foi spawnado menos 2
            {
                // Polls every 0.2 seconds until all three distance rules pass.
                Invoke("SpawnItems", 0.2f);
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
        
        // Cleared here and set again only if coins are placed between this pair.
        flagCoinsBetweenItems = false;
        countItemsSpawnAux += 1;

        nextObjectSpawn.transform.position = new Vector3(positionSpawn, nextObjectSpawn.transform.position.y);
        positionLastItem = positionSpawn;

        // A pending power-up goes on this obstacle only when no power-up is active and the
        // obstacle is not type 4; its coins are disabled and the power-up sits at the obstacle's
        // positionPowerUps point converted to world space.
        if (spawnPowerUp == true && GameController.instance.powerUp == false && nextObjectSpawn.itemType != 4)
        {
            spawnPowerUp = false;
            nextObjectSpawn.DisableCoins();
            powerUps[currentPowerUpSpawn].transform.position = nextObjectSpawn.transform.TransformPoint(new Vector3(nextObjectSpawn.positionPowerUps.x, nextObjectSpawn.positionPowerUps.y));
            powerUps[currentPowerUpSpawn].SetActive(true);
            float timeNextPowerUp = Random.Range(timeSpawnPowerUps[0], timeSpawnPowerUps[1]);
            Debug.Log("Tempo para o próximo power-up: " + timeNextPowerUp);
            Invoke("EvaluatePowerUps", timeNextPowerUp);
        }

        nextObjectSpawn.gameObject.SetActive(true);
        currentObjectSpawn = nextObjectSpawn;

        // Retries until the choice is non-null and does not repeat type 1, 22 or 4 right after the
        // same type; each outer retry reruns the inner loops, so all four rules hold together at
        // exit.
        do
        {
            do
            {
                do
                {
                    do
                    {
                        nextObjectSpawn = ChooseItem();
                    }

                    while (nextObjectSpawn == null);
                }

                while (currentObjectSpawn.itemType == 1 && nextObjectSpawn.itemType == 1);
            }

            while (currentObjectSpawn.itemType == 22 && nextObjectSpawn.itemType == 22);
        }

        while (currentObjectSpawn.itemType == 4 && nextObjectSpawn.itemType == 4);

        nextObjectSpawn.Coin(weightRandomItemsWithCoins[0], weightRandomItemsWithCoins[1]);

        // Velocity 10 and a drawn time of 1.5 give spaceSpawnItems = 15. A gap of 4 with lengths 6
        // and 4 gives 3 + 2 + 4 = 9 units, so the next call comes after 0.9 seconds; the drawn
        // time only caps the coin size.
        float timeSpawnItemFoward = Random.Range(timeSpawnItems[0], timeSpawnItems[1]);
        float spaceSpawnItems = DesnecessauroController.instance.velocity * timeSpawnItemFoward;
        float lenghtSpaceItem = Random.Range(lenghtSpawnItems[0], lenghtSpawnItems[1]);
        float lenghtItems = currentObjectSpawn.length / 2 + nextObjectSpawn.length / 2;
        float spaceObject = lenghtSpaceItem + lenghtItems;

        float timeToSpawnNextObstacle = spaceObject / DesnecessauroController.instance.velocity;

        // The next spawn must be 3 to 5 units past this obstacle.
        positionSpawnAux = currentObjectSpawn.transform.position.x + Random.Range(3f, 5f);

        // Coins go between the pair only if neither obstacle carries coins, neither is type 4, and
        // the weighted roll passes.
        if (currentObjectSpawn.hasCoin == false && nextObjectSpawn.hasCoin == false && Random.Range(0, 10) < weightRandomCoinsBetweenItems && currentObjectSpawn.itemType != 4 && nextObjectSpawn.itemType != 4)
        {
            if (GameController.instance.magnetCoin == false)
            {
                for (int i = 0; i < groupCoins.Count; i++)
                {
                    GroupCoins group = groupCoins[i].GetComponent<GroupCoins>();
                    // Only groups shorter than 60% of spaceSpawnItems fit: 15 allows sizes under
                    // 9. The first free fitting pooled group is used, and if none is free nothing
                    // is placed.
                    if (group.size < spaceSpawnItems * 0.6f)
                    {
                        if (!groupCoins[i].activeSelf)
                        {
                            // Half of spaceObject past the current obstacle, keeping the group's
                            // own y.
                            float position = spaceObject / 2;
                            groupCoins[i].transform.position = new Vector3((currentObjectSpawn.transform.position.x + position), groupCoins[i].transform.position.y);
                            groupCoins[i].SetActive(true);
                            flagCoinsBetweenItems = true;
                            sizeLastGroupCoinsBetweenItems = group.size;
                            break;
                        }
                    }
                }
            }
            else
            {
                // While the magnet is on, a fresh copy of a randomly picked fitting prefab is used
                // instead of the pool.
                List<GameObject> groupCoinsAux = new List<GameObject>();
                for (int i = 0; i < prefabGroupCoins.Length; i++)
                {
                    if (prefabGroupCoins[i].GetComponent<GroupCoins>().size < spaceSpawnItems * 0.6f)
                    {
                        groupCoinsAux.Add(prefabGroupCoins[i]);
                    }
                }

                if (groupCoinsAux.Count > 0)
                {
                    int random = Random.Range(0, groupCoinsAux.Count);
                    GameObject newGroupCoins = Instantiate(groupCoinsAux[random]);
                    float position = spaceObject / 2;
                    newGroupCoins.transform.position = new Vector3((currentObjectSpawn.transform.position.x + position), groupCoinsAux[random].transform.position.y);
                    newGroupCoins.SetActive(true);
                    flagCoinsBetweenItems = true;
                    sizeLastGroupCoinsBetweenItems = newGroupCoins.GetComponent<GroupCoins>().size;
                    Destroy(newGroupCoins, 5); // <- Destroy o grupo de moedas criado depois de 5 segundos         
                }
            }
        }

        Invoke("SpawnItems", timeToSpawnNextObstacle);
    }

    /// <summary>
    /// Places one coin group ahead of the camera, from the pool normally or as a fresh copy while
    /// the magnet is on, and schedules the next call from the group's size.
    /// </summary>
    void SpawnGroupCoins()
    {
        if (GameController.instance.magnetCoin == false)
        {
            int random;
            int count = 0;
            // Up to Count random probes with repeats, so a free group can be missed even when one
            // exists, which leads to the fallback delay below.
            do
            {
                random = Random.Range(0, groupCoins.Count);
                count++;
            }

            while (groupCoins[random].activeSelf == true && count < groupCoins.Count);

            if (!groupCoins[random].activeSelf)
            {
                float positionSpawn;
                // After coins between obstacles, an extra random gap keeps the two groups apart.
                if (flagCoinsBetweenItems == true)
                {
                    positionSpawn = Camera.main.transform.position.x + positionPlusSpawnCamera + Random.Range(lengthSpawnCoins[0], lengthSpawnCoins[1]);
                }
                else
                {
                    positionSpawn = Camera.main.transform.position.x + positionPlusSpawnCamera;
                }

                // Same polling rules as SpawnObstacles, except that reaching the last obstacle's x
                // is enough, with no 13-unit margin.
                if (positionSpawn <= positionSpawnAux || //<- Se a posição para spawnar o item é menor que a posição para spawnar o próximo item
                    positionSpawn <= currentObjectSpawn.transform.position.x || // <- Se a posição para spawnar o objeto é menor que a posição do último item
                    positionSpawn < positionLastGroupCoins - 2f) // <- Se a posição de spawn é menor que a posição que o ultimo objeto foi spawnado menos 2
                {
                    Invoke("SpawnItems", 0.2f);
                    return;
                }

                countItemsSpawnAux += 1;

                groupCoins[random].transform.position = new Vector3(positionSpawn, groupCoins[random].transform.position.y);
                groupCoins[random].SetActive(true);
                positionLastGroupCoins = positionSpawn;
                float size = groupCoins[random].GetComponent<GroupCoins>().size;
                float timeToSpawnNextObstacle = (size + Random.Range(6f, 8f)) / DesnecessauroController.instance.velocity;
                // Size 8, gap 4 and velocity 10 give (4 + 4) / 10 = 0.8 seconds until the next
                // call.
                float timeToSpawnNextObstacle2 = (size / 2 + Random.Range(lengthSpawnCoins[0], lengthSpawnCoins[1])) / DesnecessauroController.instance.velocity;

                Invoke("SpawnItems", timeToSpawnNextObstacle2);
                // The next spawn must clear this group's end by 3 units: a group at 120 with size
                // 8 sets 131.
                positionSpawnAux = groupCoins[random].transform.position.x + size + 3;
            }
            else
            {
                // Every probe hit an active group; the call retries after a normal spawn interval.
                Invoke("SpawnItems", Random.Range(timeSpawnItems[0], timeSpawnItems[1]));
            }
        }
        else
        {
            int i = Random.Range(0, prefabGroupCoins.Length);

            float positionSpawn;

            if(flagCoinsBetweenItems == true)
            {
                // The magnet branch uses a fixed 5 to 9 extra gap instead of lengthSpawnCoins.
                positionSpawn = Camera.main.transform.position.x + positionPlusSpawnCamera + Random.Range(5f, 9f);
            }
            else
            {
                positionSpawn = Camera.main.transform.position.x + positionPlusSpawnCamera;
            }

            if (positionSpawn <= positionSpawnAux || //<- Se a posição para spawnar o item é menor que a posição para spawnar o próximo item
                positionSpawn <= currentObjectSpawn.transform.position.x || // <- Se a posição para spawnar o objeto é menor que a posição do último item
                positionSpawn < positionLastGroupCoins - 2f) // <- Se a posição de spawn é menor que a posição que o ultimo objeto foi spawnado menos 2
            {
                Invoke("SpawnItems", 0.2f);
                return;
            }

            countItemsSpawnAux += 1;

            GameObject newGroupCoins = Instantiate(prefabGroupCoins[i]);
            newGroupCoins.transform.position = new Vector3(positionSpawn, prefabGroupCoins[i].transform.position.y);
            newGroupCoins.SetActive(true);
            Destroy(newGroupCoins, 5); // <- Destroy o grupo de moedas criado depois de 5 segundos
            positionLastGroupCoins = positionSpawn;
            float size = newGroupCoins.GetComponent<GroupCoins>().size;
            float timeToSpawnNextObstacle2 = (size / 2 + Random.Range(lengthSpawnCoins[0], lengthSpawnCoins[1])) / DesnecessauroController.instance.velocity;

            Invoke("SpawnItems", timeToSpawnNextObstacle2);
            positionSpawnAux = newGroupCoins.transform.position.x + size + 3;
        }

        // Reached only after a completed spawn or the fallback; the polling returns keep the flag,
        // so the extra gap is drawn again on the retry.
        flagCoinsBetweenItems = false;
    }    

    /// <summary>
    /// Places the first free shot of the current pool 15 units right of the camera at a random y;
    /// if all four are active this tick places none. Runs every 2 to 3 seconds until
    /// DisableAttackBoss or DesnecessauroDeath cancels it.
    /// </summary>
    void SpawnPowerBall()
    {
        for (int i = 0; i < powerBalls[currentPowerBall].Count; i++)
        {
            if (!powerBalls[currentPowerBall][i].activeSelf)
            {
                powerBalls[currentPowerBall][i].transform.position = new Vector3(Camera.main.transform.position.x + 15, Random.Range(positionYSpawnLaserBall[0], positionYSpawnLaserBall[1]));
                powerBalls[currentPowerBall][i].SetActive(true);
                break;
            }
        }

        Invoke("SpawnPowerBall", Random.Range(2f, 3f));
    }
    #endregion

    /// <summary>
    /// Arguments are delays in seconds; the gift is always scheduled, while a zero for the
    /// animation change or exit skips that call. Transition only goes on if bossInGame is false
    /// when it fires; otherwise it sets waitingBoss and stops.
    /// </summary>
    public void BossDeath(float timeGift, float timeChangeAnimation, float timeOutScene, float timeTransition, float timeSpawn, float timeEvaluate)
    {
        timeWhenBossDie = Time.time;
        DisableAttackBoss();
        boss.Invoke("DropGift", timeGift);
        if(timeChangeAnimation != 0)
        {
            boss.Invoke("ChangeAnimation", timeChangeAnimation);
        }
        if(timeOutScene != 0)
        {
            boss.Invoke("OutScene", timeOutScene);
        }
        gameplayType = "Coins";
        Invoke("Transition", Random.Range(timeTransition, timeTransition + 1));
        Invoke("EvaluateGameplay", timeEvaluate);
    }

    /// <summary>
    /// Stops both of the boss's attack chains: the shots scheduled here and the boss's own
    /// DropObstacle.
    /// </summary>
    public void DisableAttackBoss()
    {
        CancelInvoke("SpawnPowerBall");
        boss.CancelInvoke("DropObstacle");
    }

    /// <summary>
    /// Every roll from 1 to 100 falls into one of the three branches, so a null result comes only
    /// from the chosen pool having no free item. A roll of 50 with weights {21, 81} picks medium.
    /// </summary>
    Items ChooseItem()
    {
        int random = Random.Range(1, 101);

        if (random > 0 && random < weightRandomItems[0])
        {
            return ChooseTallItem();
        }
        else if (random >= weightRandomItems[0] && random < weightRandomItems[1])
        {
            return ChooseMediumItem();
        }
        else if(random >= weightRandomItems[1])
        {
            return ChooseShortItem();
        }
        return null;
    }

    /// <summary>
    /// Probes random indices, with repeats, up to the pool's size and returns the first inactive
    /// item found, or null. An empty pool makes the index access throw.
    /// </summary>
    Items ChooseTallItem()
    {
        int count = 0;
        int id;
        do
        {
            id = Random.Range(0, scenery[currentScenery].tallItems.Count);
            count++;

        }

        while (count < scenery[currentScenery].tallItems.Count && scenery[currentScenery].tallItems[id].gameObject.activeSelf == true);

        if (scenery[currentScenery].tallItems[id].gameObject.activeSelf == false)
        {
            return scenery[currentScenery].tallItems[id];
            
        }
        return null;
    }

    /// <summary>
    /// Same probe as ChooseTallItem over mediumItems.
    /// </summary>
    Items ChooseMediumItem()
    {
        int count = 0;
        int id;
        do
        {
            id = Random.Range(0, scenery[currentScenery].mediumItems.Count);
            count++;

        }

        while (count < scenery[currentScenery].mediumItems.Count && scenery[currentScenery].mediumItems[id].gameObject.activeSelf == true);

        if (scenery[currentScenery].mediumItems[id].gameObject.activeSelf == false)
        {
            return scenery[currentScenery].mediumItems[id];
        }
        return null;
    }

    /// <summary>
    /// Same probe as ChooseTallItem over shortItems.
    /// </summary>
    Items ChooseShortItem()
    {
        int count = 0;
        int id;
        do
        {
            id = Random.Range(0, scenery[currentScenery].shortItems.Count);
            count++;
        }

        while (count < scenery[currentScenery].shortItems.Count && scenery[currentScenery].shortItems[id].gameObject.activeSelf == true);

        if (scenery[currentScenery].shortItems[id].gameObject.activeSelf == false)
        {
            return scenery[currentScenery].shortItems[id];            
        }
        return null;
    }

    void SpawnWallMovie()
    {
        // Only scenery 3 reschedules the wall; ChangeScenery starts it when entering scenery 3.
        if (currentScenery == 3) // Muro do Zoo
        {
            // Turning the wall off and on again re-enables it at its new position 30 units ahead
            // of the camera.
            wallMovie.SetActive(false);
            wallMovie.transform.position = new Vector2(Camera.main.transform.position.x + 30, wallMovie.transform.position.y);
            wallMovie.SetActive(true);
            // Keeps items off the wall: a camera at 200 puts the wall at 230, and no spawn may
            // come before 245.
            positionSpawnAux = wallMovie.transform.position.x + 15;

            Invoke("SpawnWallMovie", Random.Range(6f, 20f));
        }
    }

    /// <summary>
    /// On the first visit to a scenery, coin weights drop to {0, 0} after one frame and return to
    /// {4, 0} after 10 seconds, so the first obstacles there carry Coin(0, 0).
    /// </summary>
    void ChangeWeightItemsWithCoinsScenery(int currentSceneryAux)
    {
        sceneryViseted[currentSceneryAux] = true;
        StartCoroutine(ChangeWeightCoinItems(0, new int[] { 0, 0 }));
        StartCoroutine(ChangeWeightCoinItems(10, new int[] { 4, 0 }));
    }

    /// <summary>
    /// Swaps to nextScenery. The wall and pooled coins are cleared first, the cursors are moved
    /// just behind the player so the new scenery lays out from there, the new pools are filled, and
    /// flagBossScenery is cleared so the new scenery can have its own boss.
    /// </summary>
    public void ChangeScenery()
    {
        wallMovie.SetActive(false);
        for(int i = 0; i < groupCoins.Count; i++)
        {
            groupCoins[i].SetActive(false);
        }

        currentXGroundWalk = currentXGround = currentXLayer01 = currentXLayer02 = DesnecessauroController.instance.transform.position.x - 4f;

        scenery[currentScenery].gameObject.SetActive(false);

        currentScenery = nextScenery;

        if (!sceneryViseted[currentScenery])
        {
            ChangeWeightItemsWithCoinsScenery(currentScenery);
        }

        // nextScenery already equals currentScenery here.
        sceneryRandomVisited[nextScenery] = true;

        scenery[currentScenery].gameObject.SetActive(true);

        SpawnAllScenery();

        if (currentScenery == 3)
        {
            Invoke("SpawnWallMovie", Random.Range(5f, 10f));
        }

        nextScenery = ChooseScenery();

        // Chooses the first obstacle from the new scenery's pools, with no coins, retrying as
        // SpawnObstacles does while the probe meets an active item, so the next item is never null.
        do
        {
            nextObjectSpawn = ChooseItem();
        }
        while (nextObjectSpawn == null);
        nextObjectSpawn.GetComponent<Items>().Coin(0, 0);

        countTransitions++;
        flagBossScenery = false;
    }

    void ChooseTimeChangeScenery() // Escolhe o tempo ATUAL para mudar o cenário
    {
        // Float Random.Range, so both bounds can be drawn.
        timeChangeScenery = Random.Range(timeChangeSceneryMinMax[0], timeChangeSceneryMinMax[1]);
        Debug.Log("Tempo para próximo cenário: " + timeChangeScenery);
    }

    /// <summary>
    /// Cycles in order regardless of visits: with five sceneries, 4 is followed by 0.
    /// </summary>
    int ChooseScenery()
    {
        int next;
        if(currentScenery == scenery.Length - 1)
        {
            next = 0;
        }
        else
        {
            next = currentScenery + 1;
        }

        return next;   
    }

    /// <summary>
    /// Plays the transition, schedules the next one and its boss check 5 seconds earlier, and
    /// switches to coin mode; if a boss is in game it only sets waitingBoss and schedules nothing.
    /// </summary>
    void Transition()
    {
        if(GameController.instance.bossInGame == true)
        {
            waitingBoss = true;
            return;
        }

        transition.ActiveTransition();

        ChooseTimeChangeScenery();
        Invoke("Transition", timeChangeScenery);
        timeHappenedChangeScenery = Time.timeSinceLevelLoad;
        Invoke("EvaluateBoss", timeChangeScenery - 5);
        ChangeGameplay("Coins");
    }

    /// <summary>
    /// Walks backward so removals do not skip entries; groups that are active at that moment leave
    /// the pool and are no longer reused or reset here.
    /// </summary>
    public void CheckCoinsForRevive()
    {
        for(int i = groupCoins.Count - 1; i >= 0; i--)
        {
            if (groupCoins[i].activeSelf == true)
            {
                groupCoins.Remove(groupCoins[i]);
            }
        }
    }

    /// <summary>
    /// Does nothing while the player's death flag is set.
    /// </summary>
    public void RefreshListCoins()
    {
        if (DesnecessauroController.instance.death == true)
        {
            return;
        }

        StartCoroutine(RefreshListCoinsCourotine());
    }
    /// <summary>
    /// Finds the "Coins" container by name, destroys each pooled group one per frame, clears the
    /// list, then rebuilds three per prefab one per frame; if the container is missing, the parent
    /// assignment throws.
    /// </summary>
    IEnumerator RefreshListCoinsCourotine()
    {
        GameObject coins = null;
        foreach (Transform child in transform)
        {
            if (child.name == "Coins")
            {
                coins = child.gameObject;
                break;
            }
        }

        for(int i = 0; i < groupCoins.Count; i++)
        {
            Destroy(groupCoins[i]);
            yield return new WaitForEndOfFrame();
        }

        groupCoins.Clear();

        for (int i = 0; i < prefabGroupCoins.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                GameObject obj = Instantiate(prefabGroupCoins[i]);
                obj.SetActive(false);
                obj.transform.position = prefabGroupCoins[i].transform.position;
                obj.transform.parent = coins.transform;
                groupCoins.Add(obj);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    #region check Power-Ups
    /// <summary>
    /// Drops the pending spawn call and DefineParameters, switches to 0.2 to 0.3 second spawn
    /// times, and spawns at once; the previous times are not saved.
    /// </summary>
    public void PowerUpBananaBegin()
    {
        CancelInvoke("SpawnItems");
        CancelInvoke("DefineParameters");
        activeCoinsWithoutTime = true;
        timeSpawnItems = new float[] { 0.2f, 0.3f };
        SpawnItems();
    }

    /// <summary>
    /// Sets a fixed 1 to 1.8 second range and the saved pair to match, instead of restoring the
    /// times that were in use before.
    /// </summary>
    public void PowerUpBananaEnd()
    {
        timeSpawnItemsAux1 = 1;
        timeSpawnItemsAux2 = 1.8f;
        timeSpawnItems = new float[] { 1, 1.8f };
    }
    #endregion

    /// <summary>
    /// Cancels this class's spawn, mode, transition, boss and wall chains and the boss's obstacle
    /// drops, but not the layer loops or EvaluatePowerUps; active shots of the current pool get the
    /// "Catch" trigger and an in-game boss gets "OutScene".
    /// </summary>
    public void DesnecessauroDeath()
    {
        CancelInvoke("SpawnPowerBall");
        CancelInvoke("EvaluateGameplay");
        CancelInvoke("Transition");
        CancelInvoke("EvaluateBoss");
        CancelInvoke("SpawnWallMovie");
        CancelInvoke("SpawnItems");
        boss.CancelInvoke("DropObstacle");
        HUD.instance.laser.SetActive(false);
        for (int i = 0; i < powerBalls[currentPowerBall].Count; i++)
        {
            if (powerBalls[currentPowerBall][i].activeSelf == true)
            {
                powerBalls[currentPowerBall][i].GetComponent<Animator>().SetTrigger("Catch");
            }
        }

        if(GameController.instance.bossInGame == true)
        {
            boss.animator.SetTrigger("OutScene");
        }
    }

    #region Power-Up Invincibility
    /// <summary>
    /// Saves the current range and uses 0.4 to 0.6 seconds; a second call before End saves 0.4 and
    /// 0.6, so End would restore those.
    /// </summary>
    public void PowerUpInvincibilityBegin()
    {
        timeSpawnItemsAux1 = timeSpawnItems[0];
        timeSpawnItemsAux2 = timeSpawnItems[1];
        timeSpawnItems = new float[] { 0.4f, 0.6f };
    }

    public void PowerUpInvincibilityEnd()
    {
        // Restores the saved pair as a new array.
        timeSpawnItems = new float[] { timeSpawnItemsAux1, timeSpawnItemsAux2 };
    }
    #endregion
}
