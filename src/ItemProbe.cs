using UnityEngine;

public class ItemProbe : MonoBehaviour {
	public GameObject Player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
	}

	void OnTriggerExit2D(Collider2D other) {
	}
}
