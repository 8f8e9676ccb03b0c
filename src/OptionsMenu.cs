/*
 * Drives the options screen: it fills localized labels, reflects the saved control and
 * notification choices, and maps two volume sliders to AudioMixer decibel values. OnEnable loads
 * the slider values from PlayerPrefs and applies them. OnVolumeChanged reapplies them as the
 * sliders move, but nothing is stored until SavePrefs writes PlayerPrefs. The sound-effects slider
 * also drives the voices group. The banner hidden on enable is shown again in SavePrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;


public class OptionsMenu : MonoBehaviour {

	public Text optionsText, musicText, soundEffectsText, controlsText, activationCodeText, codeInputPlaceholder, restorePurchaseText, languageTitle;
	public Slider musicSlider,fxSlider;

	public Image musicImage;
	public Sprite[] musicSprites;

	public Image fxImage;
	public Sprite[] fxSprites;

	public Button controllButton1, controllButton2;

	public Text notificationText, notificationOption;
	public Image notifcationOptionFrame;

	public Text languageText;

	public AudioMixer masterAudioMixer;

	void OnEnable(){
		UpdateUI ();

		// GetFloat returns 0 for a missing key, so before any save both sliders start at 0 and
		// their groups are set to -80 dB.
		musicSlider.value = PlayerPrefs.GetFloat ("musicVolume");
		fxSlider.value = PlayerPrefs.GetFloat ("soundFXVolume");

		// Converts the linear slider value to decibels with 20 times log10: 0.5 gives about -6 dB
		// and 1 gives 0 dB. Zero or below maps to -80 dB, because the log of zero is undefined.
		masterAudioMixer.SetFloat ("musicVolume", musicSlider.value > 0? Mathf.Log(musicSlider.value, 10f) * 20: -80);
		masterAudioMixer.SetFloat ("soundFXVolume", fxSlider.value > 0? Mathf.Log(fxSlider.value, 10f) * 20: -80);
		masterAudioMixer.SetFloat ("voicesVolume", fxSlider.value > 0? Mathf.Log(fxSlider.value, 10f) * 20: -80);

		AdManager.instance.HideBanner ();
	}

	void UpdateUI(){
		//Update UI Text using MultipleLanguageDatabase
		optionsText.text = MultipleLanguageDatabase.database.options;
		musicText.text = MultipleLanguageDatabase.database.music;
		soundEffectsText.text = MultipleLanguageDatabase.database.soundEffects;
		controlsText.text = MultipleLanguageDatabase.database.controls;	
		activationCodeText.text = MultipleLanguageDatabase.database.activationCode;		
		codeInputPlaceholder.text = MultipleLanguageDatabase.database.codeInputPlaceholder;		
		notificationText.text = MultipleLanguageDatabase.database.notification;
		restorePurchaseText.text = MultipleLanguageDatabase.database.restorePurchase;
		languageTitle.text = MultipleLanguageDatabase.database.language;
		languageText.text = MultipleLanguageDatabase.database.GetSelectedLanguage ();

		//Update controller setup according to player's control choice
		if (PlayerDataControll.instance.classicControl) {
			// The button for the scheme already in use is made non-interactable, so only the other
			// choice can be picked.
			controllButton1.interactable = false;
			controllButton2.interactable = true;
		} else {
			controllButton1.interactable = true;
			controllButton2.interactable = false;
		}

		//Update notification controller setup
		if (PlayerDataControll.instance.notification) {
			notificationOption.text = "ON";
			notifcationOptionFrame.color = new Color32 (51, 214, 241, 192);
		} else {
			notificationOption.text = "OFF";
			notifcationOptionFrame.color = new Color32 (241, 51, 51, 192);
		}
	}

	public void UpdateLanguage(int direction){
		MultipleLanguageDatabase.database.ChangeLanguage (direction);
		// After switching language this screen is relabelled, and so is the main logo text, which
		// lives outside this menu.
		UpdateUI ();
		MainBackground.instance.logoText.text = MultipleLanguageDatabase.database.runLogo;
		
	}

	//Notification

	public void ChangeNotification(){
		PlayerDataControll.instance.notification = !PlayerDataControll.instance.notification;
		PlayerDataControll.instance.SaveData ();
		UpdateUI ();
		DailyPresentController.instance.CancelAllNotifications ();
		DailyPresentController.instance.SetAllNotifications ();
	}

	//Controllers

	public void SetPlayerControll(bool classicControll){
		PlayerDataControll.instance.classicControl = classicControll;
		PlayerDataControll.instance.SaveData ();
		UpdateUI ();
	}

	//Audio

	public void OnVolumeChanged(){
		if (musicSlider.value > 0) {
			// Index 0 of each sprite array is shown while its slider is above 0, and index 1 is
			// shown at 0.
			musicImage.sprite = musicSprites [0];
		} else {
			musicImage.sprite = musicSprites [1];
		}
		if (fxSlider.value > 0) {
			fxImage.sprite = fxSprites [0];
		} else {
			fxImage.sprite = fxSprites [1];
		}

		masterAudioMixer.SetFloat ("musicVolume", musicSlider.value > 0? Mathf.Log(musicSlider.value, 10f) * 20: -80);
		masterAudioMixer.SetFloat ("soundFXVolume", fxSlider.value > 0? Mathf.Log(fxSlider.value, 10f) * 20: -80);
		masterAudioMixer.SetFloat ("voicesVolume", fxSlider.value > 0? Mathf.Log(fxSlider.value, 10f) * 20: -80);
	}

	public void SavePrefs(){
		PlayerPrefs.SetFloat ("musicVolume", musicSlider.value);	
		PlayerPrefs.SetFloat ("soundFXVolume", fxSlider.value);
		PlayerPrefs.Save ();
		AdManager.instance.ShowBanner ();
	}


	public void RestorePurchase(){
		// Restoring does nothing when no IAPManager instance exists.
		if(IAPManager.instance != null){
			IAPManager.instance.RestorePurchase ();
		}
	}

}
