/*
 * Drives the outfit store screen: each enable registers it as the shared instance and redraws the
 * title, the coin count, the ad banner space and every outfit card from player data. Each card's
 * buy, select, selected and new states live at fixed child positions, so the card prefab's child
 * order is part of the contract. Buttons call back in to open the outfit modal, spawn a present or
 * play an effect. Two static tables give purchase ids and resource names for each outfit in one
 * shared order.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class StoreMenu : MonoBehaviour
{
    public static StoreMenu instance;
    public Text storeTitle;

    public Text coins;

    public Text outfitTitle;
    public GameObject[] outfits;

    public Color selectedTextColor;

    public GameObject dialogModal;
    public GameObject outfitModal;
    public GameObject IAPModal;
    public GameObject bannerSpace;

    public GameObject presentPrefab;

    /// <summary>
    /// Entry i belongs to outfit i, in the same order as outfitUIResourcesPath, the outfits cards
    /// and the player's outfit array.
    /// </summary>
    [HideInInspector]public static ObscuredString[] outfitsPurchaseIds = { "outfit_bob",
        "outfit_leon",
        "outfit_nilce",
        "outfit_magossauro",
        "outfit_finn",
        "outfit_goku",
        "outfit_harry",
        "outfit_miku",
        "outfit_kylo",
        "outfit_link",
        "outfit_mario",
        "outfit_naruto",
        "outfit_ronaldo",
        "outfit_saitama",
        "outfit_wilson"};

    public static string[] outfitUIResourcesPath = { "Outfit 01 [Bob]",
        "Outfit 02 [Leon]",
        "Outfit 03 [Nilce]",
        "Outfit 04 [Magossauro]",
        "Outfit 05 [Finn]",
        "Outfit 06 [Goku]",
        "Outfit 07 [Harry]",
        "Outfit 08 [Hatsune Miku]",
        "Outfit 09 [Kylo Ren]",
        "Outfit 10 [Link]",
        "Outfit 11 [Mario]",
        "Outfit 12 [Naruto]",
        "Outfit 13 [Ronaldo]",
        "Outfit 14 [Saitama]",
        "Outfit 15 [Wilson]"
        };


    private void OnEnable()
    {
        // The most recently enabled store becomes the instance, so callers of UpdateUI reach the
        // visible one.
        instance = this;
        UpdateUI();
    }


    public void UpdateUI()
    {
        storeTitle.text = MultipleLanguageDatabase.database.store;

        coins.text =  PlayerDataControll.instance.coins.ToString();

        // The banner space is hidden once the no-ads purchase is owned.
        bannerSpace.SetActive(!IAPManager.instance.IsNoAdsPurchased());

        outfitTitle.text = MultipleLanguageDatabase.database.outfit;
        // The length is read once, and the player's outfit array and the localized outfitNames
        // need at least as many entries.
        for (int i = 0, e = outfits.Length; i < e; i++)
        {
            outfits[i].transform.GetChild(0).GetComponent<Text>().text = MultipleLanguageDatabase.database.outfitNames[i];
            // outfit[i] works as a state: 0 means not owned, 1 means owned with the new badge, and
            // anything above 1 means owned without the badge.
            if (PlayerDataControll.instance.outfit[i] > 0) // If the outfit has already been purchased
            {
                // Child 1 holds two Texts, with the buy label at child 0 and the select label at
                // child 1, and only one of them is shown at a time.
                outfits[i].transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                outfits[i].transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
                if (PlayerDataControll.instance.selectedOutfit == i) // If the outfit is the selected one
                {
                    outfits[i].transform.GetChild(1).GetChild(1).GetComponent<Text>().text = MultipleLanguageDatabase.database.selected;
                    outfits[i].transform.GetChild(1).GetChild(1).GetComponent<Text>().color = selectedTextColor;

                }
                else
                {
                    outfits[i].transform.GetChild(1).GetChild(1).GetComponent<Text>().text = MultipleLanguageDatabase.database.select;
                    outfits[i].transform.GetChild(1).GetChild(1).GetComponent<Text>().color = Color.black;

                }

                // Child 3 is the new badge, shown only while the value is exactly 1.
                if (PlayerDataControll.instance.outfit[i] == 1)
                {
                    outfits[i].transform.GetChild(3).gameObject.SetActive(true);
                    outfits[i].transform.GetChild(3).GetChild(0).GetComponent<Text>().text = MultipleLanguageDatabase.database.newText;
                }
                else
                {
                    outfits[i].transform.GetChild(3).gameObject.SetActive(false);
                }

                

            }
            else // If the outfit has not been purchased
            {
                outfits[i].transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                outfits[i].transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                outfits[i].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = MultipleLanguageDatabase.database.buy;
                // Unowned cards always hide the badge, whatever an earlier redraw left showing.
                outfits[i].transform.GetChild(3).gameObject.SetActive(false);
            }
        }

    }

    public void OpenOutifitModal(int outfitId)
    {
        // The id is set before the modal is activated.
        outfitModal.GetComponent<OutfitModal>().SetOutfitId(outfitId);
        outfitModal.SetActive(true);

        SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.HUD_SHOW);
        return;
    }

    public void ShowPresent()
    {
        GameObject g = Instantiate(presentPrefab);
        // Parenting to null puts the present at the scene root, outside this menu's hierarchy.
        g.transform.SetParent(null);
        g.GetComponentInChildren<NewPresent>().presentType = NewPresent.PresentsTypes.PRESENT;
    }

    /// <summary>
    /// Int wrapper so UI events, which can pass an int but not this enum, can play an effect by its
    /// soundFXClips index.
    /// </summary>
    public void PlaySoundFX(int id)
    {
        SoundManager.instance.PlaySoundFX(id);
    }

    private void Disable()
    {
        gameObject.SetActive(false);
        // Asks the engine to release assets that are no longer referenced once the store is
        // hidden; the unload runs asynchronously.
        Resources.UnloadUnusedAssets();
    }
}
