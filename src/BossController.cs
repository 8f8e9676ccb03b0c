/*
 * Runs a boss encounter that plays its entrance on enable and starts a self-rescheduling timer.
 * The timer drops pooled obstacles from dropPosition with random sounds and intervals. Contact
 * with a Giant Tuna trigger deactivates the boss after a short delay and clears the level and game
 * flags that held the boss in play.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossController : MonoBehaviour
{
	public Animator animator;

	public List<ObstaclesBoss> obstacles;

	public GameObject prefabObstacle;

	public float[] timeDropObstacle;

	public float[] forceDrop;

	public float[] gravity;

	public Transform dropPosition;

	public GameObject gift;

	public GameObject table;

	private void Start()
	{
		// Builds a pool of four inactive obstacles under a new parent, so that drops reuse objects
		// instead of instantiating new ones.
		GameObject parent = new GameObject("Obstacles " + gameObject.name);

		for (int i = 0; i < 4; i++)
		{
			GameObject obj = Instantiate(prefabObstacle);
			obj.SetActive(false);
			obstacles.Add(obj.GetComponent<ObstaclesBoss>());
			obj.transform.parent = parent.transform;
		}
	}

	private void OnEnable()
	{
		animator.SetTrigger("InScene");
		Invoke("DropObstacle", 2.5f);
	}

	private void DropObstacle()
	{
		// Only the first inactive obstacle is launched per call; if all four are active, this call
		// drops nothing but still schedules the next one.
		for (int i = 0; i < obstacles.Count; i++)
		{
			if (!obstacles[i].gameObject.activeSelf)
			{
				// The arrays are assigned by reference, so every obstacle shares these same
				// arrays.
				obstacles[i].force = forceDrop;
				obstacles[i].gravity = gravity;
				obstacles[i].transform.position = new Vector3(dropPosition.position.x, dropPosition.position.y);
				obstacles[i].gameObject.SetActive(true);
				switch (UnityEngine.Random.Range(0, 3))
				{
					case 0:
						SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.COITADOSSAURO_ATTACK_1);
						break;
					case 1:
						SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.COITADOSSAURO_ATTACK_2);
						break;
					case 2:
						SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.COITADOSSAURO_ATTACK_3);
						break;
				}
				break;
			}
		}
		// The next drop time is random between the two entries of timeDropObstacle.
		Invoke("DropObstacle", UnityEngine.Random.Range(timeDropObstacle[0], timeDropObstacle[1]));
	}

	private void DropGift()
	{
		var newGift = Instantiate(gift);
		newGift.transform.position = new Vector3(Camera.main.transform.position.x + 15f, newGift.transform.position.y);
		newGift.SetActive(true);
		Destroy(newGift, 5f);
	}

	private void OutScene()
	{
		animator.SetTrigger("OutScene");
	}

	void ChangeAnimation()
	{
		animator.SetTrigger("Death");
	}

	private void DisableBoss()
	{
		GenerateLevel.instance.waitingBoss = false;
		GameController.instance.bossInGame = false;
		gameObject.SetActive(false);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Giant Tuna"))
		{
			Invoke("DisableBoss", 0.35f);
			DesnecessauroController.instance.giantTuna.GetComponent<GiantTuna>().Invoke("EnableCoitadossauro", 0.35f);
		}
	}
}
