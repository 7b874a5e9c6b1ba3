/*
 * Handles contacts of a player piece. Touching a "Bait" object consumes it through EatBait, which
 * plays the AudioSource, adds clock time, raises the score and spawns new bait. Staying against a
 * smaller "Enemy" destroys it, grows the piece and resets its speed through PlayerDivide and
 * PlayerMovement.
 */
using UnityEngine;
using System.Collections;

public class PlayerCollision : MonoBehaviour {

	public float timerReunite;
	public float timerFeedAvoid;
	public AudioClip blop;	
	public AudioSource audioSource;

	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		StartCoroutine ("UpdateScore");
	}

	void OnCollisionEnter2D(Collision2D col){

		Vector3 thisScale = this.gameObject.transform.localScale;
		Vector3 colScale = col.gameObject.transform.localScale;
		// Radius is half the x scale only, so the y scale is taken to match.
		float radius = thisScale.x / 2;
		float colRadius = colScale.x / 2;

		if(col.gameObject.tag.Equals("Bait"))
			EatBait(col.gameObject, radius, colRadius);

	}


	void OnCollisionStay2D(Collision2D col){
		Vector3 thisScale = gameObject.transform.localScale;
		Vector3 colScale = col.gameObject.transform.localScale;
		float radius = thisScale.x / 2;
		float colRadius = colScale.x / 2;

		if(col.gameObject.tag.Equals("Bait")){
			EatBait(col.gameObject, radius, colRadius);
		}
		else if(col.gameObject.tag.Equals("Enemy")){
			// The test is strictly larger, so an enemy of equal scale is left alone.
			if(thisScale.x > colScale.x){
				Destroy (col.gameObject);
				increaseScale (radius, colRadius);
			}
		}
	}

	IEnumerator UpdateScore(){

		yield return null;
	}

	public void EatBait(GameObject colGO, float radius, float colRadius) {

		GetComponent<AudioSource> ().Play ();
		Destroy (colGO);

		// Adds one second but caps the clock at 10, so 9.5 becomes 10.
		GlobalVariables.timeLeft = Mathf.Clamp(GlobalVariables.timeLeft + 1.0f, 0.0f, 10.0f);

		GlobalVariables.myScore++;

		Generate.CreateBait ();

	}

	void increaseScale(float initialRadius, float eatRadius) {
		// Keeps the total area: radii 3 and 4 give sqrt(9 + 16) * 2, a diameter of 10.
		float newDiameter = Mathf.Sqrt (eatRadius * eatRadius + initialRadius * initialRadius) * 2;
		gameObject.transform.localScale = new Vector3 (newDiameter, newDiameter, 1);
		gameObject.GetComponent<PlayerMovement> ().SetNormalSpeed (gameObject.GetComponent<PlayerDivide>().CalcSpeed (newDiameter));
	}
}
