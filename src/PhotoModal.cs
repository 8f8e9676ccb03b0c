/*
 * Shows one gallery photo in a modal: it marks the photo as seen, loads its sprite from Resources,
 * picks a plain or golden frame and logs a view to Firebase Analytics. DisableGameObject drops the
 * sprite reference and unloads unused assets to free memory. ShareButton shares a localized
 * message and logs the share.
 */
using UnityEngine;
using UnityEngine.UI;

using Firebase.Analytics;

using CodeStage.AntiCheat.ObscuredTypes;

public class PhotoModal : MonoBehaviour {

	public static PhotoModal instance;


	public Image photo;
	public Text photoNumber, shareText;

	public Image frame;
	public Sprite[] frameSprite;

	public void Awake(){
		instance = this;
	}

	public void SetPhoto(int id){

		//Set to not new if it's a new photo
		if (PlayerDataControll.instance.photos [id] == 1) {
			// A photos entry of 1 marks a new photo; it becomes 2 and its gallery badge is
			// cleared, so this step runs only the first time.
			PlayerDataControll.instance.photos [id] = 2;
			PlayerDataControll.instance.SaveData ();
			//Disable gallery badge
			GalleryMenu.instance.DisableBadge (id);
		}

		// The id is zero-based, but resource names and the shown number are one-based: id 4 loads
		// photo_005 and displays 5.
		photo.sprite = Resources.Load<Sprite> ("photo_"+(id+1).ToString("000"));
		photoNumber.text = (id+1) + "";
		shareText.text = MultipleLanguageDatabase.database.shareTitle;

		if (PlayerDataControll.instance.goldenPhotos [id]) {
			frame.sprite = frameSprite [1];
		} else {
			frame.sprite = frameSprite [0];
		}

		AdManager.instance.HideBanner ();

		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventViewItem, new Parameter(FirebaseAnalytics.ParameterItemId, 
			string.Format("Photo {0}", photoNumber.text)), new Parameter(FirebaseAnalytics.ParameterItemName, 
			string.Format("Photo {0}", photoNumber.text)), 
			new Parameter(FirebaseAnalytics.ParameterItemCategory, "Photo"));
	}

	public void DisableGameObject(){
		AdManager.instance.ShowBanner ();
		gameObject.SetActive(false);
		//Clear Sprite from the Memory
		photo.sprite = null;
		//Unload unused assets
		Resources.UnloadUnusedAssets();
	}

	public void ShareButton(){
		Share.instance.ShareButton (MultipleLanguageDatabase.database.sharePhotoMessage);

		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventShare, new Parameter(FirebaseAnalytics.ParameterContentType, "Photo"),
			new Parameter(FirebaseAnalytics.ParameterItemId, string.Format("Photo {0}",photoNumber.text)));
	}


}
