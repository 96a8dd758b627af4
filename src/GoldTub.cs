/*
 * Sends one Down message with damageCnt on first contact with Player, and destroys itself on
 * touching Frame.
 */
using UnityEngine;

public class GoldTub : MonoBehaviour {

	public int damageCnt;
	public GameObject GameController;
	private bool hitFlag = false;
	// Use this for initialization
	void Start () {
		GameController = GameObject.Find("GameController");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D other) {
		if(other.gameObject.name == "Player" && !hitFlag){
			GameController.SendMessage("Down", damageCnt);
			// Latches, so later contacts with the player send nothing.
			hitFlag = true;
		}
		if(other.gameObject.name == "Frame"){ 
		    Destroy(this.gameObject);
			}
	}
}
