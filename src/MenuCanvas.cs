/*
 * Handles the Escape (Android back) key for a menu canvas. On key release it acts only if
 * LoadScene exists with its first child inactive, back is enabled, and LoadingPopup exists with
 * its loading object hidden. In the main menu it opens a native exit dialog, whose answer either
 * saves and quits or clears the pending flag. Elsewhere it closes the first open modal in a fixed
 * order, or hides this canvas, and plays a sound.
 */
using UnityEngine;

public class MenuCanvas : MonoBehaviour {

	Animator anim;

	/// <summary>
	/// Set when the exit dialog opens and cleared only when it is declined. While it is set, Escape
	/// outside the main menu does nothing.
	/// </summary>
	bool exitGamePopupInScene;
	bool backButtonEnabled = true;
	bool inMainMenu = true;

	// Use this for initialization
	void Awake () {

		anim = gameObject.GetComponent<Animator>();

	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyUp(KeyCode.Escape)){

			if(LoadScene.instance!=null){

				if(!LoadScene.instance.gameObject.transform.GetChild(0).gameObject.activeSelf && backButtonEnabled){

					if(LoadingPopup.instance != null){
						
						if(!LoadingPopup.instance.loading.activeSelf){

							if(inMainMenu){

								ExitGame();

							} else {

								if(!exitGamePopupInScene){
							
									// Only the first open popup in this order is closed. An open
									// NewPresent of any type other than PRESENT still takes the key
									// and plays the sound, but stays open.
									if(NewPresent.instance!=null && NewPresent.instance.isActiveAndEnabled){
										
										if(NewPresent.instance.presentType==NewPresent.PresentsTypes.PRESENT){
											NewPresent.instance.gameObject.GetComponent<Animator>().SetTrigger("Hide");
										}

									} else if(PhotoModal.instance!=null && PhotoModal.instance.isActiveAndEnabled){
										
										PhotoModal.instance.gameObject.GetComponent<Animator>().SetTrigger("Hide");
										
									} else if(OutfitModal.instance!=null && OutfitModal.instance.isActiveAndEnabled){
										
										OutfitModal.instance.gameObject.GetComponent<Animator>().SetTrigger("ModalOut");
										
									} else if(IAPModal.instance!=null && IAPModal.instance.isActiveAndEnabled){
										
										IAPModal.instance.gameObject.GetComponent<Animator>().SetTrigger("Hide");
										
									} else if(AlertWindow.instance!=null && AlertWindow.instance.isActiveAndEnabled){
										
										AlertWindow.instance.gameObject.GetComponent<Animator>().SetTrigger("AlertWindowClose");
										
									} else {
										anim.SetTrigger("Hide");
									}

									// The hide sound plays in every branch, even when a NewPresent
									// that is not PRESENT stays open.
									SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.HUD_HIDE);

								}
							}
						}
					}
				}
			}

		}

	}

	/// <summary>
	/// Any nonzero value enables the key and only 0 disables it, so SetBackButton(2) enables it.
	/// InMainMenu follows the same rule.
	/// </summary>
	public void SetBackButton(int enabled){
		if(enabled==0){
			backButtonEnabled = false;
		} else {
			backButtonEnabled = true;
		}
	}

	public void InMainMenu(int inMenu){
		if(inMenu==0){
			inMainMenu = false;
		} else {
			inMainMenu = true;
		}
	}

	public void ExitGame(){

		MobileNativeDialog dialog = new MobileNativeDialog(MultipleLanguageDatabase.database.dialogExitGameTitle, MultipleLanguageDatabase.database.dialogExitGameMessage, MultipleLanguageDatabase.database.yes,MultipleLanguageDatabase.database.no);
		dialog.OnComplete += ExitGameResult;
		exitGamePopupInScene = true;

	}

	void ExitGameResult(MNDialogResult result) {

		// Data is saved before quitting. The flag is left set on this path because the application
		// is exiting.
		if(result == MNDialogResult.RESULT_POSITIVE){
			
			PlayerDataControll.instance.SaveData();
			Application.Quit();
			return;

		}

		exitGamePopupInScene = false;

	}

}
