/*
 * Runs the first-play tutorial: Start destroys it when the player data marks the tutorial as done,
 * and otherwise shows the tutorial obstacles and HUD. Trigger colliders report numbered
 * checkpoints through Collision, and each checkpoint pauses time, shows an instruction and
 * highlights the left or right button for a jump or a dash. Pressing either tutorial button
 * forwards the matching action to the player controller and resumes the game. The final checkpoint
 * ends the tutorial and hands input back to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public static Tutorial instance;
    public Image imageLeft, imageRight;
    public Text textTutorial;
    /// <summary>
    /// Index of the last checkpoint reported through Collision.
    /// </summary>
    public int currentCollider;

    /// <summary>
    /// One flag per checkpoint, so each checkpoint fires once; the array needs an entry for every
    /// index passed to Collision.
    /// </summary>
    public bool[] collidersTriggered;
    public bool pauseGame;

    public GameObject gameObjectObstacles, gameObjectHUDTutorial;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        if (PlayerDataControll.instance.tutorial)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObjectObstacles.SetActive(true);
            gameObjectHUDTutorial.SetActive(true);
            DisableImages();
        }
    }

    private void JumpImage()
    {
        DisableImages();
        // With classic controls, jump is on the left button and otherwise on the right, matching
        // LeftButton and RightButton.
        if (PlayerDataControll.instance.classicControl)
        {
            imageLeft.gameObject.SetActive(true);
        }
        else
        {
            imageRight.gameObject.SetActive(true);
        }
    }

    private void DashImage()
    {
        DisableImages();
        // Dash sits on the opposite side from jump.
        if (!PlayerDataControll.instance.classicControl)
        {
            imageLeft.gameObject.SetActive(true);
        }
        else
        {
            imageRight.gameObject.SetActive(true);
        }
    }
    
    void DoubleJump()
    {
        PauseGame();
        JumpImage();
    }

    void DashJump()
    {
        PauseGame();
        DashImage();
    }

    private void DisableImages()
    {
        imageLeft.gameObject.SetActive(false);
        imageRight.gameObject.SetActive(false);
    }

    public void LeftButton()
    {
        // The non-classic layout puts the twist action on the left, and the classic layout puts
        // jump there.
        if (!PlayerDataControll.instance.classicControl)
        {
            DesnecessauroController.instance.TwistButton();
        }
        else
        {
            DesnecessauroController.instance.JumpButton();
        }
        // Any press resumes the game and hides the text and both hints.
        PlayGame();
    }

    public void RightButton()
    {
        if (PlayerDataControll.instance.classicControl)
        {
            DesnecessauroController.instance.TwistButton();
        }
        else
        {
            DesnecessauroController.instance.JumpButton();
        }
        PlayGame();
    }

    void PauseGame()
    {
        GameController.instance.pause = true;
        // A time scale of 0 freezes physics and scaled time until PlayGame sets it back to 1.
        Time.timeScale = 0;
        pauseGame = true;
    }

    void PlayGame()
    {
        textTutorial.gameObject.SetActive(false);
        GameController.instance.pause = false;
        Time.timeScale = 1;
        DisableImages();
        pauseGame = false;
    }

    public void Collision(int index)
    {
        if (!collidersTriggered[index])
        {
            // Every new index shows its instruction text, including the final one.
            currentCollider = index;
            SetTutorialText(index);
            // Checkpoints 0 to 5, 7 and 8 prompt a jump, and 6 and 9 prompt a dash; index 0 also
            // logs the Firebase tutorial-begin event.
            if (index == 0)
            {
                collidersTriggered[index] = true;
                PauseGame();
                JumpImage();
                Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialBegin);
            }
            else if (index == 1)
            {
                collidersTriggered[index] = true;
                PauseGame();
                JumpImage();
            }
            else if (index == 2)
            {
                collidersTriggered[index] = true;
                PauseGame();
                JumpImage();
            }
            else if (index == 3)
            {
                collidersTriggered[index] = true;
                PauseGame();
                JumpImage();
            }
            else if (index == 4)
            {
                collidersTriggered[index] = true;
                PauseGame();
                JumpImage();
            }
            else if (index == 5)
            {
                collidersTriggered[index] = true;
                PauseGame();
                JumpImage();
            }
            else if (index == 6)
            {
                collidersTriggered[index] = true;
                PauseGame();
                DashImage();
            }
            else if (index == 7)
            {
                collidersTriggered[index] = true;
                PauseGame();
                JumpImage();
            }
            else if (index == 8)
            {
                collidersTriggered[index] = true;
                PauseGame();
                JumpImage();
            }
            else if (index == 9)
            {
                collidersTriggered[index] = true;
                PauseGame();
                DashImage();
            }
            else if (index == 10)
            {
                // The last checkpoint does not pause: EnablePlayerInput runs after 0.2 s,
                // GenerateLevel.EndTutorial is called and the pause button reappears.
                DesnecessauroController.instance.Invoke("EnablePlayerInput", .2f);
                GenerateLevel.instance.EndTutorial();
                HUD.instance.pauseButton.gameObject.SetActive(true);
                Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete);
            }
        }
    }

    public void SetTutorialText(int instructionIndex)
    {
        textTutorial.gameObject.SetActive(true);
        // The instruction text is looked up by the same index as the checkpoint.
        textTutorial.text = MultipleLanguageDatabase.database.tutorialInstructions[instructionIndex];
        Debug.Log(instructionIndex);
        Debug.Log(MultipleLanguageDatabase.database.tutorialInstructions[instructionIndex]);
        Debug.Log(textTutorial.gameObject.activeSelf);
    }
}
