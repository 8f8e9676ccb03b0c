/*
 * Every time the gallery is shown, it rebuilds the photo grid from PlayerDataControll.photos,
 * where child i of photoList stands for photo i. A value above 0 unlocks the photo: the cell gets
 * a slight random tilt, its image is loaded from Resources and the button is enabled. A value of
 * exactly 1 also shows the "new" badge. goldenPhotos picks the frame sprite in both states. On
 * disable, the images are released and unused assets are unloaded. DisableBadge hides a single
 * badge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GalleryMenu : MonoBehaviour
{
    public static GalleryMenu instance;

    public Text galleryTitle, photoNumberText;
    int unlockedPhotos;
    public GameObject photoList;
    public Sprite[] unlockedPhotoSprite, lockedPhotoSprite;
    public GameObject bannerSpace;

    void OnEnable()
    {
        instance = this;
        galleryTitle.text = MultipleLanguageDatabase.database.gallery;
        unlockedPhotos = 0;
        Transform child;
        // photos and goldenPhotos need at least as many entries as photoList has children.
        for (int i = 0, childs = photoList.transform.childCount; i < childs; i++)
        {
            child = photoList.transform.GetChild(i);
            // The badge (child 3) is hidden first, so only photos whose value is 1 show it.
            child.transform.GetChild(3).gameObject.SetActive(false);
            if (PlayerDataControll.instance.photos[i] > 0)
            {
                unlockedPhotos++;
                child.transform.rotation = Quaternion.Euler(0, 0, Random.Range(-3f, 3f));
                child.transform.GetChild(0).gameObject.SetActive(true);
                // The file name is the index plus one, padded to three digits: i = 0 loads
                // "photo_001".
                child.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("photo_" + (i + 1).ToString("000"));
                child.GetComponent<Button>().interactable = true;
                if (PlayerDataControll.instance.goldenPhotos[i] == true)
                {
                    child.transform.GetChild(1).GetComponent<Image>().sprite = unlockedPhotoSprite[1];
                }
                else
                {
                    child.transform.GetChild(1).GetComponent<Image>().sprite = unlockedPhotoSprite[0];
                }
                if (PlayerDataControll.instance.photos[i] == 1)
                {
                    child.transform.GetChild(3).gameObject.SetActive(true);
                    child.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = MultipleLanguageDatabase.database.newText;
                }
            }
            else
            {
                child.transform.rotation = Quaternion.Euler(0, 0, 0);
                child.transform.GetChild(0).gameObject.SetActive(false);
                child.GetComponent<Button>().interactable = false;
                if (PlayerDataControll.instance.goldenPhotos[i] == true)
                {
                    child.transform.GetChild(1).GetComponent<Image>().sprite = lockedPhotoSprite[1];
                }
                else
                {
                    child.transform.GetChild(1).GetComponent<Image>().sprite = lockedPhotoSprite[0];
                }
            }
        }

        // For example, 7 unlocked out of a 30-entry array reads "07 / 30". The total comes from
        // the array length, not the child count.
        photoNumberText.text = unlockedPhotos.ToString("00") + " / " + PlayerDataControll.instance.photos.Length.ToString("00");
        bannerSpace.SetActive(!IAPManager.instance.IsNoAdsPurchased());
    }

    void OnDisable()
    { // Limpando depois de usar
        for (int i = 0, childs = photoList.transform.childCount; i < childs; i++)
        {
            // Dropping these sprite references lets UnloadUnusedAssets free the textures loaded in
            // OnEnable.
            photoList.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = null;
        }
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// photoID is the child index under photoList, the same index used in OnEnable.
    /// </summary>
    public void DisableBadge(int photoID)
    {
        photoList.transform.GetChild(photoID).transform.GetChild(3).gameObject.SetActive(false);
    }

}
