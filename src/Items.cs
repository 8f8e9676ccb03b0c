/*
 * Level piece that may carry one randomly chosen coin prefab and locates its Jump and Bottom child
 * colliders by name. When disabled, it removes its coin and resets those colliders. It plays an
 * Out animation and an impact sound if the invincible player hits it, and it turns off on leaving
 * a Collider Disable trigger.
 */
using System;
using UnityEngine;

public class Items : MonoBehaviour {
	public GameObject[] coins;
	GameObject activeCoin;
	GameObject colliderJump;
	GameObject colliderBottom;
	public Vector2[] positionCoins;
	public Vector2 positionPowerUps;
	public bool hasCoin;
	public int itemType;
	public float length;

	void Start() {
		// This starting coin flip is later overwritten by Coin and DisableCoins.
		hasCoin = UnityEngine.Random.Range(0, 2) == 0;

		// Only direct children are searched, and a missing child leaves its field null.
		foreach (Transform child in transform) {
			if (child.name == "Jump") {
				colliderJump = child.gameObject;
			} else if (child.name == "Bottom") {
				colliderBottom = child.gameObject;
			}
		}
	}

	void OnDisable() {
		DisableCoins();
		// Restores the default collider state, with Jump on and Bottom off, so the piece is ready
		// for reuse.
		try {
			if (colliderJump != null) {
				colliderJump.SetActive(true);
			}

			if (colliderBottom != null) {
				colliderBottom.SetActive(false);
			}
		}
		catch (Exception) {
		}
	}

	public void DisableCoins() {
		hasCoin = false;
		Destroy(activeCoin);
		activeCoin = null;
	}

	public void Coin(int maxCoin, int resultCoin) {
		// Spawns with probability 1/maxCoin: with maxCoin 3 and resultCoin 0, it spawns when Range
		// returns 0 out of 0, 1, 2.
		if (UnityEngine.Random.Range(0, maxCoin) == resultCoin && coins.Length > 0) {
			int value = UnityEngine.Random.Range(0, coins.Length);
			activeCoin = Instantiate(coins[value]);
			activeCoin.transform.parent = gameObject.transform;
			// The same index picks both the prefab and its position, so positionCoins needs at
			// least as many entries as coins.
			activeCoin.transform.localPosition = positionCoins[value];
			activeCoin.SetActive(true);
			hasCoin = true;
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player") && GameController.instance.invincibility) {
			GetComponent<Animator>().SetTrigger("Out");
			SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.IMPACT);
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag("Collider Disable")) {
			gameObject.SetActive(false);
		}
	}
}
