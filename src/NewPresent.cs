/*
 * Runs a tap-to-open present that costs diamonds and rolls random loot, or a one-time
 * activation-code present with a fixed reward. Each tap from HitPresent plays a hit animation and
 * counts toward hitToOpen. Once enough taps are counted, OpenPresent charges the cost and calls
 * RandomizeDrop, or calls GetActivationCodeDrop for the code type. RandomizeDrop rolls a rarity
 * for each reward slot and then calls RandomizeRewards for a reward kind; the *Drop helpers fill
 * the slot's UI and credit PlayerDataControll. The min-loot fields and totalCoinsDropped are
 * per-opening state, reset by OpenPresent and read after the slot loop.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewPresent : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever present awoke most recently.
    /// </summary>
    public static NewPresent instance;
    /// <summary>
    /// PRESENT charges diamonds and rolls random loot; CODE_PRESENT gives one fixed reward, once.
    /// </summary>
    public enum PresentsTypes { PRESENT, CODE_PRESENT };
    public PresentsTypes presentType;
    /// <summary>
    /// Taps counted since the last CheckIfPresentIsAvailable, which resets it to zero.
    /// </summary>
    ObscuredInt hitCounted = 0;
    public ObscuredInt hitToOpen;
    /// <summary>
    /// Put on the button image while the present can't be opened; null restores its normal look.
    /// </summary>
    public Material grayMaterial;
    public GameObject hud;
    public GameObject rewards;
    public Sprite coinsSprite;
    public Sprite diamondsSprite;
    public Sprite photoSprite;
    /// <summary>
    /// Index 0 is the normal photo frame and index 1 is the golden frame.
    /// </summary>
    public Sprite[] framePhotoSprite;
    /// <summary>
    /// Rarity tiers; each tier's dropRate is its share of a 1 to 1000 roll in RandomizeDrop.
    /// </summary>
    public Drop commonDrops;
    public Drop uncommonDrops;
    public Drop rareDrops;
    public Drop epicDrops;
    /// <summary>
    /// True once any slot in this opening gave a photo or a rare or epic tier, which turns off the
    /// min-loot fallback.
    /// </summary>
    ObscuredBool minLootDropped;
    /// <summary>
    /// Slot holding the smallest coin reward so far, or -1 if no slot qualified.
    /// </summary>
    ObscuredInt minLootDroppedIndex;
    ObscuredInt minLootDroppedValue;
    /// <summary>
    /// Static, so it is shared by every present instance.
    /// </summary>
    public static ObscuredInt presentCost = 3;
    /// <summary>
    /// Net coins credited by this opening, sent to analytics at the end of RandomizeDrop.
    /// </summary>
    ObscuredInt totalCoinsDropped = 0;

    /// <summary>
    /// All four rates are bands on the same 1 to 1000 reward roll, taken in the order coins, photo,
    /// outfit, diamonds.
    /// </summary>
    [System.Serializable]
    public class Drop
    {
        public ObscuredInt dropRate;
        public Color32 color;
        public CurrencyDropRate coinDrop;
        public CurrencyDropRate diamondDrop;
        public PhotoDropRate photoDrop;
        /// <summary>
        /// Only a rate; the outfit is chosen at random, so it needs no value.
        /// </summary>
        public ObscuredInt outfitDrop;

        public override string ToString()
        {
            return "{ coinDropRate:" + this.coinDrop + ",photoDropRate:" + this.photoDrop + ",outfitDropRate:" + this.outfitDrop + ",diamondDropRate:" + this.diamondDrop + "}";
        }
    }

    [System.Serializable]
    public class CurrencyDropRate
    {
        public ObscuredInt rate;
        public ObscuredInt value;

        public override string ToString()
        {
            return "{ rate:" + this.rate + ",value:" + this.value + "}";
        }
    }

    [System.Serializable]
    public class PhotoDropRate
    {
        public ObscuredInt rate;
        public ObscuredBool isGolden;

        public override string ToString()
        {
            return "{ rate:" + this.rate + ",isGolden:" + this.isGolden + "}";
        }
    }

    #region Activation Code Present

    /// <summary>
    /// Once true, CheckIfPresentIsAvailable keeps a code present grayed out.
    /// </summary>
    ObscuredBool activationCodeOpened = false;
    /// <summary>
    /// Compared with "coins", "diamonds", "photo" and "outfit"; any other value gives no reward,
    /// but the present is still marked opened.
    /// </summary>
    public ObscuredString activationCodeItem;
    /// <summary>
    /// An amount for coins or diamonds, a zero-based photo index for "photo", or an outfit index
    /// for "outfit".
    /// </summary>
    public ObscuredInt activationCodeValue;
    #endregion
    #region UNITY
    void Awake()
    {
        instance = this;
    }
    #endregion

    #region FUNCTIONS
    /// <summary>
    /// Refreshes availability first, then shows the diamond balance and the cost on the HUD for a
    /// paid present only.
    /// </summary>
    public void UpdateUI()
    {
        CheckIfPresentIsAvailable();

        switch (presentType)
        {
            case PresentsTypes.PRESENT:
                hud.SetActive(true);
                // In the custom format, "x " is printed as is and 000 pads to three digits, so 7
                // diamonds show "x 007".
                this.hud.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = PlayerDataControll.instance.diamonds.ToString("x 000");
                RectTransform currencyRectTransform = this.hud.transform.GetChild(1).GetComponent<RectTransform>();
                // Shifts the counter 10 units left for each digit past three: 950 gives x = -60,
                // and 12345 gives -60 - 2*10 = -80.
                currencyRectTransform.anchoredPosition = new Vector2(-60 - ((PlayerDataControll.instance.diamonds).ToString("000").Length - 3) * 10, currencyRectTransform.anchoredPosition.y);
                this.hud.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = presentCost.ToString("x 00");
                break;
            case PresentsTypes.CODE_PRESENT:
                hud.SetActive(false);
                break;
        }

    }

    /// <summary>
    /// Child 1 of this object is the tappable present image and button.
    /// </summary>
    public void CheckIfPresentIsAvailable()
    {

        // Any UI refresh drops hit progress, so the tap count must start again afterwards.
        this.hitCounted = 0;
        if ((presentType == PresentsTypes.PRESENT && PlayerDataControll.instance.diamonds >= presentCost) || (presentType == PresentsTypes.CODE_PRESENT && !activationCodeOpened))
        {

            this.gameObject.transform.GetChild(1).GetComponent<Image>().material = null;
            this.gameObject.transform.GetChild(1).GetComponent<Button>().interactable = true;
        }
        else
        {

            this.gameObject.transform.GetChild(1).GetComponent<Image>().material = this.grayMaterial;
            this.gameObject.transform.GetChild(1).GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// A paid present only takes taps while the player can afford it; the Hit animation plays with
    /// variant 1 or 2, since Range(1, 3) excludes 3.
    /// </summary>
    public void HitPresent()
    {
        if (PlayerDataControll.instance.diamonds >= presentCost && presentType == PresentsTypes.PRESENT)
        {
            // Taps after hitToOpen is reached are ignored.
            if (this.hitCounted < this.hitToOpen)
            {
                this.gameObject.GetComponent<Animator>().SetInteger("HitIndex", UnityEngine.Random.Range(1, 3));
                this.gameObject.GetComponent<Animator>().SetTrigger("Hit");

                this.hitCounted++;
                PlayHitSoundFX();
            }
        }
        else if (presentType == PresentsTypes.CODE_PRESENT)
        {
            if (this.hitCounted < this.hitToOpen)
            {
                this.gameObject.GetComponent<Animator>().SetInteger("HitIndex", UnityEngine.Random.Range(1, 3));
                this.gameObject.GetComponent<Animator>().SetTrigger("Hit");

                this.hitCounted++;
                PlayHitSoundFX();
            }
        }
    }

    /// <summary>
    /// Does nothing until HitPresent has counted hitToOpen taps.
    /// </summary>
    public void OpenPresent()
    {
        if (this.hitCounted >= this.hitToOpen)
        {
            switch (presentType)
            {
                case PresentsTypes.PRESENT:
                    // Resets per-opening state. The starting min value is the sum of all four
                    // tiers' coin values, so it is above any single coin reward and the first coin
                    // slot becomes the candidate.
                    this.minLootDropped = false;
                    this.minLootDroppedIndex = -1;
                    this.totalCoinsDropped = 0;
                    this.minLootDroppedValue = commonDrops.coinDrop.value + uncommonDrops.coinDrop.value + rareDrops.coinDrop.value + epicDrops.coinDrop.value;
                    this.gameObject.GetComponent<Animator>().SetTrigger("OpenPresent");

                    // Diamonds are taken before the loot roll, so the save at the end of
                    // RandomizeDrop already includes this charge.
                    PlayerDataControll.instance.diamonds -= presentCost;
                    PlayerDataControll.instance.totalPresentsOpened++;

                    RandomizeDrop();
                    break;
                case PresentsTypes.CODE_PRESENT:
                    this.gameObject.GetComponent<Animator>().SetTrigger("OpenPresent");
                    PlayerDataControll.instance.totalActivationCodeUsed++;

                    GetActivationCodeDrop();
                    break;
            }
        }
    }

    /// <summary>
    /// Fills each child of rewards with one drop, applies the min-loot fallback, saves, refreshes
    /// open menus and logs spend and earn events.
    /// </summary>
    void RandomizeDrop()
    {
        // Reseeds from the millisecond field of the current time, a value from 0 to 999.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);

        ObscuredInt roll;
        // Bounds are cumulative: uncommonBound ends the uncommon band, rareBound ends rare, and
        // epicBound ends epic. For example, rates of 600/250/100/50 give bands 1-600, 601-850,
        // 851-950 and 951-1000.
        ObscuredInt uncommonBound = commonDrops.dropRate + uncommonDrops.dropRate;
        ObscuredInt rareBound = uncommonBound + rareDrops.dropRate;
        ObscuredInt epicBound = rareBound + epicDrops.dropRate;

        bool rareLootDropped = false;
        bool epicLootDropped = false;



        for (int i = 0; i < this.rewards.transform.childCount; i++)
        {
            // Range with int arguments excludes the upper bound, so this rolls 1 to 1000. A roll
            // above epicBound matches no branch and leaves that slot as it was.
            roll = UnityEngine.Random.Range(1, 1001);
            Debug.Log("Randomize Drop (" + commonDrops.dropRate + " / " + uncommonBound + " / " + rareBound + " / " + epicBound + "): " + roll);

            if (roll <= commonDrops.dropRate)
            {
                Debug.Log ("Common Drop!");
                this.rewards.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = commonDrops.color;
                RandomizeRewards(commonDrops, this.rewards.transform.GetChild(i).gameObject, i);
            }
            else if (roll > commonDrops.dropRate && roll <= uncommonBound)
            {
                Debug.Log ("Uncommon Drop!");
                this.rewards.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = uncommonDrops.color;
                RandomizeRewards(uncommonDrops, this.rewards.transform.GetChild(i).gameObject, i);
            }
            else if (roll > uncommonBound && roll <= rareBound)
            {
                Debug.Log ("Rare Drop!");
                this.rewards.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = rareDrops.color;
                this.minLootDropped = true;
                // No slot index is passed here; minLootDropped was set just above, so
                // RandomizeRewards does not track this slot as a min-loot candidate.
                RandomizeRewards(rareDrops, this.rewards.transform.GetChild(i).gameObject);
                rareLootDropped = true;


            }
            else if (roll > rareBound && roll <= epicBound)
            {
                Debug.Log ("Epic Drop!");
                this.rewards.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = epicDrops.color;
                this.minLootDropped = true;
                RandomizeRewards(epicDrops, this.rewards.transform.GetChild(i).gameObject);
                epicLootDropped = true;

            }
        }

        // Runs when no slot produced a photo, rare or epic reward and at least one gave coins. The
        // slot holding the smallest coin reward is turned into a non-golden photo, and that slot's
        // coins are taken back from the balance, the lifetime total and the analytics tally.
        if (!this.minLootDropped && this.minLootDroppedIndex >= 0)//!IMPORTANTE!; Resolve o problema de presente sem ao menos um PHOTO ou RARE drop por min loot;
        {
            Debug.Log("Min Loot Drop!");
            // The replaced slot takes the uncommon tier's color.
            this.rewards.transform.GetChild(minLootDroppedIndex).GetChild(0).GetComponent<Image>().color = uncommonDrops.color;
            PhotoDrop(this.rewards.transform.GetChild(minLootDroppedIndex).gameObject, false);
            // Undoes the coins that CoinsDrop credited for the slot now showing a photo.
            PlayerDataControll.instance.coins -= minLootDroppedValue;
            PlayerDataControll.instance.totalCoins -= minLootDroppedValue;
            totalCoinsDropped -= minLootDroppedValue;
        }
        // Only one voice line plays, and epic takes precedence over rare.
        if (epicLootDropped)
        {
            SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.PRESENT_EPIC_DROP);
        }
        else if (rareLootDropped)
        {
            SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.PRESENT_RARE_DROP);
        }


        // Saves locally and, when a game services manager exists, to it as well.
        PlayerDataControll.instance.SaveData();
        if (GameServicesManager.instance != null)
        {
            GameServicesManager.instance.SaveGame();
        }

        // Re-checks affordability with the new diamond balance; this also resets hitCounted.
        this.UpdateUI();
        if (OutfitModal.instance)
        {
            OutfitModal.instance.UpdateUI();
        }
        else if (StoreMenu.instance)
        {
            StoreMenu.instance.UpdateUI();
        }

        //Events
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, new Parameter[] { new Parameter(FirebaseAnalytics.ParameterItemName, "Present"), new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Diamonds"), new Parameter(FirebaseAnalytics.ParameterValue, (long)presentCost) });
        // The coin value is net of any coins taken back by the min-loot fallback.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, new Parameter[] { new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Coins"), new Parameter(FirebaseAnalytics.ParameterValue, (long)totalCoinsDropped) });

    }

    /// <summary>
    /// index is the slot position, used only for min-loot tracking; the -1 default leaves the
    /// candidate unchanged.
    /// </summary>
    void RandomizeRewards(Drop drop, GameObject rewardGameObject, int index = -1)
    {
        // Cumulative bounds, e.g. rates 500/300/100/100 give coins 1-500, photo 501-800, outfit
        // 801-900 and diamonds 901-1000.
        ObscuredInt photoBound = drop.coinDrop.rate + drop.photoDrop.rate;
        ObscuredInt outfitBound = photoBound + drop.outfitDrop;
        ObscuredInt diamondBound = outfitBound + drop.diamondDrop.rate;

        // A roll above diamondBound matches no branch, and the slot keeps its previous content.
        ObscuredInt reward = UnityEngine.Random.Range(1, 1001);
        Debug.Log("Randomize Reward (" + drop.coinDrop.rate + " / " + photoBound + " / " + outfitBound + " / " + diamondBound + "): " + reward);

        if (reward <= drop.coinDrop.rate)
        {
            Debug.Log ("Coin Drop!");

            // A strict comparison, so for equal coin values the earlier slot stays the candidate.
            if (!this.minLootDropped && this.minLootDroppedValue > drop.coinDrop.value)
            {
                minLootDroppedIndex = index;
                minLootDroppedValue = drop.coinDrop.value;
            }

            CoinsDrop(rewardGameObject, drop.coinDrop.value);
        }
        else if (reward > drop.coinDrop.rate && reward <= photoBound)
        {
            Debug.Log ("Photo Drop!");
            // A photo meets the minimum, so no slot will be replaced.
            this.minLootDropped = true;
            PhotoDrop(rewardGameObject, drop.photoDrop.isGolden);
        }
        else if (reward > photoBound && reward <= outfitBound)
        {
            Debug.Log ("Outfit Drop!");
            // Called without an id, so the outfit is picked at random.
            this.OutfitDrop(rewardGameObject);
        }
        else if (reward > outfitBound && reward <= diamondBound)
        {
            Debug.Log ("Diamond Drop!");
            this.DiamondsDrop(rewardGameObject, drop.diamondDrop.value);
        }
    }


    #region Activation Code Present
    /// <summary>
    /// Shows only the middle reward slot, credits the configured reward and saves.
    /// </summary>
    public void GetActivationCodeDrop()
    {
        // Set first, so even an unknown item name uses up the code present.
        this.activationCodeOpened = true;

        this.rewards.transform.GetChild(0).gameObject.SetActive(false);
        this.rewards.transform.GetChild(1).gameObject.SetActive(true);
        this.rewards.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = epicDrops.color;
        this.rewards.transform.GetChild(2).gameObject.SetActive(false);

        if (this.activationCodeItem == "coins")
        {
            CoinsDrop(this.rewards.transform.GetChild(1).gameObject, activationCodeValue);
            // Logged here because CoinsDrop sends no analytics; DiamondsDrop logs its own event.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency,
                                        new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Coins"),
                                            new Parameter(FirebaseAnalytics.ParameterValue, (long)activationCodeValue));
        }
        else if (this.activationCodeItem == "diamonds")
        {
            DiamondsDrop(this.rewards.transform.GetChild(1).gameObject, activationCodeValue);
        }
        else if (this.activationCodeItem == "photo")
        {
            // Resolves to the int overload, so the value is a photo index rather than a golden
            // flag.
            this.PhotoDrop(this.rewards.transform.GetChild(1).gameObject, activationCodeValue);
        }
        else if (this.activationCodeItem == "outfit")
        {
            OutfitDrop(this.rewards.transform.GetChild(1).gameObject, activationCodeValue);
        }

        PlayerDataControll.instance.SaveData();
        if (GameServicesManager.instance != null)
        {
            GameServicesManager.instance.SaveGame();
        }
    }

    /// <summary>
    /// Clears every slot's sprites and outfit animator so Resources.UnloadUnusedAssets can free
    /// what the drops loaded; the Hide trigger fires only for the code present.
    /// </summary>
    public void HideActivationCodePresent()
    {
        if (presentType == PresentsTypes.CODE_PRESENT)
        {
            this.gameObject.GetComponent<Animator>().SetTrigger("Hide");
        }

        for (int i = 0; i < this.rewards.transform.childCount; i++)
        {
            this.rewards.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = null;
            this.rewards.transform.GetChild(i).GetChild(1).GetChild(1).GetComponent<Image>().sprite = null;
            this.rewards.transform.GetChild(i).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = null;
            this.rewards.transform.GetChild(i).GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Animator>().runtimeAnimatorController = null;
            this.rewards.transform.GetChild(i).GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Image>().sprite = null;
        }

        Resources.UnloadUnusedAssets();

    }
    #endregion

    /// <summary>
    /// Shows the coin icon, hides the outfit, photo and "new" badge children, and credits the
    /// balance, the lifetime total and this opening's tally.
    /// </summary>
    void CoinsDrop(GameObject reward, int value)
    {
        reward.transform.GetChild(1).GetComponent<Image>().sprite = this.coinsSprite;
        reward.transform.GetChild(1).GetComponent<Image>().enabled = true;
        reward.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        reward.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        reward.transform.GetChild(2).GetComponent<Text>().text = value + " " + MultipleLanguageDatabase.database.coins;
        reward.transform.GetChild(3).gameObject.SetActive(false);

        PlayerDataControll.instance.coins += value;
        PlayerDataControll.instance.totalCoins += value;
        this.totalCoinsDropped += value;
    }

    /// <summary>
    /// Shows the diamond icon and credits both diamond counters, logging an earn event for each
    /// call.
    /// </summary>
    void DiamondsDrop(GameObject reward, int value)
    {
        reward.transform.GetChild(1).GetComponent<Image>().sprite = this.diamondsSprite;
        reward.transform.GetChild(1).GetComponent<Image>().enabled = true;
        reward.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        reward.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        reward.transform.GetChild(2).GetComponent<Text>().text = value + " " + MultipleLanguageDatabase.database.diamonds;
        reward.transform.GetChild(3).gameObject.SetActive(false);

        PlayerDataControll.instance.diamonds += value;
        PlayerDataControll.instance.totalDiamonds += value;

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency,
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Diamonds"),
                new Parameter(FirebaseAnalytics.ParameterValue, (long)value));
    }

    /// <summary>
    /// id -1 picks any photo index from 0 to photos.Length - 1.
    /// </summary>
    void PhotoDrop(GameObject reward, int id = -1)
    {
        int photoId = id == -1 ? UnityEngine.Random.Range(0, PlayerDataControll.instance.photos.Length) : id;

        reward.transform.GetChild(1).GetComponent<Image>().sprite = this.photoSprite;
        reward.transform.GetChild(1).GetComponent<Image>().enabled = true;
        reward.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        reward.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
        // Resources use one-based names: index 4 loads "photo_005" and is labeled "#05".
        reward.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("photo_" + (photoId + 1).ToString("000"));
        reward.transform.GetChild(2).GetComponent<Text>().text = MultipleLanguageDatabase.database.photo + " #" + (photoId + 1).ToString("00");
        // The frame shows whether the photo is golden, not whether the drop asked for one.
        if (PlayerDataControll.instance.goldenPhotos[photoId])
        {
            reward.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = this.framePhotoSprite[1];
        }
        else
        {
            reward.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = this.framePhotoSprite[0];
        }
        // A first copy marks the photo as owned and shows the "new" badge; a duplicate leaves the
        // ownership entry unchanged.
        if (PlayerDataControll.instance.photos[photoId] == 0)
        {
            PlayerDataControll.instance.photos[photoId] = 1;
            reward.transform.GetChild(3).gameObject.SetActive(true);
            reward.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = MultipleLanguageDatabase.database.newText;
        }
        else
        {
            reward.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks at random among photos whose golden flag equals isGolden, so it may return a photo the
    /// player already owns.
    /// </summary>
    void PhotoDrop(GameObject reward, bool isGolden)
    {
        // Scans photos.Length entries of goldenPhotos, so both arrays need at least that length.
        List<int> possiblePhotos = new List<int>();
        for (int i = 0; i < PlayerDataControll.instance.photos.Length; i++)
        {
            if (PlayerDataControll.instance.goldenPhotos[i] == isGolden)
            {
                possiblePhotos.Add(i);
            }
        }

        // If no photo matches isGolden, the list is empty and this lookup throws.
        int photo = possiblePhotos[UnityEngine.Random.Range(0, possiblePhotos.Count)];

        reward.transform.GetChild(1).GetComponent<Image>().sprite = this.photoSprite;
        reward.transform.GetChild(1).GetComponent<Image>().enabled = true;
        reward.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        reward.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
        reward.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("photo_" + (photo + 1).ToString("000"));
        reward.transform.GetChild(2).GetComponent<Text>().text = MultipleLanguageDatabase.database.photo + " #" + (photo + 1).ToString("00");
        // Candidates were filtered by isGolden, so this frame always matches the requested kind.
        if (PlayerDataControll.instance.goldenPhotos[photo])
        {
            reward.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = this.framePhotoSprite[1];
        }
        else
        {
            reward.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = this.framePhotoSprite[0];
        }
        if (PlayerDataControll.instance.photos[photo] == 0)
        {
            PlayerDataControll.instance.photos[photo] = 1;
            reward.transform.GetChild(3).gameObject.SetActive(true);
            reward.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = MultipleLanguageDatabase.database.newText;
        }
        else
        {
            reward.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the slot to an animated outfit preview in place of the static icon.
    /// </summary>
    void OutfitDrop(GameObject reward, int id = -1)
    {
        // The random pick runs from 1 to outfit.Length - 1, so index 0 is never chosen at random.
        int outfitId = id == -1 ? UnityEngine.Random.Range(1, PlayerDataControll.instance.outfit.Length) : id;

        reward.transform.GetChild(1).GetComponent<Image>().enabled = false;
        reward.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
        reward.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        // The path table is offset by one from the outfit index: outfit 3 reads entry 2, whose
        // name fills both placeholders of the path.
        reward.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/UIOutfit/{0}/{0}", StoreMenu.outfitUIResourcesPath[outfitId - 1]));
        // Unlike the path table, outfit names use the outfit index directly.
        reward.transform.GetChild(2).GetComponent<Text>().text = MultipleLanguageDatabase.database.outfitNames[outfitId];
        // Same ownership rule as photos: a first copy gets the "new" badge.
        if (PlayerDataControll.instance.outfit[outfitId] == 0)
        {
            PlayerDataControll.instance.outfit[outfitId] = 1;
            reward.transform.GetChild(3).gameObject.SetActive(true);
            reward.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = MultipleLanguageDatabase.database.newText;
        }
        else
        {
            reward.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the parent object, and this present with it.
    /// </summary>
    public void DestroyPresent()
    {
        Destroy(this.transform.parent.gameObject);
    }

    /// <summary>
    /// Plays one of two hit sounds at random; Range(0, 2) gives 0 or 1.
    /// </summary>
    void PlayHitSoundFX()
    {
        switch (UnityEngine.Random.Range(0, 2))
        {
            case 0:
                SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.PRESENT_HIT_1);
                break;
            case 1:
                SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.PRESENT_HIT_2);
                break;
        }
    }

    /// <summary>
    /// Same random choice between two clips, used for the bounce sound.
    /// </summary>
    public void PlayBounceSoundFX()
    {
        switch (UnityEngine.Random.Range(0, 2))
        {
            case 0:
                SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.PRESENT_BOUNCE_1);
                break;
            case 1:
                SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.PRESENT_BOUNCE_2);
                break;
        }
    }
    #endregion
}
