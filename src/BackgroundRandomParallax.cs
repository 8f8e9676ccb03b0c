/*
 * On every enable, hides all objects, then shows one at random and places it at a random entry of
 * positionEnable, so both arrays must be non-empty.
 */
using UnityEngine;

public class BackgroundRandomParallax : MonoBehaviour
{
	public GameObject[] objects;

	public Vector2[] positionEnable;

	private void OnEnable()
	{
		for (var i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(false);
		}
		ChooseSprite();
	}

	void ChooseSprite()
	{
		var randBg = Random.Range(0, objects.Length);
		objects[randBg].SetActive(true);
		objects[randBg].transform.localPosition = positionEnable[Random.Range(0, positionEnable.Length)];
	}
}
