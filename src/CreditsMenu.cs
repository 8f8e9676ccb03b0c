/*
 * Fills the credits labels from the localized database each time the menu is shown, giving every
 * programmer label the same text, and shows the banner space unless no-ads was bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsMenu : MonoBehaviour
{
	public Text creditsTitle;

	public Text[] programmer;

	public Text artist;

	public Text soundFx;

	public Text music;

	public GameObject bannerSpace;

	private void OnEnable()
	{
		creditsTitle.text = MultipleLanguageDatabase.database.credits;
		for (var i = programmer.Length - 1; i >= 0; i--)
		{
			programmer[i].text = MultipleLanguageDatabase.database.programmer;
		}
		artist.text = MultipleLanguageDatabase.database.artist;
		soundFx.text = MultipleLanguageDatabase.database.soundFx;
		music.text = MultipleLanguageDatabase.database.music;

		bannerSpace.SetActive(!IAPManager.instance.IsNoAdsPurchased());
	}

	public void OpenWebsite(string website)
	{
		Application.OpenURL(website);
	}
}
