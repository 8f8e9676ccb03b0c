using UnityEngine;

using UnityEngine.UI;

using Firebase.Analytics;

using CodeStage.AntiCheat.ObscuredTypes;

public class OutfitModal : MonoBehaviour {

	public static OutfitModal instance;

	public Text outfitTitle,  outfitDescription;

	public GameObject outfitCostButton,presentButton;

	public GameObject creatorFrame;
	public Text creatorText;
	public Image creatorIcon;
	/// <summary>
	/// The website is kept as an ObscuredString, so the value is harder to read or change in
	/// memory.
	/// </summary>
	ObscuredString creatorWebsite;

	//Creator Text and Website reference for each outfit
	[System.Serializable]
	public class Creator{
		public int outfitId;
		public string creatorText;
		public Sprite icon;
		public string website;

		public override string ToString ()
		{
			return "{ creatorText:"+creatorText+" website:"+website+"}";
		}
	}

	public Creator[] creators;

	ObscuredInt outfitId;

	public Animator outfitAnimator;

	public void SetOutfitId(int id){
		// The modal registers itself as the instance when an outfit is set, not in Awake.
		instance = this;
		outfitId = id;

		// Outfit 0 has no UI animator; every other id maps to outfitUIResourcesPath[id - 1], so
		// that array is offset by one.
		if (outfitId == 0) {
			outfitAnimator.gameObject.SetActive(false);			

			FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventViewItem, new Parameter(FirebaseAnalytics.ParameterItemId, "Outfit 00 [Desnecessauro]"),
				new Parameter(FirebaseAnalytics.ParameterItemName, "Outfit 00 [Desnecessauro]"), new Parameter(FirebaseAnalytics.ParameterItemCategory, "Outfit"));
		}else{
			outfitAnimator.gameObject.SetActive(true);
			//Set up Outfit UI Animator Controller according to outfitId
			outfitAnimator.runtimeAnimatorController = Resources.Load <RuntimeAnimatorController>
				(string.Format("Animations/UIOutfit/{0}/{0}",StoreMenu.outfitUIResourcesPath[outfitId-1]));

			FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventViewItem, new Parameter(FirebaseAnalytics.ParameterItemId, StoreMenu.outfitUIResourcesPath[outfitId-1]),
				new Parameter(FirebaseAnalytics.ParameterItemName, StoreMenu.outfitUIResourcesPath[outfitId-1]), new Parameter(FirebaseAnalytics.ParameterItemCategory, "Outfit"));

		}


		//Update UI
		UpdateUI();
	}

	public void UpdateUI(){
		//Deactivate creator frame until it is detected that the outfit has a creator
		creatorFrame.SetActive(false);
		//Reactive Outfits Cost Button
		outfitCostButton.SetActive(true);
	
		//Load outfit title and description according to current language
		outfitTitle.text = MultipleLanguageDatabase.database.outfitNames[outfitId];
		// Name and description arrays are indexed directly by outfitId, including 0.
		outfitDescription.text = MultipleLanguageDatabase.database.outfitDescription[outfitId];

		//Load present button text according to current language
		presentButton.transform.GetChild (0).GetComponent<Text> ().text = MultipleLanguageDatabase.database.openPresent;

		//Check if player already has outfit
		if (PlayerDataControll.instance.outfit [outfitId] > 0) {
			//Deactivate present button
			presentButton.SetActive (false);

			//If is a new outfit set it as not new
			if (PlayerDataControll.instance.outfit [outfitId] == 1) {
				// Outfit state: 0 = not owned, 1 = owned and new, 2 = owned and seen. Viewing it
				// clears the new flag.
				PlayerDataControll.instance.outfit [outfitId] = 2;
				//save player data
				PlayerDataControll.instance.SaveData ();
				//update store ui
				StoreMenu.instance.UpdateUI ();
			}

			//Check if player has selected that outfit and update outfit cost button to select/selected button 
			if(PlayerDataControll.instance.selectedOutfit == outfitId){
				//Selected
				outfitCostButton.transform.GetChild (0).GetComponent<Text> ().text = MultipleLanguageDatabase.database.selected;
				outfitCostButton.transform.GetChild (0).GetComponent<Text> ().color = StoreMenu.instance.selectedTextColor;
			}else{
				//Select
				outfitCostButton.transform.GetChild (0).GetComponent<Text> ().text = MultipleLanguageDatabase.database.select;
				outfitCostButton.transform.GetChild (0).GetComponent<Text> ().color = Color.black;
			}

		} else {
			//If outfit is one of the completion outfits
			if(outfitId == 2 || outfitId == 3){
				//Disable cost button
				outfitCostButton.SetActive(false);
			}else{
				//Update outfit cost button according to product price
				outfitCostButton.transform.GetChild (0).GetComponent<Text> ().text = IAPManager.instance.GetProduct
					((string)StoreMenu.outfitsPurchaseIds[outfitId-1]).LocalizedPrice +"";
				//Update button color to black
				outfitCostButton.transform.GetChild (0).GetComponent<Text> ().color = Color.black;
			}

			//Activate present button
			presentButton.SetActive (true);			
		}


		//Search Creator array for the outfit creator information
		foreach (Creator c in creators) {
			//Check if id match
			if (c.outfitId == outfitId) {
				creatorFrame.SetActive (true);
				// The "Visite " prefix is fixed and not looked up in the language database. If
				// several entries share an id, the last one wins.
				creatorText.text = "Visite " + c.creatorText;
				creatorIcon.sprite = c.icon;
				// Left at the previous outfit's value when no creator matches; the frame stays
				// hidden in that case, so the link is not offered.
				creatorWebsite = c.website;
			}
		}

		AdManager.instance.HideBanner ();
	}

	public void CheckOutfit(){

		//If player has the selected outfit
		if (PlayerDataControll.instance.outfit [outfitId] > 0) {
			//Outfit Selected

			//Change Cost Button Text show selected outfit
			outfitCostButton.transform.GetChild (0).GetComponent<Text> ().text = MultipleLanguageDatabase.database.selected;
			outfitCostButton.transform.GetChild (0).GetComponent<Text> ().color = StoreMenu.instance.selectedTextColor;
		
			//Change selected outfit
			PlayerDataControll.instance.selectedOutfit = outfitId;
		
			//save player data
			PlayerDataControll.instance.SaveData ();

			//update store ui
			StoreMenu.instance.UpdateUI ();
		} else {

			//If not buy outfit
			IAPManager.instance.BuyProduct ((string)StoreMenu.outfitsPurchaseIds[outfitId-1]);
		}
	}

	public void OpenCreatorWebsite(){
		Application.OpenURL(creatorWebsite);
	}

	/// <summary>
	/// Unloading only frees the controller and sprite after their references are cleared above.
	/// </summary>
	private void Disable(){
		gameObject.SetActive (false);
		//Clear Animator Controller from the Memory
		outfitAnimator.runtimeAnimatorController = null;
		//Clear Sprite from the Memory
		outfitAnimator.GetComponent<Image>().sprite = null;
		//Unload unused assets
		Resources.UnloadUnusedAssets();
		//Show ads banner
		AdManager.instance.ShowBanner ();
	}
}
