/*
 * Waits each frame until the splash screen has ended, then loads the Menu scene only once.
 */
using UnityEngine;

public class AppleSplashScreen : MonoBehaviour
{
	private bool loadingScene;

	private void Update()
	{
		if (!Application.isShowingSplashScreen && !loadingScene)
		{
			loadingScene = true;
			LoadScene.instance.Load("Menu");
		}
	}
}
