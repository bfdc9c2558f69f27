/*
 * Results panel that drops in from above and bounces to rest. It shows this run's score next to
 * the best, and saves a new best through IC.
 */
using UnityEngine;

public class ResultsController : MonoBehaviour {

	public UnityEngine.UI.Text Score;
	public UnityEngine.UI.Text Best;
	private int bestsc;
	
	private float vel;
	private bool rest;
	
	// Use this for initialization
	void Start () {
		// It starts at y=90, a full screen height above the centre.
		transform.position = new Vector3(0, GameController.HEIGHT);
		vel = 0;
		rest = false;
		
		Score.text = "" + GameController.instance.Score;
		bestsc = IC.GetScore();
		if (GameController.instance.Score > bestsc) {
			IC.StoreScore(GameController.instance.Score);
			Best.text = "" + GameController.instance.Score;
		} else {
			Best.text = "" + bestsc;
		}
	}
	
	void FixedUpdate() {
		if (rest) return;
		// Gravity of 0.2 per physics step.
		vel -= 0.2f;
		transform.position += new Vector3(0, vel);
		if (transform.position.y <= 0) {
			transform.position = Vector3.zero;
			// Each bounce reverses at half speed; once the speed is under 1 the panel stops at the
			// origin.
			vel *= -0.5f;
			if (Mathf.Abs(vel) < 1) {
				vel = 0;
				rest = true;
			}
		}
	}
}
