/*
 * When enabled, reveals each coin column in turn, spaced timeActive seconds apart unless
 * GenerateLevel asks for all at once. The whole group deactivates once it falls
 * positionCameraDisable units behind the main camera.
 */
using System.Collections;
using UnityEngine;

public class GroupCoins : MonoBehaviour {
	public GameObject[] column;
	public float size;
	public float positionCameraDisable;
	public float timeActive;

	void OnEnable() {
		float time = 0f;
		float timeWave = GenerateLevel.instance.activeCoinsWithoutTime ? 0f : timeActive;

		for (int i = 0; i < column.Length; i++) {
			column[i].SetActive(false);
			// Reactivates every coin in the column, so children turned off during an earlier use
			// return.
			foreach (Transform child in column[i].transform) {
				child.gameObject.SetActive(true);
			}
			StartCoroutine(ActiveObject(column[i], time));
			// With timeActive 0.5 and three columns, the columns appear after 0, 0.5 and 1.0
			// seconds.
			time += timeWave;
		}
	}

	void FixedUpdate() {
		CheckItensOutCamera();
	}

	void CheckItensOutCamera() {
		if(gameObject.transform.position.x <= Camera.main.transform.position.x - positionCameraDisable) {
			gameObject.SetActive(false);
		}
	}

	IEnumerator ActiveObject(GameObject columnCoin, float time) {
		yield return new WaitForSeconds(time);
		columnCoin.SetActive(true);
	}
}
