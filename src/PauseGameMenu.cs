/*
 * Pauses the game when the menu is enabled: it switches the mixer to the paused snapshot, sets the
 * controller's pause flag and stops time. Resuming takes two calls. ResumeGameButton restores the
 * default snapshot and starts the Hide animation, and ResumeGame restores time and deactivates the
 * menu. LoadNextScene saves player data and resets the snapshot before loading another scene.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class PauseGameMenu : MonoBehaviour {

	public static PauseGameMenu instance;

	public Text gamePaused, resume, restart;
	public AudioMixerSnapshot defaultSnapshot,pausedSnapshot;

	/// <summary>
	/// The near-zero duration makes snapshot switches effectively instant.
	/// </summary>
	float snapshotTransitionTime = 0.0001f;

	void Awake(){
		instance = this;
	}

	void OnEnable(){
		AdManager.instance.ShowBanner ();

		//Update UI Text
		gamePaused.text = MultipleLanguageDatabase.database.gamePaused;
		resume.text = MultipleLanguageDatabase.database.resume;
		restart.text = MultipleLanguageDatabase.database.restart;

		pausedSnapshot.TransitionTo(snapshotTransitionTime);

		GameController.instance.pause = true;
		Time.timeScale = 0;
		SoundManager.instance.PlaySoundFX (SoundManager.FXClipsType.HUD_SHOW);

	}

	public void ResumeGameButton(){		
		defaultSnapshot.TransitionTo(snapshotTransitionTime);
		SoundManager.instance.PlaySoundFX (SoundManager.FXClipsType.HUD_HIDE);
		GetComponent<Animator> ().SetTrigger ("Hide");
		AdManager.instance.HideBanner ();
	}

	public void ResumeGame(){
		// Time stays frozen while a tutorial that pauses the game is active, though the pause flag
		// is still cleared.
		if (Tutorial.instance == null || !Tutorial.instance.pauseGame) {
			Time.timeScale = 1;
		}
		GameController.instance.pause = false;
		gameObject.SetActive (false);
	}

	public void LoadNextScene(string sceneName){
		if(AdManager.instance != null){
			AdManager.instance.ShowInterstitial();
		}

		//save player data
		PlayerDataControll.instance.SaveData ();

		defaultSnapshot.TransitionTo(snapshotTransitionTime);
		LoadScene.instance.Load (sceneName);
	}

}
