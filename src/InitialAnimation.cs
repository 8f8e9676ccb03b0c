/*
 * Runs the opening of a run: it drops a book at a set point, sets GameController's start flag,
 * makes the player jump, and removes itself. DropBook and StartGame are invoked by their names as
 * strings, so renaming them stops them silently.
 */
using UnityEngine;

public class InitialAnimation : MonoBehaviour {
	public Transform positionDropBook;
	public GameObject book;

	void DropBookAnimation() {
		// The book appears after 0.06 s and the game starts at 0.42 s; this object is destroyed
		// after 3 s in any case.
		Invoke("DropBook", 0.06f);
		Invoke("StartGame", 0.42f);
		Destroy(gameObject, 3);
	}

	void DropBook() {
		book.transform.position = positionDropBook.position;
		book.gameObject.SetActive(true);
	}

	void DesnecessauroJump() {
		DesnecessauroController.instance.JumpButton();
		
		// In the tutorial, input and camera follow turn on and the boost offer appears after half
		// a second.
		if(PlayerDataControll.instance.tutorial) {
			DesnecessauroController.instance.Invoke("EnablePlayerInput", 0.5f);
			DesnecessauroController.instance.cameraFollow = true;
			HUD.instance.Invoke("ShowPowerUpRun", 0.5f);
		}
	}

	void DisableBoss() {
		Destroy(book);
		// Destroys the book at once and this object 0.2 s later, then asks Unity to free assets
		// that are no longer referenced.
		Destroy(gameObject, 0.2f);
		Resources.UnloadUnusedAssets();
	}

	void StartGame() {
		GameController.instance.gameStart = true;
	}

	void PlaySoundFX() {
		// Integer Random.Range excludes 5, so each of the five intro clips has an equal chance.
		switch (Random.Range(0, 5)) {
			case 0:
				SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.COITADOSSAURO_INICIO_1);
				break;
			case 1:
				SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.COITADOSSAURO_INICIO_2);
				break;
			case 2:
				SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.COITADOSSAURO_INICIO_3);
				break;
			case 3:
				SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.COITADOSSAURO_INICIO_4);
				break;
			case 4:
				SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.COITADOSSAURO_INICIO_5);
				break;
		}
	}
}
