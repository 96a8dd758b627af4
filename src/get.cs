using UnityEngine;

public class get : MonoBehaviour {
	private float destroyTimer = 1f;
	private float speed = 0.01f;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// Removed after one second of scaled time.
		destroyTimer -= Time.deltaTime;
		if(destroyTimer <= 0){
		 Destroy(this.gameObject);
		}
	}

	void FixedUpdate () {
		// At the default 0.02 s fixed step, this rises 0.5 units per second.
		this.transform.position += new Vector3(0, speed, 0);
	}
}
