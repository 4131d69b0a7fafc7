using UnityEngine;

public class camerascript : MonoBehaviour {
	public GameObject snowman;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Only the rider's x is followed, 6 units ahead; height and depth stay fixed.
        gameObject.GetComponent<Transform>().position = new Vector3(this.snowman.transform.position.x + 6f, gameObject.transform.position.y, gameObject.transform.position.z);

	}
}
