using UnityEngine;
using UnityEngine.UI;
using CYVEVIOEntertainment.API;

public class OptionsCollapse : MonoBehaviour {

	public Button moreGamesButton;

	public void OnDisable(){
		// Hidden with the collapsed menu, and the x position reset to 0 so the button starts from
		// there when shown again.
		EnableMoreGamesButton (0);
		moreGamesButton.GetComponent<RectTransform>().localPosition = new Vector3(0f,moreGamesButton.GetComponent<RectTransform>().localPosition.y,moreGamesButton.GetComponent<RectTransform>().localPosition.z);
	}

	//Needs to receive a int because there's no way to pass bool to a event trigger of button; 0 = false, 1 = true

	public void EnableMoreGamesButton(int enable){
		// With no MoreGames instance the button keeps whatever active state it had.
		if(MoreGames.instance != null){
			bool active = enable != 0;
			// The button is shown only when the promotion is ready, even when 1 is passed.
			if(MoreGames.instance.IsReady()){			
				moreGamesButton.gameObject.SetActive (active);
			}else{
				moreGamesButton.gameObject.SetActive (false);
			}						
		}	
	}

	public void ShowMoreGames(){
		MoreGames.instance.ShowMoreGames ();
	}

}
