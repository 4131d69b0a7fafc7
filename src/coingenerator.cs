/*
 * Spawns a randomly chosen coin pattern at this object's position after each random delay between
 * min and max seconds, repeating indefinitely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class coingenerator : MonoBehaviour {
	public GameObject[] coinpatterns;
	public float min;
	public float max;

	// Use this for initialization
	void Start () {
		StartCoroutine (generatecoins ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator generatecoins () {
		
		while (true) { 
			yield return new WaitForSeconds (Random.Range (min, max));
			// Integer Random.Range excludes its upper bound, so only indices 0 to 5 are picked.
			Instantiate (coinpatterns [Random.Range (0, 6)], gameObject.transform.position, Quaternion.identity);
		} 
	}

}
