/*
 * Checks for a Player-tagged collider entering this trigger while the controller reports grounded.
 */
using UnityEngine;

public class ColliderItems : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player") && DesnecessauroController.instance.isGrounded)
		{
		}
	}
}
