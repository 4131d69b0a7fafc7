using UnityEngine;

public class menubtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// OnMouseDown fires only if this object has a collider; a click loads Intro.
	/// </summary>
	private void OnMouseDown() {
		Application.LoadLevel ("Intro");
	}




}
