using UnityEngine;

public class Potato : MonoBehaviour {
	public int score = 100;
	public GameObject GameController;

	// Use this for initialization
	void Start () {
		GameController = GameObject.Find("GameController");
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	 // Turns sin(y*4) degrees per fixed step, so the spin changes with height.
	 transform.Rotate(0, 0, Mathf.Sin(transform.position.y*4f) * 1f, Space.World);
	}

	void OnCollisionEnter2D(Collision2D other) {
		if(other.gameObject.name == "Player"){
			GameController.SendMessage("AddScore", score);
		}
	// Any collision removes the food; only the player scores.
	Destroy (this.gameObject);
	}
}
