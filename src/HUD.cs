/*
 * Singleton in-game HUD that shows GameController's distance and coins each frame, charges and
 * drains a laser bar, and runs countdown bars for the laser and power-ups. It also offers a
 * starting boost that is paid with coins or requested through a reward video. The coin route ends
 * in PowerUpRun, which cancels GenerateLevel's pending calls and passes the distance to
 * DesnecessauroController. Awake reads PlayerDataControll.instance, so that object must already
 * exist.
 */
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Firebase.Analytics;

public class HUD : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, and other scripts reach the HUD through it.
	/// </summary>
	public static HUD instance;
	public Text distance, coins, diamonds;
	public GameObject laser;
	public Image laserBar;
	/// <summary>
	/// Charge fraction from 0 to 1; the bar's drawn width is this value times 296.
	/// </summary>
	public float laserBarSize;
	public bool laserLoaded;
	public Text laserText;
	public Button pauseButton;
	public GameObject pauseMenu;
	public GameObject powerUpRun;
	public Material grayShader;
	/// <summary>
	/// Guards PowerUpRun so the boost starts at most once per HUD instance.
	/// </summary>
	public bool powerUpRunActive = true;
	/// <summary>
	/// Coin price of the boost, which Awake also writes into the offer's label.
	/// </summary>
	ObscuredInt powerUpRunCost = 1000;
	public Text btInvincibility;

	public Image powerUpTimer;
	public Image powerUpTimerBar;
	public Sprite[] powerUpTimerSprites;
	/// <summary>
	/// Handle to the running countdown, so a new power-up can stop the old one first.
	/// </summary>
	IEnumerator powerUpTimerCoroutine;
	public Text textLeftControll;
	public Text textRightControll;
	public Animator animatorTutorial;

	void Awake() {
		instance = this;
		// The label is found by a fixed child path, so the offer's hierarchy must keep that shape.
		powerUpRun.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = powerUpRunCost.ToString();

		// The two labels swap with the control scheme: classic puts PULAR on the left and DASH on
		// the right.
		if(PlayerDataControll.instance.classicControl) {
			textLeftControll.text = "PULAR";
			textRightControll.text = "DASH";
		} else {
			textLeftControll.text = "DASH";
			textRightControll.text = "PULAR";
		}

		if(PlayerDataControll.instance.tutorial) {
			Invoke("HideTutorial", 10);
		}
	}

	void Update() {
		distance.text = GameController.instance.distance.ToString("0000 M");
		coins.text = GameController.instance.coins.ToString("x 000");

		// While the laser is not loaded, the charge drains at 0.1 per second. For example, a
		// charge of 0.5 drops to 0.3 after two seconds, and a further 0.5 makes 0.8, which is not
		// yet loaded. Reaching 1 or more clamps the charge to 1, marks it loaded, blinks the icon
		// and notifies DesnecessauroController.
		if(!laserLoaded) {
			if (laserBarSize < 1) {
				if (laserBarSize > 0) {
	                laserBarSize -= 0.1f * Time.deltaTime;
	            } else {
	                laserBarSize = 0;
	            }
			} else {
				laserBarSize = 1;
				laserLoaded = true;
				laser.GetComponent<Animator>().SetTrigger("Blink");
				DesnecessauroController.instance.CheckLaser();
	    	}
			// The width is only refreshed while the laser is charging.
			laserBar.rectTransform.sizeDelta = new Vector2(laserBarSize * 296, laserBar.rectTransform.sizeDelta.y);
		}
	}

	public void EnableDiamondHUD() {
		// The diamond count is set once here and is not refreshed in Update.
		diamonds.gameObject.transform.parent.gameObject.SetActive(true);
		diamonds.text = GameController.instance.diamonds.ToString("x 000");
	}

	public void HideTutorial() {
		animatorTutorial.SetTrigger("Hide");
	}

	/// <summary>
	/// This may push the charge above 1; the next Update clamps it when the laser is not loaded.
	/// </summary>
	public void AddLaserPower(float percentage) {
		laserBarSize += percentage;
	}

	public void ShowLaser(string textLaser) {
		// Empties the charge, restores the bar colors and re-enables charging in Update.
		laserBarSize = 0;
		laserBar.color = new Color32(51, 214, 241, 255);
		laserText.color = new Color32(0, 0, 0, 255);
		laser.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

		laserLoaded = false;
		laser.SetActive(true);
		laserText.text = textLaser.ToString();
	}

	public void HideLaser (float time) {
		StartCoroutine(HideLaserCoroutine(time));
	}

	/// <summary>
	/// Shrinks the bar from 296 to 0 over timeToMove seconds, then triggers Hide.
	/// </summary>
	IEnumerator HideLaserCoroutine (float timeToMove) {
		float t = 0;
	    while (t < 1) {
	    	t += Time.deltaTime / timeToMove;
			laserBar.rectTransform.sizeDelta = new Vector2(Mathf.Lerp(296, 0, t), laserBar.rectTransform.sizeDelta.y);
			yield return null;
	    }
		laser.GetComponent<Animator>().SetTrigger("Hide");
	}

	public void ShowPowerUpTimer(int powerUpId, float powerUpTime) {
		// powerUpId must be a valid index into powerUpTimerSprites.
		powerUpTimer.sprite = powerUpTimerSprites[powerUpId];
		powerUpTimer.gameObject.SetActive(true);

		// Stops any earlier countdown so two coroutines don't both write fillAmount.
		if(powerUpTimerCoroutine != null) {
			StopCoroutine(powerUpTimerCoroutine);
		}

		powerUpTimerBar.fillAmount = 1;
		powerUpTimerCoroutine = HidePowerUpTimerCoroutine(powerUpTime);
		StartCoroutine(powerUpTimerCoroutine);
	}

	IEnumerator HidePowerUpTimerCoroutine (float timeToMove) {
		float t = 0;
	    while (t < 1) {
	    	t += Time.deltaTime / timeToMove;
			powerUpTimerBar.fillAmount = (Mathf.Lerp(1, 0, t));
			yield return null;
	    }
		powerUpTimer.GetComponent<Animator>().SetTrigger("Hide");
	}

	public void PauseGame() {
		pauseMenu.SetActive(true);
	}

	public void ShowPowerUpRun() {
		// The offer appears only once the best distance is at least 1000. Child 0, the coin
		// option, greys out when coins are below the cost; child 1 greys out when no reward video
		// is ready. The offer closes itself after timeWaitPowerUpRun seconds.
		if(PlayerDataControll.instance.bestDistance >= 1000) {
			if (PlayerDataControll.instance.coins < powerUpRunCost) {
				powerUpRun.transform.GetChild(0).GetChild(0).transform.GetComponent<Image>().material = grayShader;
				powerUpRun.transform.GetChild(0).GetChild(1).transform.GetComponent<Image>().material = grayShader;
				powerUpRun.transform.GetChild(0).GetChild(1).transform.GetComponent<Button>().interactable = false;
			}

			if(!AdManager.instance.IsRewardVideoAvailable()) {
				powerUpRun.transform.GetChild(1).GetChild(0).transform.GetComponent<Image>().material = grayShader;
				powerUpRun.transform.GetChild(1).GetChild(1).transform.GetComponent<Image>().material = grayShader;
				powerUpRun.transform.GetChild(1).GetChild(1).transform.GetComponent<Button>().interactable = false;
			}

			powerUpRun.SetActive(true);
			Invoke("DisableButtonRun", GameController.instance.timeWaitPowerUpRun);
			Debug.Log("TEMPO: " + Time.time);
		}
	}

	void DisableButtonRun() {
		powerUpRun.GetComponent<Animator>().SetTrigger("Press");
	}

	public void PowerUpRun(float distance) {
		// Cancels GenerateLevel's scheduled SpawnItems and Transition calls and the pending
		// auto-close before handing the distance over.
		if(powerUpRunActive) {
			GenerateLevel.instance.CancelInvoke("SpawnItems");
			GenerateLevel.instance.CancelInvoke("Transition");
			DisableButtonRun();
			CancelInvoke("DisableButtonRun");

			DesnecessauroController.instance.StartPowerUpRun(distance);

			powerUpRunActive = false;
			SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.BANANA_SHOT);
		}
	}

	public void PowerUpRunCoin() {
		// Deducts the cost, starts a 1000-unit boost, and logs the spend to Firebase Analytics
		// with the cost as its value.
		if (PlayerDataControll.instance.coins >= powerUpRunCost) {
			PlayerDataControll.instance.coins -= powerUpRunCost;
			PowerUpRun(1000);
			FirebaseAnalytics.LogEvent(
				FirebaseAnalytics.EventSpendVirtualCurrency,
				new Parameter(
					FirebaseAnalytics.ParameterItemName, "Boost Inicial"),
					new Parameter(
						FirebaseAnalytics.ParameterVirtualCurrencyName, "Coins"),
						new Parameter(
							FirebaseAnalytics.ParameterValue, (long)powerUpRunCost));
		}
	}

	public void PowerUpRunVideoReward() {
		// Only requests the video and starts no run itself.
		AdManager.instance.ShowRewardVideo(AdManager.RewardType.SPECIAL_BANANA);
	}

	public void ChangeInvincibility() {
		// Toggles gameState between Play and NADA and relabels the button; any state other than
		// Play switches back to Play.
		if (GameController.instance.gameState == "Play") {
			GameController.instance.gameState = "NADA";
			btInvincibility.text = "MORTE DESATIVADA";
		} else {
			GameController.instance.gameState = "Play";
			btInvincibility.text = "MORTE ATIVADA";
		}
	}
}
