/*
 * Gives a run power-up that works only once, plus a switch for the game state. Start stores this
 * instance in the static menu field and hides the button after GameController's wait time.
 * PowerUpRun cancels GenerateLevel's pending SpawnItems and Transition calls, hides the button and
 * starts the run.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {

    public static MenuController menu;
    public Button powerUpRun;
    public bool powerUpRunActive = true;

    public Text btInvincibility;

    void Start() {
        menu = this;

        Invoke("DisableButtonRun", GameController.instance.timeWaitPowerUpRun);
    }

    void DisableButtonRun() {
        powerUpRun.gameObject.SetActive(false);
    }

    public void PowerUpRun(float distance) {
        if (powerUpRunActive) {

            GenerateLevel.instance.CancelInvoke("SpawnItems");
            GenerateLevel.instance.CancelInvoke("Transition");

            DisableButtonRun();
            DesnecessauroController.instance.StartPowerUpRun(distance);
            powerUpRunActive = false;
        }
    }

    /// <summary>
    /// Any state other than "Play", not only "NADA", is switched to "Play".
    /// </summary>
    public void ChangeInvincibility() {
        if (GameController.instance.gameState == "Play") {
            GameController.instance.gameState = "NADA";
            btInvincibility.text = "MORTE DESATIVADA";
        }
        else {
            GameController.instance.gameState = "Play";
            btInvincibility.text = "MORTE ATIVADA";
        }
    }

}
