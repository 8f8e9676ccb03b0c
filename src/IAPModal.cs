/*
 * Store dialog that, on each enable, fills a position-based product list with localized titles and
 * IAPManager prices, and forwards purchases to IAPManager. Child 0 is the no_ads item, children 1
 * to 4 are coin packs and 5 to 8 are diamond packs. Each item has its title at child 0 and its
 * price text under child 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPModal : MonoBehaviour {
	public static IAPModal instance;
	public Text title;
	public GameObject productList;
	/// <summary>
	/// Display amounts that prefix the localized unit name; their order must match the pack
	/// numbers.
	/// </summary>
	string[] coinsValue = { "5.000 ", "18.000 ", "70.000 ", "250.000 " };
	string[] diamondsValue = { "10 ", "35 ", "150 ", "500 " };

	void OnEnable() {
		instance = this;
		title.text = MultipleLanguageDatabase.database.store;
		// The no-ads entry is hidden once it has been purchased.
		productList.transform.GetChild(0).gameObject.SetActive(!IAPManager.instance.IsNoAdsPurchased());
		productList.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = MultipleLanguageDatabase.database.noAds;
		productList.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = IAPManager.instance.GetProduct("no_ads").LocalizedPrice.ToString();

		for (int i = 0, max = coinsValue.Length; i < max; i++) {
			productList.transform.GetChild(i + 1).GetChild(0).GetComponent<Text>().text = coinsValue[i] + MultipleLanguageDatabase.database.coins;
			// Product IDs come from the index: i = 0 gives coins_pack_01 at child 1, and i = 3
			// gives coins_pack_04 at child 4.
			productList.transform.GetChild(i + 1).GetChild(2).GetChild(0).GetComponent<Text>().text = IAPManager.instance.GetProduct("coins_pack_0" + (i + 1)).LocalizedPrice.ToString();
		}

		for (int i = 0, max = diamondsValue.Length; i < max; i++) {
			productList.transform.GetChild(i + 5).GetChild(0).GetComponent<Text>().text = diamondsValue[i] + MultipleLanguageDatabase.database.diamonds;
			productList.transform.GetChild(i + 5).GetChild(2).GetChild(0).GetComponent<Text>().text = IAPManager.instance.GetProduct("diamonds_pack_0" + (i + 1)).LocalizedPrice.ToString();
		}
	}

	public void BuyProduct(string productId) {
		IAPManager.instance.BuyProduct(productId);
	}

	public void RewardAds() {
	}

	void Disable() {
		gameObject.SetActive(false);
	}
}
