/*
 * Keeps track of the player's achievements. A single persistent instance checks each achievement
 * not yet flagged in PlayerDataControll's achievements array. It turns the player's stored
 * statistics into a progress ratio and, once that ratio reaches 1, flags the achievement and adds
 * its index to a queue. CheckAchievements runs once in Awake, then every two seconds between
 * StartCheck and StopCheck. ShowAchievementNotification takes the oldest queued index, fills the
 * notification widgets with its sprite, localized text and reward, and removes it. After every
 * check and every notification, the queue length is written to the Animator's
 * "UnlockedAchievementsCount" integer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AchievementsManager : MonoBehaviour {

	/// <summary>
	/// Sizes achievementProgress and bounds the check loop, so it must not exceed the length of
	/// PlayerDataControll's achievements array. Indices from 34 upward match no formula, keep
	/// progress 0 and never unlock.
	/// </summary>
	public int achievementsCount;
	/// <summary>
	/// Set by the first Awake to run; every later copy destroys itself.
	/// </summary>
	public static AchievementsManager instance;
	[HideInInspector]
	public ObscuredInt[,] achievementsRewards = new ObscuredInt[,]
		{{0,1000}, //[0] - Primeiro Achievement Linha 0
		{4,1}, //[1] - Segundo Achievement Linha 4
		{3,3000}, //[2] - Terceiro Achievement Linha 3
		{1,3000}, //[3] - Quarto Achievement Linha 1
		{2,3000}, //[4] - Quinto Achievement Linha 2
		{2,3000}, //[5] - Sexto Achievement
		{2,3000}, //[6] - Setimo Achievement
		{2,3000}, //[7] - Oitavo Achievement
		{2,3000}, //[8] - Nono Achievement
		{2,3000}, //[9] - Decimo Achievement
		{2,3000}, //[10] - Decimo Primeiro Achievement
		{2,3000}, //[11] - Decimo Segundo Achievement
		{2,3000}, //[12] - Decimo Terceiro Achievement
		{2,3000}, //[13] - Decimo Quarto Achievement
		{2,3000}, //[14] - Decimo Quinto Achievement
		{2,3000}, //[15] - Decimo Sexto Achievement
		{2,3000}, //[16] - Decimo Setimo Achievement
		{2,3000}, //[17] - Decimo Oitavo Achievement
		{2,3000}, //[18] - Decimo Nono Achievement
		{2,3000}, //[19] - Vigesimo Achievement
		{2,3000}, //[20] - Vigesimo Primeiro Achievement
		{2,3000}, //[21] - Vigesimo Segundo Achievement
		{2,3000}, //[22] - Vigesimo Terceiro Achievement
		{2,3000}, //[23] - Vigesimo Quarto Achievement
		{2,3000}, //[24] - Vigesimo Quinto Achievement
		{2,3000}, //[25] - Vigesimo Sexto Achievement
		{2,3000}, //[26] - Vigesimo Setimo Achievement
		{2,3000}, //[27] - Vigesimo Oitavo Achievement
		{2,3000}, //[28] - Vigesimo Nono Achievement
		{2,3000}, //[29] - Trigesimo Achievement
		{2,3000}, //[30] - Trigesimo Primeiro Achievement
		{2,3000}, //[31] - Trigesimo Segundo Achievement
		{2,3000}, //[32] - Trigesimo Terceiro Achievement
		{2,3000}}; //[33] - Trigesimo Quarto Achievement
	/// <summary>
	/// The order matters because reward kinds are stored as plain integers 0 to 4 and compared
	/// against these values.
	/// </summary>
	public enum RewardItem {
		Coins,
		CommonPresent,
		UncommonPresent,
		RarePresent,
		EpicPresent
	}

	/// <summary>
	/// Indices unlocked but not yet shown, oldest first; within one check they are added in
	/// ascending order.
	/// </summary>
	private List<int> unlockedAchievements = new List<int>();
	public GameObject achievementObject;
	/// <summary>
	/// Needs at least four sprites, one for each present kind.
	/// </summary>
	public Sprite[] presentsSprite;
	private Animator animator;
	/// <summary>
	/// Ratio from 0 to 1 for each achievement, reallocated in Awake, which replaces any values set
	/// in the inspector.
	/// </summary>
	public ObscuredFloat[] achievementProgress;

	/// <summary>
	/// The Animator is fetched before the first check because CheckAchievements ends by writing to
	/// it.
	/// </summary>
	private void Awake() {
		if (instance == null) {
			//if not, set instance to this
			DontDestroyOnLoad(gameObject);
			instance = this;
			animator = gameObject.GetComponent<Animator>();
			achievementProgress = new ObscuredFloat[achievementsCount];
			CheckAchievements();
		}
		//If instance already exists and it's not this:
		else if (instance != this) {
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of an AchievementsManager.
			Destroy(gameObject);
		}
	}

	public void StartCheck() {
		Debug.Log("Beginning check achievements...");
		// Runs immediately, then every 2 seconds until StopCheck cancels the invocations by method
		// name.
		InvokeRepeating("CheckAchievements", 0f, 2.0f);
	}

	public void StopCheck() {
		Debug.Log("Stop check achievements.");
		CancelInvoke ("CheckAchievements");
	}

	/// <summary>
	/// An achievement whose flag is already nonzero is never queued again, so each one is queued at
	/// most once. The f suffixes make every division floating point even for integer counters.
	/// </summary>
	public void CheckAchievements() {
		for (int i = 0, achievementCount = achievementsCount; i < achievementCount; i++) {
			if (PlayerDataControll.instance.achievements[i] == 0) {
				if (i == 0 || i == 1 || i == 2 || i == 3  || i == 4) {
					// Indices 0 to 4 use best single-run distance against 1000*(i+1). For example,
					// i=2 divides by 3000, so a bestDistance of 4500 gives 1.5, which is clamped
					// to 1 and unlocks.
					achievementProgress[i] = PlayerDataControll.instance.bestDistance / (1000f * (i + 1));
				} else if (i == 5) {
					// Indices 5 to 10 use total distance, with thresholds rising from 10000 to
					// 1000000.
					achievementProgress[i] = PlayerDataControll.instance.totalDistance / 10000f;
				} else if (i == 6) {
					achievementProgress[i] = PlayerDataControll.instance.totalDistance / 25000f;
				} else if (i == 7) {
					achievementProgress[i] = PlayerDataControll.instance.totalDistance / 50000f;
				} else if (i == 8) {
					achievementProgress[i] = PlayerDataControll.instance.totalDistance / 100000f;
				} else if (i == 9) {
					achievementProgress[i] = PlayerDataControll.instance.totalDistance / 500000f;
				} else if (i == 10) {
					achievementProgress[i] = PlayerDataControll.instance.totalDistance / 1000000f;
				} else if (i == 11) {
					// Indices 11 to 14 use jumped obstacles, with thresholds 500 to 5000.
					achievementProgress[i] = PlayerDataControll.instance.obstaclesJumped / 500f;
				} else if (i == 12) {
					achievementProgress[i] = PlayerDataControll.instance.obstaclesJumped / 1000f;
				} else if (i == 13) {
					achievementProgress[i] = PlayerDataControll.instance.obstaclesJumped / 2500f;
				} else if (i == 14) {
					achievementProgress[i] = PlayerDataControll.instance.obstaclesJumped / 5000f;
				} else if (i == 15) {
					// Indices 15 to 18 use rolled obstacles, with the same thresholds.
					achievementProgress[i] = PlayerDataControll.instance.obstaclesRolled / 500f;
				} else if (i == 16) {
					achievementProgress[i] = PlayerDataControll.instance.obstaclesRolled / 1000f;
				} else if (i == 17) {
					achievementProgress[i] = PlayerDataControll.instance.obstaclesRolled / 2500f;
				} else if (i == 18) {
					achievementProgress[i] = PlayerDataControll.instance.obstaclesRolled / 5000f;
				} else if (i == 19) {
					// Indices 19 to 27 use three power-up counters (entries 0, 1 and 2), each at
					// 25, 50 and 100.
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[0] / 25f;
				} else if (i == 20) {
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[0] / 50f;
				} else if (i == 21) {
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[0] / 100f;
				} else if (i == 22) {
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[1] / 25f;
				} else if (i == 23) {
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[1] / 50f;
				} else if (i == 24) {
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[1] / 100f;
				} else if (i == 25) {
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[2] / 25f;
				} else if (i == 26) {
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[2] / 50f;
				} else if (i == 27) {
					achievementProgress[i] = PlayerDataControll.instance.totalPowerUpsPicked[2] / 100f;
				} else if (i == 28) {
					// Indices 28 to 30 use bosses defeated, and 31 to 33 use revives, each at 25,
					// 50 and 100.
					achievementProgress[i] = PlayerDataControll.instance.bossDefeated / 25f;
				} else if (i == 29) {
					achievementProgress[i] = PlayerDataControll.instance.bossDefeated / 50f;
				} else if (i == 30) {
					achievementProgress[i] = PlayerDataControll.instance.bossDefeated / 100f;
				} else if (i == 31) {
					achievementProgress[i] = PlayerDataControll.instance.totalRevive / 25f;
				} else if (i == 32) {
					achievementProgress[i] = PlayerDataControll.instance.totalRevive / 50f;
				} else if (i == 33) {
					achievementProgress[i] = PlayerDataControll.instance.totalRevive / 100f;
				}

				// Setting the flag to 1 makes later checks skip this index.
				if (achievementProgress[i] >= 1f) {
					achievementProgress[i] = 1f;
					PlayerDataControll.instance.achievements[i] = 1;
					unlockedAchievements.Add(i);
				}
			} else {	
				// Already flagged, so the progress bar shows as complete.
				achievementProgress[i] = 1f;
			}
		}
		animator.SetInteger("UnlockedAchievementsCount", unlockedAchievements.Count);
	}

	/// <summary>
	/// Does nothing when the queue is empty. The layout relies on child order: 0 is the icon, 2 the
	/// title, 3 the description, 4 the coin panel with its text at child 1, and 5 the present
	/// image.
	/// </summary>
	public void ShowAchievementNotification() {
		if(unlockedAchievements.Count > 0) {
			// The icon resource name uses a two-digit, one-based number, so id 0 loads
			// "achievement_01" and id 33 loads "achievement_34".
			ObscuredInt achievementId = unlockedAchievements[0];
			// Sprite
			achievementObject.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("achievement_" + (achievementId + 1).ToString("00"));
			// Title and msg
			achievementObject.transform.GetChild(2).GetComponent<Text>().text = MultipleLanguageDatabase.database.achievementsTitle[achievementId];
			achievementObject.transform.GetChild(3).GetComponent<Text>().text = MultipleLanguageDatabase.database.achievementsDescription[achievementId];
			// A stored kind outside 0 to 4 matches no case and leaves children 4 and 5 as they
			// were.
			switch ((int)achievementsRewards[achievementId, 0]) {
			case (int)RewardItem.Coins:
				achievementObject.transform.GetChild(4).gameObject.SetActive(true);
				achievementObject.transform.GetChild(4).GetChild(1).GetComponent<Text>().text = "x " + achievementsRewards[achievementId, 1].ToString();
				achievementObject.transform.GetChild(5).gameObject.SetActive(false);
				break;
			case (int)RewardItem.CommonPresent:
				achievementObject.transform.GetChild(4).gameObject.SetActive(false);
				achievementObject.transform.GetChild(5).gameObject.SetActive(true);
				// Present kinds 1 to 4 map to presentsSprite entries 0 to 3.
				achievementObject.transform.GetChild(5).GetComponent<Image>().sprite = presentsSprite[0];
				break;
			case (int)RewardItem.UncommonPresent:
				achievementObject.transform.GetChild(4).gameObject.SetActive(false);
				achievementObject.transform.GetChild(5).gameObject.SetActive(true);
				achievementObject.transform.GetChild(5).GetComponent<Image>().sprite = presentsSprite[1];
				break;
			case (int)RewardItem.RarePresent:
				achievementObject.transform.GetChild(4).gameObject.SetActive(false);
				achievementObject.transform.GetChild(5).gameObject.SetActive(true);
				achievementObject.transform.GetChild(5).GetComponent<Image>().sprite = presentsSprite[2];
				break;
			case (int)RewardItem.EpicPresent:
				achievementObject.transform.GetChild(4).gameObject.SetActive(false);
				achievementObject.transform.GetChild(5).gameObject.SetActive(true);
				achievementObject.transform.GetChild(5).GetComponent<Image>().sprite = presentsSprite[3];
				break;
			}
			// Removed only after the display is filled, so the Animator sees the count drop by
			// one.
			unlockedAchievements.RemoveAt(0);
			animator.SetInteger("UnlockedAchievementsCount", unlockedAchievements.Count);
		}
	}
}
