/*
 * Deactivates its own object or plays a numbered SoundManager effect when asked.
 */
using UnityEngine;

public class GenericMethods : MonoBehaviour {
	public void DisableGameObject() {
		gameObject.SetActive(false);
	}

	public void PlaySoundFX(int clipID) {
		SoundManager.instance.PlaySoundFX(clipID);
	}
}
