using UnityEngine;

public class startintro : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Sets the frame rate for the whole app, and it persists across scene loads.
		Application.targetFrameRate = 60;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Quit has no effect inside the editor.
			Application.Quit(); 
		}
	}
}
