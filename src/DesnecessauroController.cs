/*
 * Runs the player character. Update turns touches into jumps or twists and rewrites the
 * rigidbody's horizontal speed from the `velocity` field every frame. Death, revive, dash, the
 * banana run and the invincibility power-up change speed by easing that one field over several
 * frames, through coroutines or zero-delay Invoke chains. ChoosePowerUp starts each power-up and
 * schedules its end with Invoke. CheckLaser ends a boss fight in one of two ways: it pins the
 * character to the ground (Laser), or it runs the table sequence (CheckTable, CoroutineJump,
 * EndTuna). Shared game state is read and written on the GameController, GenerateLevel, HUD and
 * SoundManager singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class DesnecessauroController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start rather than Awake, so it stays null until this component's Start has run.
	/// </summary>
	public static DesnecessauroController instance;

	//Variáveis para configurar no inspector.
	public Transform groundCheck, transformCoin, shadow;
	/// <summary>
	/// laser and banana stay true while a ground-pinning move is moving toward its target height.
	/// tuna is set by CoroutineJump and cleared by EndTuna. decreaseVelocityAux lets the BananaOver
	/// step run only once per deceleration.
	/// </summary>
	public bool isGrounded, doubleJump, laser, banana, tuna, decreaseVelocityAux;
	public bool dash, dashAux, cameraFollow, playerInput, death, TESTE, TESTE2;
	public LayerMask groundLayer;
	public Rigidbody2D rigidbody;
	/// <summary>
	/// timeTouch holds the Time.time of the last accepted jump. Two touches in the same frame
	/// therefore cannot fire both a jump and a double jump.
	/// </summary>
	public float timeTouch, jumpForce, doubleJumpForce, velocity, velocityAux, velocityMax, 
				 velocityDash, velocityPowerUpInvincibility, velocityDeath, diameterMagneticCoin, distancePowerUpRun;
	/// <summary>
	/// ChangeVelocity reads this as [min, max], so it needs at least two entries.
	/// </summary>
	public float[] velocityMinMaxAdd;
	public int countLaserBalls;
	public Animator animator, animatorMagnetic;
	public GameObject gameObjectMagnetic, gameObjectInvincibility, prefabTable, currentTable, giantTuna, desnecessauroChild;
	public Material[] materials;
	public SpriteRenderer spriteRederer;
	public PowerUpInvincibility powerUpInvincibility;

	void Start()
	{
		// Touches are ignored until EnablePlayerInput is called.
		DisablePlayerInput();

		instance = this;
	}

	void Update()
	{
		if (Input.touchCount > 0)
		{
			if (!GameController.instance.pause && !GameController.instance.gameState.Equals("Game Over") && playerInput)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					// Touch positions start at the bottom-left, so this rect covers the left half
					// and the lower three quarters. For example, on a 1920x1080 screen it spans x
					// 0..960 and y 0..810, using integer division. touchDefault decides which half
					// jumps.
					Rect touchLeft = new Rect(0, 0, Screen.width / 2, (Screen.height / 4) + (Screen.height / 2));
					if (touchLeft.Contains(Input.GetTouch(i).position))
					{
						if (Input.GetTouch(i).phase == TouchPhase.Began)
						{
							if (GameController.instance.touchDefault)
							{
								JumpButton();
							}
							else
							{
								TwistButton();
							}
						}
					}

					Rect touchRight = new Rect(Screen.width / 2f, 0, Screen.width / 2, (Screen.height / 4) + (Screen.height / 2));
					if (touchRight.Contains(Input.GetTouch(i).position))
					{
						if (Input.GetTouch(i).phase == TouchPhase.Began)
						{
							if (GameController.instance.touchDefault)
							{
								TwistButton();
							}
							else
							{
								JumpButton();
							}
						}
					}
				}
			}
		}

		// Only the x speed is forced here; y is left to gravity and the jump forces.
		rigidbody.velocity = new Vector2(velocity, rigidbody.velocity.y);
	}

	void FixedUpdate()
	{
		// A circle of radius 0.1 around groundCheck that overlaps groundLayer counts as grounded.
		isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.1f, groundLayer);

		if (isGrounded)
		{
			animator.ResetTrigger("DoubleJump");
		}

		// The animator bool still holds the previous step's value. The landing sound therefore
		// plays only on the airborne-to-grounded transition, not on every grounded step.
		if(isGrounded && isGrounded != animator.GetBool("isGrounded"))
		{
			SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.ON_GROUND);
		}

		animator.SetBool("isGrounded", isGrounded);
	}

	public void ChoosePowerUp(string name)
	{
		// powerUp is set even when the name matches none of the three branches. Index 0, 1 and 2
		// stand for Magnetic, Double Coin and Pudim. Each duration is looked up by the player's
		// level for that power-up.
		GameController.instance.powerUp = true;

		if(name.Equals("Magnetic"))
		{
			EnablePowerUpMagnetic();
			GameController.instance.totalPowerUpsPicked[0]++;
			HUD.instance.ShowPowerUpTimer(0, GameController.instance.powerUpsTime[PlayerDataControll.instance.powerUps[0]]);
		}

		else if(name.Equals("Double Coin"))
		{
			EnablePowerUpDoubleCoin();
			GameController.instance.totalPowerUpsPicked[1]++;
			HUD.instance.ShowPowerUpTimer(1, GameController.instance.powerUpsTime[PlayerDataControll.instance.powerUps[1]]);
		}

		else if(name.Equals("Pudim"))
		{
			EnablePowerUpInvincibility();
			GameController.instance.totalPowerUpsPicked[2]++;
			HUD.instance.ShowPowerUpTimer(2, GameController.instance.powerUpsTime[PlayerDataControll.instance.powerUps[2]]);
		}
	}


	//Utiliza as variáveis laser e banana para fixar o Desnecessaurin no chão.
	void Laser()
    {
    	// Calls itself again by a zero-delay Invoke, so it runs once more on a following frame,
    	// moving 15 units per second toward y = -1.49. Starting from y = 3 at 60 fps, each step
    	// moves 0.25, so about 17 steps bring it below -1.
    	if(transform.position.y > -1.49f && laser)
		{
    		transform.Translate(new Vector3(0, -15f * Time.deltaTime));
			Invoke("Laser", 0);
		}

		else if(transform.position.y < -1.49f && laser)
		{
    		transform.Translate(new Vector3(0, 15f * Time.deltaTime));
			Invoke("Laser", 0);
		}

		// Once y is between -1.9 and -1 while laser is set, the character snaps to -1.49 and the
		// boss counts as defeated. Clearing laser makes any call already queued do nothing.
		if(transform.position.y > -1.9f)
		{
			if(transform.position.y < -1f && laser)
			{
				transform.position = new Vector3(transform.position.x, -1.49f);
				animator.ResetTrigger("DoubleJump");
				animator.SetTrigger("Laser");
				GenerateLevel.instance.flagFirstBoss = true;
				GameController.instance.bossDefeated++;
				laser = false;
				GenerateLevel.instance.BossDeath(7.2f, 0.7f, 7f, 12f, 14f, 14f);
				Invoke("DisableTempInvincibility", 3.5f);
				dash = false;
				dashAux = false;
			}
		}
    }




	public void EnablePlayerInput()
	{
		playerInput = true;
	}

	public void DisablePlayerInput()
	{
		playerInput = false;
	}

	//Método chamado quando o botão de pulo é pressionado.
	public void JumpButton()
	{
		// Clears a queued Twist trigger so it cannot play after the jump.
		CancelTwist();

		// A ground jump arms doubleJump. The next accepted press in the air uses it up.
		if(isGrounded && Time.time != timeTouch)
		{
			Jump();
			doubleJump = true;
			timeTouch = Time.time;
		}
		else if(doubleJump && Time.time != timeTouch)
		{
			doubleJump = false;
			DoubleJump();
			timeTouch = Time.time;
		}
	}

	//Método chamado quando o botão de rotinho é pressionado.
	public void TwistButton()
	{
		// Twisting is allowed only while the child object sits exactly at local x 0.
		if(desnecessauroChild.transform.localPosition.x == 0)
		{
			dash = true;
			dashAux = true;
			animator.SetTrigger("Twist");
			SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.DASH);
		}
	}

	//Faz o Desnecessauro pular.
	void Jump()
	{
		animator.SetTrigger("Jump");
		rigidbody.AddForce(new Vector2(0f, jumpForce));
		SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.JUMP);
	}

	//Faz o Desnecessauro pular no ar.
	void DoubleJump()
	{
		animator.SetTrigger("DoubleJump");
		// Zeroing the velocity first makes the double jump's height independent of the fall speed.
		// The x speed comes back in the next Update.
		rigidbody.velocity = Vector2.zero;
		rigidbody.AddForce(new Vector2(0f, doubleJumpForce));
		SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.DOUBLE_JUMP);
	}

	//Método responsável por matar o Desnecessauro caso encoste em um obstáculo.
	public void Death()
	{
		// Saved so that IncreaseVelocityRevive can climb back to the speed the character died at.
		velocityDeath = velocity;
		GameController.instance.GameOver();
		// Stops the periodic speed drift so it cannot fight the slowdown.
		CancelInvoke("ChangeVelocity");
		GenerateLevel.instance.DesnecessauroDeath();
		animator.SetTrigger("Death");
		StartCoroutine(DecreaseVelocityDeath());
		shadow.gameObject.SetActive(false);
		groundCheck.gameObject.SetActive(false);
		death = true;
		cameraFollow = false;

		// If the magnet is active, its scheduled end is cancelled and the magnet is switched off
		// right away.
		if(GameController.instance.magnetCoin != false)
		{
			CancelInvoke("DisablePowerUpMagnetic");
			DisablePowerUpMagnetic();
			GenerateLevel.instance.CheckCoinsForRevive();
		}

		SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.DEATH);
	}

	//Revive o Desnecessauro quando ele encosta na área visível da tela.
	public void Revive()
	{
		GameController.instance.invincibilityTemp = true;
		GameController.instance.invincibility = true;
		animator.ResetTrigger("Jump");
		animator.ResetTrigger("DoubleJump");
		animator.ResetTrigger("Twist");
		rigidbody.isKinematic = false;
		// The character reappears at y = 6 and falls back in with physics, since isKinematic is
		// turned off above.
		gameObject.transform.position = new Vector2(gameObject.transform.position.x, 6f);
		animator.SetTrigger("Revive");
		spriteRederer.enabled = true;		
		StartCoroutine(IncreaseVelocityRevive());
		GameController.instance.Revive();
		GenerateLevel.instance.DefineParametersRevive();
		death = false;
	}

	//Aumenta a velocidade do jogo durante um tempo quando o Desnecessauro revive.
	IEnumerator IncreaseVelocityRevive()
	{
		// Lerp only approaches its target, so the loop stops within 1 of it. With t = 3 × 0.0167
		// at 60 fps, each frame closes about 5% of the gap. Rising from 0 to 20 takes about 59
		// frames. When it finishes, the revive goes on into the invincibility power-up.
		while(velocity < velocityDeath - 1)
		{
			velocity = Mathf.Lerp(velocity, velocityDeath, Time.deltaTime * 3f);
			yield return null;
		}

		velocity = velocityDeath;
		EnablePowerUpInvincibility();
	}

	//Diminui a velocidade do jogo durante um tempo quando o Desnecessauro morre.
	IEnumerator DecreaseVelocityDeath()
	{
		while(velocity > 0.5f)
		{
			// Negating both sides gives velocity × (1 − t). Mathf.Lerp clamps t to 1, so a frame
			// of 0.5 s or longer drops the speed straight to 0.
			velocity = Mathf.Lerp(-velocity, -0, Time.deltaTime * 2f) * -1f;
			yield return null;
		}

		velocity = 0;
	}

	//Aumenta a velocidade do jogo conforme o Desnecessauro avança na fase.
	public void IncreaseVelocityTutorial()
	{		
		StartCoroutine(IncreaseVelocityMaxTutorial());
	}

	IEnumerator IncreaseVelocityMaxTutorial()
	{
		while(velocity < velocityMax - 1)
		{
			// Time.deltaTime / 2 closes under 1% of the gap per frame at 60 fps, so this climb is
			// slow. EvaluateBoss runs 2 s after the climb reaches velocityMax.
			velocity = Mathf.Lerp(velocity, velocityMax, Time.deltaTime / 2f);
			yield return null;
		}

		velocity = velocityMax;
		yield return new WaitForSeconds(2);
		GenerateLevel.instance.EvaluateBoss();
	}

	//Reseta a fase quando o Desnecessauro morre.
	void DeathReset()
	{
		SceneManager.LoadScene("Scene");
	}

	//Muda a velocidade do jogo em baixas proporções durante um certo tempo.
	public void ChangeVelocity()
    {
		// The method reschedules itself every 4 s whether or not anything was added, so only
		// CancelInvoke stops the loop. For example, with max 20 and range [0.3, 1], 19.5 + 0.8 =
		// 20.3 is clamped to 20. A speed already above max, such as during invincibility, is left
		// unchanged.
		if(velocity < velocityMax)
		{
			velocity += Random.Range(velocityMinMaxAdd[0], velocityMinMaxAdd[1]);
			if(velocity > velocityMax)
			{
				velocity = velocityMax;
			}
		}

		Invoke("ChangeVelocity", 4);
    }



	//Ativa a habilidade de Laser (apenas durante o Boss) que faz o Desnecessauro ficar fixo para destruir os obstáculos.
	public void CheckLaser()
	{
		Debug.Log("------------");
		Debug.Log("CheckLaser()");
		Debug.Log("laserLoaded = " + HUD.instance.laserLoaded);
		Debug.Log("laser = " + laser);
		if(HUD.instance.laserLoaded && !laser)
		{
			EnableTempInvincibility();
			DisablePlayerInput();
			// Sceneries 1 and 3 use the table sequence. Every other scenery pins the character in
			// place: gravity 0 with frozen Y.
			if(GenerateLevel.instance.currentScenery == 1 || GenerateLevel.instance.currentScenery == 3)
			{
				GenerateLevel.instance.DisableAttackBoss();
				CheckTable();
			}
			else
			{
				if(!laser)
				{
					rigidbody.velocity = Vector2.zero;
					laser = true;
					Laser();
					countLaserBalls = 0;
					ChangeGravity(0);
				}
			}
		}
	}

	void CheckTable()
	{		
		Debug.Log("------------");
		Debug.Log("CheckTable()");
		Debug.Log("isGrounded = " + isGrounded);
		Debug.Log("dash = " + dash);
		// Polls every 0.1 s until the character is grounded and not dashing. Meanwhile the child
		// is asked to check its dash. The table appears 22 units ahead.
		if(isGrounded && !dash)
		{
			currentTable = Instantiate(prefabTable);
			currentTable.transform.position = new Vector2(transform.position.x + 22f, 5.22f);
			currentTable.SetActive(true);

			Debug.Log("Começou: " + Time.time);
			
			StartCoroutine(CoroutineJump(0.75f));
		}
		else
		{
			desnecessauroChild.GetComponent<DesnecessauroChild>().CheckDashActive();
			Invoke("CheckTable", 0.1f);
		}
	}

	IEnumerator CoroutineJump(float time)
	{
		yield return new WaitForSeconds(time);
		JumpButton();
		// The second wait is 1.18 minus time, so BossDeath fires 1.18 s after the start whatever
		// value time has. With 0.75, the jump comes at 0.75 s and the wait is 0.43 s.
		yield return new WaitForSeconds(1.18f - time);
		GenerateLevel.instance.BossDeath(8.5f, 0, 0, 14.2f, 10f, 13f);
		tuna = true;
		animator.SetTrigger("SingingEnter");
		HUD.instance.HideLaser(6.8f);
		SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.BOLINHO_ATUM);
	}

	public void EndTuna()
	{
		GenerateLevel.instance.flagFirstBoss = true;
		GameController.instance.bossDefeated++;
		tuna = false;
		JumpButton();
		// The field is cleared at once while Destroy waits 2 s. The object is still destroyed
		// later, and a new CheckTable can spawn a fresh table.
		currentTable.transform.parent = null;
		// Input comes back 0.3 s later. The jump above is a direct call, so disabled input does
		// not block it.
		Invoke("EnablePlayerInput", 0.3f);
		Destroy(currentTable, 2f);
		currentTable = null;
		DisableTempInvincibility();
	}

	public void ShowGiantTuna()
	{
		giantTuna.transform.position = new Vector3(transform.position.x - 10f, 1.2f);
		giantTuna.SetActive(true);
	}
	

	//Altera a gravidade do Desnecessauro, utilizado quando libera o Laser ou retorna dele.
	public void ChangeGravity(float gravity)
	{
		rigidbody.gravityScale = gravity;
		// Gravity 0 also freezes Y so the body cannot drift vertically. Any other value leaves
		// only the rotation frozen.
		rigidbody.constraints =
		gravity == 0 ? RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation : RigidbodyConstraints2D.FreezeRotation;
	}

	void ChangeForCoins()
	{
		GenerateLevel.instance.gameplayType = "Coins";
	}


	public void CancelTwist()
	{
		animator.ResetTrigger("Twist");
	}

	private void EnableDash()
	{
		dash = true;
	}

	private void DisableDash()
	{
		dash = false;
	}

	public IEnumerator DecreaseVelocityDash()
	{
		// The target is 0.7 below the current speed but never below 10. For example, 12 becomes
		// 11.3 and 10.5 becomes 10. A speed under 10 skips the loop and is snapped up to 10.
		float newVelocity = velocity < 10.7f ? 10 : velocity - 0.7f;
        // Lerp never reaches its target, so the loop stops within 0.05 of it and then snaps.
        while(velocity > newVelocity + 0.05f)
        {
            velocity = Mathf.Lerp(-velocity, -newVelocity, Time.deltaTime * 2) * -1;
            yield return null;
        }
        velocity = newVelocity;
	}



	//Utiliza as variáveis laser e banana para fixar o Desnecessaurin no chão.
	void Banana()
    {
    	// Same approach as Laser. On arrival, it starts the banana run with the distance stored by
    	// StartPowerUpRun.
    	if(transform.position.y > -1.49f && banana)
		{
    		transform.Translate(new Vector3(0, -15f * Time.deltaTime));
			Invoke("Banana", 0);
		}

		else if(transform.position.y < -1.49f && banana)
		{
    		transform.Translate(new Vector3(0, 15f * Time.deltaTime));
			Invoke("Banana", 0);
		}

		if(transform.position.y > -1.9f)
		{
			if(transform.position.y < -1f && banana)
			{
				transform.position = new Vector3(transform.position.x, -1.49f);
				animator.ResetTrigger("DoubleJump");
				animator.SetTrigger("Banana");
				banana = false;
				StartCoroutine(PowerUpRun(distancePowerUpRun));
				GameController.instance.bananaActive = true;
			}
		}
    }




	public void StartPowerUpRun(float distance)
	{
		// Ignored while a banana move is already running. The distance goes into a field because
		// Banana is re-invoked by name and cannot take arguments.
		if(!banana)
		{
			distancePowerUpRun = distance;
			banana = true;
			Banana();
		}
	}

	IEnumerator PowerUpRun(float distance)
    {
		GenerateLevel.instance.PowerUpBananaBegin();
        GameController.instance.multiplierDistance = 2;
		GameController.instance.invincibilityTemp = true;
		Invoke("ChangeForCoins", 4.5f);
		// The run lasts distance / (100 × multiplierDistance) + 0.4 seconds. For example, 1000
		// with multiplier 2 gives 5.4 s.
		yield return new WaitForSeconds(distance / (100 * GameController.instance.multiplierDistance) + 0.4f);
		decreaseVelocityAux = true;
		DecreaseVelocityBanana();
		CancelTwist();
    }

	public void IncreaseVelocityBanana()
	{
		// Repeats once per frame until the speed reaches 96, then snaps to 100.
		velocity = Mathf.Lerp(velocity, 100, Time.deltaTime * 3f);

		if(velocity >= 96)
		{
			velocity = 100;
		}
		else
		{
			Invoke("IncreaseVelocityBanana", 0);
		}
	}

	void DecreaseVelocityBanana()
	{
		// Eases toward 16. From 100 at 60 fps, the first step gives 100 − 0.05 × 84 = 95.8.
		velocity = Mathf.Lerp(-velocity, -16, Time.deltaTime * 3f) * -1;

		// When the speed falls to 60, this block fires once, guarded by decreaseVelocityAux. At 20
		// the speed snaps to 16, because the Lerp would never reach 16 exactly, and the run's
		// flags are cleared.
		if(velocity <= 60 && decreaseVelocityAux)
		{
			GenerateLevel.instance.activeCoinsWithoutTime = false;
			decreaseVelocityAux = false;
			animator.SetTrigger("BananaOver");
			
			GenerateLevel.instance.countItemsSpawnAux = 0;
			GenerateLevel.instance.Invoke("DefineParametersPowerUp", 2f);
		}

		if(velocity <= 20)
		{
			velocity = 16;
			GameController.instance.multiplierDistance = 1;
			GenerateLevel.instance.PowerUpBananaEnd();
			GameController.instance.bananaActive = false;
			CancelTwist();
			GameController.instance.invincibilityTemp = false;
		}
		else
		{
			Invoke("DecreaseVelocityBanana", 0);
		}
	}

	void EnableTempInvincibility()
	{
		GameController.instance.invincibilityTemp = true;
	}

	void DisableTempInvincibility()
	{
		GameController.instance.invincibilityTemp = false;
	}



	void EnablePowerUpDoubleCoin()
	{
		GameController.instance.ChangeColorPowerUp();
		// The end is scheduled with the same duration the HUD timer shows.
		Invoke("DisablePowerUpDoubleCoin", GameController.instance.powerUpsTime[PlayerDataControll.instance.powerUps[1]]);
		GenerateLevel.instance.gameplayType = "Coins";
		GameController.instance.doubleCoin = true;
		SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.POWER_UP_DOUBLE_COINS);
	}

	void DisablePowerUpDoubleCoin()
	{
		GameController.instance.ChangeColorPowerUp();
		GameController.instance.powerUp = false;
		GameController.instance.doubleCoin = false;
	}



	void EnablePowerUpMagnetic()
	{
		gameObjectMagnetic.SetActive(true);
		GenerateLevel.instance.gameplayType = "Coins";
		Invoke("DisablePowerUpMagnetic", GameController.instance.powerUpsTime[PlayerDataControll.instance.powerUps[0]]);
		GameController.instance.magnetCoin = true;
		SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.POWER_UP_MAGNET);
	}

	void DisablePowerUpMagnetic()
	{
		Debug.Log("--------------------Disable");
		GenerateLevel.instance.RefreshListCoins();
		animatorMagnetic.SetTrigger("Disable");
		GameController.instance.magnetCoin = false;
		GameController.instance.powerUp = false;
	}



	void EnablePowerUpInvincibility()
	{
		StartCoroutine(IncreaseVelocityInvincibility());
		GameController.instance.invincibilityTemp = true;
		GameController.instance.invincibility = true;
		// materials[1] is the invincible look, and DecreaseVelocityInvincibility puts back
		// materials[0].
		spriteRederer.material = materials[1];
		powerUpInvincibility.enabled = true;
		animator.ResetTrigger("InvincibilityExit");
		Invoke("DisablePowerUpInvincibility", GameController.instance.powerUpsTime[PlayerDataControll.instance.powerUps[2]]);
		// This is the speed that DecreaseVelocityInvincibility returns to.
		velocityAux = velocity;
		GenerateLevel.instance.PowerUpInvincibilityBegin();
		SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.POWER_UP_LEGENDARY_PUDDING);
	}

	//Desativa o power-up Invencibilidade e retorna o Desnecessaurin ao normal.
	void DisablePowerUpInvincibility()
	{
		StartCoroutine(DecreaseVelocityInvincibility());
		animator.ResetTrigger("Jump");
	}

	IEnumerator IncreaseVelocityInvincibility()
	{
		// The loop ends only if velocityPowerUpInvincibility is above 32. Once it ends, the speed
		// is set to exactly 35.
		while(velocity < 32)
		{
			velocity = Mathf.Lerp(velocity, velocityPowerUpInvincibility, Time.deltaTime * 2);
			yield return null;
		}

		velocity = 35;
	}

	IEnumerator DecreaseVelocityInvincibility()
	{
		// Stops within 0.5 of the saved speed, then snaps to it and undoes every effect of the
		// power-up.
		while(velocity > velocityAux + 0.5f)
        {
            velocity = Mathf.Lerp(-velocity, -velocityAux, Time.deltaTime * 2.3f) * -1;
            yield return null;
        }

        velocity = velocityAux;

		gameObjectInvincibility.SetActive(false);
		powerUpInvincibility.enabled = false;
		spriteRederer.material = materials[0];
		GameController.instance.powerUp = false;
		GameController.instance.invincibility = false;
		GameController.instance.invincibilityTemp = false;
		GenerateLevel.instance.PowerUpInvincibilityEnd();
		// Restarts the periodic speed drift, in place of any loop still scheduled.
		CancelInvoke("ChangeVelocity");
		ChangeVelocity();
		// Death clears cameraFollow. Revive leads into this power-up, so following resumes when it
		// ends.
		if(!cameraFollow)
		{
			cameraFollow = true;
		}
	}
}
