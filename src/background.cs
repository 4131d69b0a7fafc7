using UnityEngine;

public class background : MonoBehaviour {
    public float offset;
 
	// Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update () {
        // Wrapping with % 1 keeps the offset within 0..1 while time keeps growing.
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(Time.time * offset % 1, 0);
	}
}
