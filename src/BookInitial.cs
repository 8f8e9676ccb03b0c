/*
 * On touching Ground, plays the grounded animation, stops the body falling, pins it at a fixed
 * height and destroys it two seconds later.
 */
using UnityEngine;

public class BookInitial : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Ground"))
		{
			Rigidbody2D rb = GetComponent<Rigidbody2D>();
			GetComponent<Animator>().SetTrigger("isGrounded");
			rb.gravityScale = 0f;
			rb.velocity = Vector2.zero;
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, -3.64f);
			Destroy(gameObject, 2f);
		}
	}
}
