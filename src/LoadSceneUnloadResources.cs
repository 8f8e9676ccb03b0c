/*
 * When disabled, drops its animator controller and sprite references, then asks Unity to unload
 * assets that are no longer referenced.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadSceneUnloadResources : MonoBehaviour {
	public void OnDisable() {
		Debug.Log("Load Scene Unloading resources...");
		gameObject.GetComponent<Animator>().runtimeAnimatorController = null;
		gameObject.GetComponent<Image>().sprite = null;
		Resources.UnloadUnusedAssets();
	}
}
