using UnityEngine;

public class starbtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	 /// <summary>
	 /// OnMouseDown fires only when this object has a collider under the pointer; a click loads
	 /// Untitled, the ride.
	 /// </summary>
	 void OnMouseDown()
	{
		Application.LoadLevel ("Untitled");
	}

}
