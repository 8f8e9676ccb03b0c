/*
 * Singleton background that sets the logo text from the language database on wake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainBackground : MonoBehaviour {
	public static MainBackground instance;
	public Text logoText;

	void Awake() {
		instance = this;
		logoText.text = MultipleLanguageDatabase.database.runLogo;
	}

}
