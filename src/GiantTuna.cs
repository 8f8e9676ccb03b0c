/*
 * Moves the body at a fixed horizontal speed every physics step and hides another object when
 * enabled. On touching Ground it loses gravity and vertical speed, so only the horizontal motion
 * remains.
 */
using UnityEngine;

public class GiantTuna : MonoBehaviour {
	public float velocity;
	public Rigidbody2D rb;
	public GameObject coitadossauro;

	void OnEnable() {
		coitadossauro.SetActive(false);
	}

	void FixedUpdate() {
		rb.velocity = new Vector2(velocity, rb.velocity.y);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.CompareTag("Ground")) {
			rb.gravityScale = 0;
			rb.velocity = Vector2.zero;
		}
	}

	public void EnableCoitadossauro() {
		coitadossauro.SetActive(true);
		// Disable is looked up by name and runs two seconds later.
		Invoke("Disable", 2f);
	}

	void Disable() {
		gameObject.SetActive(false);
	}
}
