/*
 * A saw that, on trigger contact with a large enough player or enemy, asks it to split and removes
 * itself, leaving the shared saw list when destroyed.
 */
using UnityEngine;

public class SawScript : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D col) {
		// Players also need room under the piece limit, while enemies only need the scale.
		if (col.gameObject.tag.Equals ("Player") 
			&& col.gameObject.transform.localScale.x > GlobalVariables.PlayerSawDivScale 
			&& GlobalVariables.myPlayers.Count < GlobalVariables.MaxPlayerCount) {
			col.gameObject.GetComponent<PlayerDivide> ().SawCollide ();
			Destroy (gameObject);
		}
		else if (col.gameObject.tag.Equals ("Enemy") && col.gameObject.transform.localScale.x > GlobalVariables.PlayerSawDivScale) {
			col.gameObject.GetComponent<EnemyBehaviour>().SawCollide();
			Destroy (gameObject);
		}
	}

	void OnDestroy () {
		GlobalVariables.saws.Remove (gameObject);
	}
}
