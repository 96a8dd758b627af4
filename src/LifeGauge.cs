/*
 * Tracks life as a count shown by up to five gauge objects: decrement hides one slot per point
 * lost and sets Const.isGameOver at zero, and init shows them all again.
 */
using UnityEngine;

public class LifeGauge : MonoBehaviour {
	public GameObject LifeOn1;
	public GameObject LifeOn2;
	public GameObject LifeOn3;
	public GameObject LifeOn4;
	public GameObject LifeOn5;

	GameObject[] LifeOn;
	public int playerLife = 5;
	public int LifeMax = 5;

	// Use this for initialization
	void Start () {
		LifeOn = new GameObject[] { LifeOn1, LifeOn2, LifeOn3, LifeOn4, LifeOn5 };
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void init(){
		 playerLife = LifeMax;
		 for(int i=0;i<LifeMax;i++){
			LifeOn[i].SetActive(true);	
		}
	}

	void decrement(int lifeCnt){
		 // For example, life 2 and lifeCnt 3 hide slots 1 and 0, then stop.
		 for(;lifeCnt>0 && playerLife>0;lifeCnt--){ 
			playerLife--;
			if(playerLife <= 0){Const.isGameOver = true;}
			LifeOn[playerLife].SetActive(false);	
		}
	}

}
