/*
 * Each enable, hides all posters, then gives each slot a coin-flip chance of a distinct random
 * poster; leaving a "Collider Disable" trigger hides the object.
 */
using UnityEngine;

public class WallMovie : MonoBehaviour {
	
	public GameObject[] posters;
	public Vector2[] positionPosters;
	public bool[] postersActive;

	void OnEnable(){
		for(int i = 0; i < posters.Length; i++){
			posters[i].SetActive(false);
			postersActive[i] = false;
		}
		
		for(int i = 0; i < positionPosters.Length; i++){
			// Integer Random.Range excludes its max, so this is a 50% chance.
			if(Random.Range(0,2) == 1){
				int randomPosteri;
				// Retries until an unused poster turns up, which ends only while slots do not
				// outnumber posters.
				do{
					randomPosteri = Random.Range(0, posters.Length);
				}while(postersActive[randomPosteri] == true);
				
				postersActive[randomPosteri] = true;
					
				posters[randomPosteri].transform.localPosition = positionPosters[i];
				posters[randomPosteri].SetActive(true);
			}
		}
	}
	
	void Disable(){
		this.gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.CompareTag("Obstacle")){
			if(other.GetComponent<Items>().itemType == 3 || other.GetComponent<Items>().itemType == 4){
				other.gameObject.SetActive(false);
				Debug.Break();
			}
		}
	}	
	
	void OnTriggerExit2D(Collider2D other){
		if(other.CompareTag("Collider Disable"))
			this.gameObject.SetActive(false);
	}

	void OnDisable(){
		CancelInvoke();
	}
}
