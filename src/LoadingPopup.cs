/*
 * Singleton loading indicator that Awake hides at start. The label at child 1 is relocalized
 * whenever this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPopup : MonoBehaviour {
	public static LoadingPopup instance;
	public GameObject loading;

	void Awake() {
		instance = this;
		DeactivatePopup();
	}

	void OnEnable() {
		loading.transform.GetChild(1).GetComponent<Text>().text = MultipleLanguageDatabase.database.loading;
	}

	public void ActivatePopup() {
		loading.SetActive(true);
	}

	public void DeactivatePopup() {
		loading.SetActive(false);
	}
}
