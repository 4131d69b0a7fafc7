using UnityEngine;

public class retrybtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// A click reloads the Untitled scene, which must be listed in build settings.
	/// </summary>
	private void OnMouseDown() {
		Application.LoadLevel ("Untitled");
	}




}
