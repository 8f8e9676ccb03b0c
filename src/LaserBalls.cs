/*
 * Collectible that takes one of two hue tints at random on each enable and adds half a laser
 * charge when the player touches it. It deactivates on leaving a Collider Disable trigger.
 */
using UnityEngine;

public class LaserBalls : MonoBehaviour {
	public bool catchLaserBall;

	void DisableGameObject() {
		gameObject.SetActive(false);
	}

	void OnEnable() {
		catchLaserBall = false;

		if (UnityEngine.Random.Range(0, 2) == 1) {
			GetComponent<SpriteRenderer>().material.SetFloat("_HueShift", 0);
		} else {
			GetComponent<SpriteRenderer>().material.SetFloat("_HueShift", 162);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			catchLaserBall = true;
			// From empty, two catches fill the bar, less whatever the 0.1-per-second drain takes
			// in between.
			HUD.instance.AddLaserPower(0.5f);
			GetComponent<Animator>().SetTrigger("Catch");
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag("Collider Disable")) {
			DisableGameObject();
		}
	}

	void OnDisable() {
		CancelInvoke();
	}
}
