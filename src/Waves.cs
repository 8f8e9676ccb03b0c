/*
 * Starts the Animator after a random delay between time[0] and time[1] on each enable.
 */
using UnityEngine;

public class Waves : MonoBehaviour {
	
	public float[] time;

	void OnEnable () {
		Invoke("ActiveAnimator", Random.Range(time[0], time[1]));
	}
	
	void ActiveAnimator(){
		this.gameObject.GetComponent<Animator>().enabled = true;
	}
}
