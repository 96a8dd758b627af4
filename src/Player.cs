/*
 * Moves and animates the player. Walk applies capped force and sets Animator flags, while
 * Sleep/GetUp and Down/Stand switch kinematic physics and animation states. Update counts down the
 * knockdown timer and, while paused, cycles sleep sprites.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	private float walkForce = 30f;
	private float maxWalkSpeed = 3f;
	public float initialTimeToRest = 1f;
	private float initialDownTimer = 2f;
	private float timeToRest = 0f;
	private Animator myAnimator;
	public bool DownStat = false;
	public bool RestStat = false;
	public float DownTimer;
	public GameObject ouchPrefab;
	public LifeGauge lifeGauge;
	public Sprite[] asleepRight;
	public Sprite[] asleepLeft;
	Sprite[] asleepQchan;
	private SpriteRenderer sr;
	private float lastRealTime;
	private float deltaRealTime;
	private float fsec;

	// Use this for initialization
	void Start () {
	myAnimator = GetComponent("Animator") as Animator;
	timeToRest = initialTimeToRest;
	DownTimer = initialDownTimer;
	// One 60 Hz frame in seconds, the unit for Asleep's timings.
	fsec = 1f/60f;
	sr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(DownStat){
		 DownTimer -= Time.deltaTime;
		 // Stand returns early at zero life, so the player stays down.
		 if(DownTimer <= 0){
		  Stand ();
		 }
		}
		if(Const.isPaused){
			// Chooses the sprite set from the Animator's facing flag on every paused frame.
			asleepQchan = myAnimator.GetBool("facingRight")?asleepRight:asleepLeft;
			if(!DownStat){
				Asleep();
			}
		}
	}

	void Asleep(){
	deltaRealTime = Time.realtimeSinceStartup - lastRealTime;
	// Runs on real time, which timeScale does not affect: sprites 0, 1, 2, 1, 0 last 10, 10, 30,
	// 10 and 10 frames, then the cycle restarts.
	if(deltaRealTime < fsec*10f){sr.sprite = asleepQchan[0];}
	else if(deltaRealTime < fsec*20f){sr.sprite = asleepQchan[1];}
	else if(deltaRealTime < fsec*50f){sr.sprite = asleepQchan[2];}
	else if(deltaRealTime < fsec*60f){sr.sprite = asleepQchan[1];}
	else if(deltaRealTime < fsec*70f){sr.sprite = asleepQchan[0];}
	else if(deltaRealTime >= fsec*70f){lastRealTime = Time.realtimeSinceStartup;}
	}

	void Walk(float h){
		if(DownStat){return;} //歩行を封じる
		// Any motion cancels resting and resets timeToRest.
		if(GetComponent<Rigidbody2D>().velocity.x == 0){
			myAnimator.SetBool ("Walk", false);
		}else{
			myAnimator.SetBool ("Walk", true);
			myAnimator.SetBool ("Rest", false);
			RestStat = false;
			timeToRest = initialTimeToRest;
		}
		
		if(h>0){
			myAnimator.SetBool("facingRight", true);
		}else if(h<0){
			myAnimator.SetBool("facingRight", false);
		}
		
		// Input makes the body non-kinematic so that AddForce can move it.
		if(h != 0){GetComponent<Rigidbody2D>().isKinematic = false;}
		if(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= maxWalkSpeed){
			GetComponent<Rigidbody2D>().AddForce(Vector2.right * h * walkForce);
		}else{
			// Above the cap, velocity becomes (±maxWalkSpeed, 0); for example, x = -4.2 becomes
			// -3.
			GetComponent<Rigidbody2D>().velocity  = new Vector2(
			    Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x) * maxWalkSpeed, 
	     	    0f);
		}
	}

	void Stretch(bool stat){
		myAnimator.SetBool ("Stretch", stat);
	}

	void Sleep(){
		RestStat = true;
		myAnimator.SetBool ("Rest", true);
		GetComponent<Rigidbody2D>().isKinematic = true;
	}
	void GetUp(){
		RestStat = false;
		myAnimator.SetBool ("Rest", false);
		GetComponent<Rigidbody2D>().isKinematic = false;
	}

	void Down(){
		DownStat = true;
		GetComponent<Rigidbody2D>().isKinematic = true;
		myAnimator.SetBool ("Down", true);
		Vector3 ofPosition = new Vector3(this.transform.position.x, this.transform.position.y + 1, -1);
		Instantiate(ouchPrefab, ofPosition, this.transform.rotation);
	}

	void Stand(){
		if(lifeGauge.playerLife <= 0){return;}
		DownStat = false;
		DownTimer = initialDownTimer;
		GetComponent<Rigidbody2D>().isKinematic = false;
		myAnimator.SetBool ("Down", false);
	}

}
