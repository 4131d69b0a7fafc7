/*
 * Counts a coin when an object tagged snowboarder enters its 2D trigger: it stores the running
 * total in PlayerPrefs, shows it on the coinscore text and plays the pickup sound, then hides the
 * sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class coin : MonoBehaviour {

	public AudioClip coinsound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	private Color tmp; 

	private void OnTriggerEnter2D(Collider2D other) {

		if (other.gameObject.tag == "snowboarder") {
			// An absent coincount key reads as 0, so the first coin stores 1.
			PlayerPrefs.SetInt ("coincount", PlayerPrefs.GetInt ("coincount") + 1);
			GameObject.Find ("coinscore").GetComponent<TextMesh> ().text = PlayerPrefs.GetInt ("coincount") + "";
			AudioSource audio = GetComponent<AudioSource> ();
			audio.clip = coinsound;
			audio.Play ();
			gameObject.GetComponent<SpriteRenderer> ().enabled = false; 
			StartCoroutine(waitme());
		}



	}

	IEnumerator waitme() {
		yield return new WaitForSeconds (0.4f);
	}

}
