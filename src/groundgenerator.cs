/*
 * Spawns terrain patterns at this object's position in an endless loop, each after a random delay
 * between min and max seconds, then shifts each piece vertically by a random amount so the ground
 * height varies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class groundgenerator : MonoBehaviour {
	
	public GameObject[] terrainpatterns;
	public float min;
	public float max;

	// Use this for initialization
	void Start () {
		StartCoroutine (generateterrain ());
	}
	
	// Update is called once per frame
	void Update () {
	}


	IEnumerator generateterrain () {

		while (true) { 
			yield return new WaitForSeconds (Random.Range (min, max));
			// Integer Range excludes 6, giving indices 0 to 5, so only the first six entries are
			// used.
			int pattern = Random.Range (0, 6);
			GameObject terrainpattern = Instantiate (terrainpatterns [pattern], gameObject.transform.position, Quaternion.identity);
			// Patterns 2 and 4 are always lowered by 3 to 5 units; a draw of -4 moves a piece
			// spawned at y=0 to y=-4.
			if (pattern == 2 || pattern == 4) {
				terrainpattern.GetComponent<Transform> ().position = new Vector3 (terrainpattern.GetComponent<Transform> ().position.x, terrainpattern.GetComponent<Transform> ().position.y + Random.Range(-5f, -3f), terrainpattern.GetComponent<Transform> ().position.z);

			} else {
				// Every other pattern moves up or down by at most 2 units.
				terrainpattern.GetComponent<Transform> ().position = new Vector3 (terrainpattern.GetComponent<Transform> ().position.x, terrainpattern.GetComponent<Transform> ().position.y + Random.Range(-2f,2f) , terrainpattern.GetComponent<Transform> ().position.z);

			}
		} 
	}
}
