/*
 * Turns a released Escape key during gameplay into one back action that closes the topmost open
 * panel in a fixed priority order. The order is revive, then the game-over panel's present, alert,
 * store modals or store, and otherwise leaving to Menu. Outside game over, it resumes a paused
 * game or pauses a running one. GameOverMenu's children are read once in Start, so that menu must
 * exist before this component starts.
 */
using UnityEngine;

public class BackButtonGameplay : MonoBehaviour
{
	private GameObject reviveObject;

	private GameObject gameOverObject;

	private void Start()
	{
		// Children 1 and 2 of GameOverMenu are taken as the revive and game-over panels, so
		// reordering them in the hierarchy changes which panel each branch checks.
		reviveObject = GameOverMenu.instance.transform.GetChild(1).gameObject;
		gameOverObject = GameOverMenu.instance.transform.GetChild(2).gameObject;
	}

	private void Update()
	{
		// Nothing happens unless Escape was released, LoadScene exists with its first child
		// inactive, and GameOverMenu allows back.
		if (!Input.GetKeyUp(KeyCode.Escape) || LoadScene.instance == null || LoadScene.instance.gameObject.transform.GetChild(0).gameObject.activeSelf || !GameOverMenu.instance.backButtonEnabled)
		{
			return;
		}
		if (reviveObject.activeSelf)
		{
			GameOverMenu.instance.HideRevive();
		}
		else if (gameOverObject.activeSelf)
		{
			if (NewPresent.instance != null && NewPresent.instance.isActiveAndEnabled)
			{
				// A code present (CODE_PRESENT) stays open on back.
				if (NewPresent.instance.presentType == NewPresent.PresentsTypes.PRESENT)
				{
					NewPresent.instance.gameObject.GetComponent<Animator>().SetTrigger("Hide");
					SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.HUD_HIDE);
				}
			}
			else if (AlertWindow.instance != null && AlertWindow.instance.isActiveAndEnabled)
			{
				AlertWindow.instance.gameObject.GetComponent<Animator>().SetTrigger("AlertWindowClose");
				SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.HUD_HIDE);
			}
			else if (StoreMenu.instance != null && StoreMenu.instance.isActiveAndEnabled)
			{
				if (OutfitModal.instance != null && OutfitModal.instance.isActiveAndEnabled)
				{
					OutfitModal.instance.gameObject.GetComponent<Animator>().SetTrigger("ModalOut");
					SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.HUD_HIDE);
				}
				else if (IAPModal.instance != null && IAPModal.instance.isActiveAndEnabled)
				{
					IAPModal.instance.gameObject.GetComponent<Animator>().SetTrigger("Hide");
					SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.HUD_HIDE);
				}
				else
				{
					// With no modal open over the store, Escape plays GameOverMenu's Hide trigger
					// instead of leaving the scene.
					GameOverMenu.instance.GetComponent<Animator>().SetTrigger("Hide");
					SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.HUD_HIDE);
				}
			}
			else
			{
				GameOverMenu.instance.LoadNextScene("Menu");
			}
		}
		else if (PauseGameMenu.instance != null && PauseGameMenu.instance.isActiveAndEnabled)
		{
			PauseGameMenu.instance.ResumeGameButton();
			SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.HUD_HIDE);
		}
		else
		{
			HUD.instance.PauseGame();
		}
	}
}
