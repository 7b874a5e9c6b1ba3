/*
 * Splits a player piece on the space key or when a saw reports a hit. Update and SawCollide only
 * set flags, and CheckDivide acts on them in the next FixedUpdate. It does so only while the
 * shared piece count is below the maximum and the piece exceeds the divide scale. Each split
 * halves the piece's area, spawns pieces via Generate.CreatePlayer, and resets the piece's speed
 * and reunite timer.
 */
using UnityEngine;
using System;

public class PlayerDivide : MonoBehaviour {
		
	private bool divideOK= false;
	private bool sawCollide = false;
	private float feedRadius = GlobalVariables.getFeedRadius();

	void FixedUpdate () {
		CheckDivide ();
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Space)) {
			DivideOK ();
		}
	}


	void CheckDivide() {		

		float currentScale = this.gameObject.transform.localScale.x;

		if (GlobalVariables.myPlayers.Count < GlobalVariables.MaxPlayerCount && currentScale > GlobalVariables.getPlayerDivScale()) {
			if(divideOK) {
				Split ();
			}
			if(sawCollide) {
				SawDivide ();
			}
		}

        // Both flags are cleared even when the guard fails, so a request made while too small or
        // at the piece limit is dropped, not kept.
        divideOK = false;
        sawCollide = false;
	}

	void Split() {

		float initRadius = this.gameObject.transform.localScale.x / 2;
		// Halves the area: radius 1 becomes sqrt(0.5) ≈ 0.707. The copy gets the same scale, so
		// the two pieces keep the original area.
		float newRadius = Mathf.Sqrt(initRadius * initRadius / 2);
		Vector3 newScale = new Vector3 (newRadius*2, newRadius*2, 1);

		this.gameObject.transform.localScale = newScale;
		this.gameObject.GetComponent<PlayerMovement>().SetTimer();
		
		InstantiateNewPlayer (this.gameObject.transform.position, GlobalVariables.playerLastDirection, newScale);

		this.gameObject.GetComponent<PlayerCollision>().timerReunite = GlobalVariables.ReuniteInterval;
		GlobalVariables.reuniteInterval += (UnityEngine.Random.value - 0.5f);

		this.gameObject.GetComponent<PlayerMovement> ().SetNormalSpeed (CalcSpeed(newRadius*2));

		
		this.divideOK = false;
	}

	void SawDivide() {
		float initRadius = this.gameObject.transform.localScale.x / 2;
		float newRadius = Mathf.Sqrt(initRadius * initRadius / 2);
		Vector3 newScale = new Vector3 (newRadius*2, newRadius*2, 1);
		
		this.gameObject.transform.localScale = newScale;
		this.gameObject.GetComponent<PlayerMovement> ().SetNormalSpeed (CalcSpeed (newRadius*2));

		// Counts how many initial-size pieces the removed half of the area would hold. For
		// example, newRadius 2 with initial radius 0.5 gives floor(4 / 0.25) = 16.
		int n = Mathf.FloorToInt(newRadius*newRadius / (GlobalVariables.PlayerInitialRadius*GlobalVariables.PlayerInitialRadius));
		float radius = GlobalVariables.PlayerInitialRadius;

		// Above 8, the count is capped and the pieces share the area instead: 16 becomes 8 pieces
		// of radius sqrt(4 / 8) ≈ 0.707.
		if (n > 8) {
			radius = Mathf.Sqrt(newRadius * newRadius / 8);
			n = 8;
		}

		Vector3 scale = new Vector3 (radius*2, radius*2, 1);

		for (int i = 0; i < n;i++) {
			InstantiateNewPlayer(this.gameObject.transform.position, GlobalVariables.playerLastDirection, scale);
		}

		this.gameObject.GetComponent<PlayerCollision>().timerReunite = GlobalVariables.ReuniteInterval;
		GlobalVariables.reuniteInterval += (UnityEngine.Random.value - 0.5f);
	}

	void InstantiateNewPlayer(Vector3 position, Vector3 direction, Vector3 scale){

		GameObject go = Generate.CreatePlayer (GlobalVariables.playerColor, position, scale);
		go.tag = "Player";
		go.name = this.gameObject.name;
		go.GetComponent<PlayerMovement> ().SetDirection (direction);
	}

	public float CalcSpeed(float d) {
		float initSpeed = GlobalVariables.PlayerInitialSpeed;
		// Speed falls with the square root of the diameter: d = 0.1 gives the initial speed, and d
		// = 0.4 gives half of it.
		return initSpeed * Mathf.Sqrt ((0.1f) / d);
	}

	public void DivideOK() {
		this.divideOK = true;
	}

	public void SawCollide() {
		this.sawCollide = true;
	}
}
