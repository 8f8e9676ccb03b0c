/*
 * Hides the window's GameObject on Destroy instead of destroying it.
 */
using UnityEngine;

public class DailyPresentWindow : MonoBehaviour
{
	public void Destroy()
	{
		gameObject.SetActive(false);
	}
}
