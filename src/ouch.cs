using UnityEngine;

public class ouch : MonoBehaviour {
	private float destroyTimer = 1f;
	// Use this for initialization
	void Start () {
		 
	}
	
	// Update is called once per frame
	void Update () {
		// Removes itself after one second of scaled game time.
		destroyTimer -= Time.deltaTime;
		if(destroyTimer <= 0){
		 Destroy(this.gameObject);
		}
	}
}
