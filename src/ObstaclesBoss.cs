/*
 * Launches a projectile upward when enabled, using one of two paired settings for gravity, launch
 * force and hue. When it touches ground it stops and snaps to a fixed height. It deactivates once
 * it falls behind the camera.
 */
using UnityEngine;

public class ObstaclesBoss : MonoBehaviour {

	public Animator animator;
	public Rigidbody2D rb;
	public float[] force;
	public float[] gravity;

	void OnEnable(){
		// 33% chance to do the second type of projectile

		if (Random.Range (0, 3) > 0 || !GenerateLevel.instance.flagFirstBoss) {
			// A roll of 1 or 2 from Random.Range(0, 3), or flagFirstBoss being false, picks
			// gravity[0], a force between force[0] and force[1], and no hue shift.
			rb.gravityScale = gravity [0];
			rb.AddForce (new Vector2 (0f, Random.Range (force [0], force [1])));
			GetComponent<SpriteRenderer> ().material.SetFloat ("_HueShift", 0f);
		
		} else {
			rb.gravityScale = gravity [1];
			rb.AddForce (new Vector2 (0f, Random.Range (force [2], force [3])));
			GetComponent<SpriteRenderer> ().material.SetFloat ("_HueShift", 215f);	
		}

	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Ground")) {
			animator.SetTrigger ("isGrounded");
			rb.gravityScale = 0f;
			rb.velocity = Vector2.zero;
			gameObject.transform.position = new Vector3 (gameObject.transform.position.x, -3.64f);
		}
	}

	void FixedUpdate () {
		// Deactivates once 15 units left of the camera; OnEnable applies a fresh launch on the
		// next activation.
		if (gameObject.transform.position.x <= Camera.main.transform.position.x - 15f) {
			gameObject.SetActive (false);
		}
	}
}
