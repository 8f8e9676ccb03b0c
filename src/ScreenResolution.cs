using UnityEngine;

public class ScreenResolution : MonoBehaviour {

    private void Awake() {
		// Only screens wider than 1920 are scaled down, and the aspect ratio is kept: 2560x1440
		// gives a factor of 0.75 and becomes 1920x1080.
		if (Screen.width > 1920) {
			// This will calculate the scale factor between the device width and the desired width
			float deviceFactor = ((float)1920 / (float)Screen.width);
			// Now we'll get the new resolution, just multiplying the values for the deviceFactor
			int newWidth = Mathf.CeilToInt(Screen.width * deviceFactor);
			int newHeight = Mathf.CeilToInt(Screen.height * deviceFactor);
			Debug.Log(string.Format("Original Resolution = {0} / {1} [{2}]", Screen.width, Screen.height, ((float)Screen.width/(float)Screen.height)));
			Debug.Log(string.Format("New Resolution = {0} / {1} [{2}]", newWidth, newHeight, ((float)newWidth/(float)newHeight)));
			// now, make the game fullscreen at the new resolution
			Screen.SetResolution(newWidth, newHeight, true, 60);
		}
		// The frame rate is set on every device, scaled or not.
		Application.targetFrameRate = 60;
    }
}
