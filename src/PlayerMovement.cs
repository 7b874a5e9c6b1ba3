/*
 * Moves a player piece toward the cursor each physics step, kept inside the shared bounds, with a
 * speed boost after a split that decays to nothing. On start it sets up ads, derives its base
 * speed from its scale and registers itself in the shared player lists. On destroy it leaves those
 * lists and may end the round. PlayerDivide and PlayerCollision drive it through SetTimer,
 * SetNormalSpeed and SetDirection.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class PlayerMovement : MonoBehaviour  {

	float timer = 0;
	float timerSubtract;
	float speed;
	float normalSpeed;

	InterstitialAd interstitial;

    void Start()
	{
		CreateInterstitial();
		LoadInterstitial();

		// The banner is requested once across all pieces, since every spawned piece runs Start.
		if(!GlobalVariables.isBannerLoaded)
		{
			RequestBanner();
			GlobalVariables.isBannerLoaded = true;
		}

        normalSpeed = this.gameObject.GetComponent<PlayerDivide>().CalcSpeed(transform.localScale.x);

		// The per-step decay is fixed from the frame time at start, not read again each step.
		timerSubtract = Time.deltaTime * GlobalVariables.SplitTimeCoeffient;

		Add2MyPlayers ();
	}


	private void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		BannerView bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	void CreateInterstitial() {
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		
		interstitial = new InterstitialAd (adUnitId);
	}
	
	void LoadInterstitial() {
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);
	}
	
	void ShowInterstitial() {
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} 
	}


	void Add2MyPlayers () {
		GlobalVariables.myPlayers.Add (this.gameObject);
		GlobalVariables.allPlayers.Add (this.gameObject);
	}


	void FixedUpdate () {
	
		if (timer > timerSubtract) {
			timer -= timerSubtract;
		}
		else {
			timer = 0;
		}

		// A fresh split with timer 1 doubles the speed. The boost shrinks by timerSubtract each
		// step, and the timer is set to 0 rather than going negative.
		speed = normalSpeed * (timer + 1.0f);


		// Stays inside the boundaries
		StayInBoundaries ();

		// Follows the mouse
		FollowMouse ();
	}

	void StayInBoundaries () {
		transform.position = new Vector3(
			Mathf.Clamp(transform.position.x,GlobalVariables.xMin,GlobalVariables.xMax),
			Mathf.Clamp(transform.position.y,GlobalVariables.yMin,GlobalVariables.yMax),
			0.0f
		);
	}


	void FollowMouse () {
		Vector3 viewportPoint = Camera.main.ScreenToViewportPoint (Input.mousePosition);

		// Inside either of two fixed viewport rectangles the cursor is not followed, and the piece
		// keeps heading for the last stored target.
		if ((viewportPoint.x > 0.86f && viewportPoint.x < 0.93f
			&& viewportPoint.y > 0.08f && viewportPoint.y < 0.21f)
		    ||
		    (viewportPoint.x > 0.07f && viewportPoint.x < 0.13f
		 		&& viewportPoint.y > 0.08f && viewportPoint.y < 0.21f)
		    ) {
			transform.position = Vector3.MoveTowards (transform.position, GlobalVariables.playerLastDirection, speed * Time.deltaTime);
		}
		else {
			Vector3 movePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			movePosition.z = 0;

			// Stores a point ten times the cursor offset away: a piece at (0,0) with the cursor at
			// (1,2) gives (10,20). Pieces that keep this target, or are spawned with it, keep
			// moving the same way.
			GlobalVariables.playerLastDirection = new Vector3 ((movePosition.x - transform.position.x) * 10 + transform.position.x, (movePosition.y - transform.position.y) * 10 + transform.position.y, movePosition.z);
			transform.position = Vector3.MoveTowards (transform.position, movePosition, speed * Time.deltaTime);
		}
	}

	public void SetDirection (Vector3 direction) {
		GlobalVariables.playerLastDirection = direction;
	}

	public void SetTimer () {
		timer = GlobalVariables.SplitTimeInterval;
	}

	public void SetNormalSpeed (float s) {
		normalSpeed = s;
	}


	/// <summary>
	/// A lost piece leaves the player lists. Once the time has run out or the last piece is lost,
	/// every object is torn down, the ad shows if loaded and the main scene is reloaded, once.
	/// </summary>
	void OnDestroy () {		
		GlobalVariables.myPlayers.Remove (this.gameObject);
		GlobalVariables.allPlayers.Remove (this.gameObject);
		// If the lead piece is lost, the first remaining piece takes over.
		if (GlobalVariables.Player == this.gameObject && GlobalVariables.myPlayers.Count > 0)
			GlobalVariables.Player = (GameObject) GlobalVariables.myPlayers[0];
		// Nothing more happens unless the game is running and either the clock is below zero or no
		// piece is left.
		if (!GlobalVariables.isGameRunning || (GlobalVariables.timeLeft >= 0 && GlobalVariables.myPlayers.Count > 0))
			return;
		DestroyAllGOs ();
		ShowInterstitial ();
		Application.LoadLevel ("Main");

		GlobalVariables.isGameRunning = false;
		GlobalVariables.timeLeft = 10;

	}

    public void DestroyAllGOs () {
        GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

		foreach (GameObject o in objects) {
			Destroy (o);
		}
	}
}
