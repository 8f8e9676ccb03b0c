/*
 * Drives one pooled coin, worth 1 point, or 2 with the second material while double coins are on,
 * and follows later switches through GameController.Change. The player's first touch adds the
 * points and plays the catch animation. During a magnet power-up, a coin inside the magnet radius
 * is drawn toward the player's coin point.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

public class Coins : MonoBehaviour
{
	public Animator animatorCoin;

	private SpriteRenderer spriteRederer;

	private ObscuredInt points;

	private bool magneticCoin;

	private bool catchCoin;

	private void OnEnable()
	{
		catchCoin = false;
		magneticCoin = false;
		GameController.Change += ChangeColorCoin;
		spriteRederer = GetComponent<SpriteRenderer>();
		points = 1;
		// Any exception here is swallowed, which leaves the coin at 1 point with its current
		// material.
		try
		{
			if (GameController.instance.doubleCoin)
			{
				spriteRederer.material = GameController.instance.materials[1];
				points = 2;
			}
		}
		catch (Exception)
		{
		}
	}

	private void OnDisable()
	{
		GameController.Change -= ChangeColorCoin;
		spriteRederer.material = GameController.instance.materials[0];
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// catchCoin keeps one coin from paying twice while its catch animation plays.
		if (other.CompareTag("Player") && !this.catchCoin)
		{
			catchCoin = true;
			animatorCoin.SetTrigger("Catch");
			GameController.instance.coins += points;
			SoundManager.instance.PlaySoundFXWithDelay(SoundManager.FXClipsType.COIN);
		}
	}

	private void DisableCoin()
	{
		gameObject.SetActive(false);
	}

	private void FixedUpdate()
	{
		if (GameController.instance.magnetCoin && Vector3.Distance(transform.position, DesnecessauroController.instance.transformCoin.transform.position) < DesnecessauroController.instance.diameterMagneticCoin)
		{
			magneticCoin = true;
		}
		if (magneticCoin)
		{
			// The step grows as the coin gets closer: at distance 3 with a 0.02 s step, t is 0.14,
			// and below 0.5 units the coin snaps to the target.
			transform.position = Vector3.Lerp(transform.position, DesnecessauroController.instance.transformCoin.transform.position, Time.deltaTime * 21f * (1f / Vector3.Distance(transform.position, DesnecessauroController.instance.transformCoin.transform.position)));
			if (Vector3.Distance(transform.position, DesnecessauroController.instance.transformCoin.transform.position) < 0.5f)
			{
				transform.position = DesnecessauroController.instance.transformCoin.transform.position;
			}
		}
	}

	private void ChangeColorCoin()
	{
		if (GameController.instance.doubleCoin)
		{
			spriteRederer.material = GameController.instance.materials[1];
			points = 2;
		}
		else
		{
			spriteRederer.material = GameController.instance.materials[0];
			points = 1;
		}
	}
}
