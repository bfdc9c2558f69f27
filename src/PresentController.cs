/*
 * A present that rises toward its destination, stops on any collider it meets, and scrolls left
 * with the buildings. When the player touches it, it awards Value, then flies to a fixed corner
 * and vanishes in sparkles.
 */
using UnityEngine;

public class PresentController : MonoBehaviour {

	private float destination;
	private float destspeed;
	public int Value;
	
	private bool Collected;
	private bool done;
	private Vector2 UIhome;
	
	private GameObject trail;
	
	public AudioClip SFX;
	
	// Use this for initialization
	void Start () {
		// The corner target is (-72, 41), near the top-left of the screen.
		UIhome = new Vector2(-GameController.HWIDTH + 8, GameController.HHEIGHT - 4);
	}
	
	public void SetDestination(int dest) {
		// With 0 the destination stays 0, so the present never rises.
		if (dest == 0) return;
		destination = dest;
		// Integer division: dest 32 gives destspeed 2, reaching the target in 16 steps.
		destspeed = dest/16;
	}
	
	void FixedUpdate() {
		if (done) return;
		if (Collected) {
			// It moves 4 units per step toward the corner.
			transform.position = Vector3.MoveTowards(transform.position, UIhome, 4);
			if (Vector2.Distance(transform.position, UIhome) < 1) {
				Instantiate(Resources.Load("Prefabs/SparkleBurst"), transform.position, Quaternion.identity);
				// Destruction is delayed one second while the sprite is hidden and the trail
				// stops, so existing particles can fade.
				Destroy(gameObject, 1.0f);
				GetComponent<SpriteRenderer>().enabled = false;
				trail.GetComponent<ParticleSystem>().Stop();
				// done makes every later FixedUpdate return at once.
				done = true;
			}
			return;
		}
		// Vertical lines run from 7.5 below to 9 above: first through the centre, then along the
		// left and right box edges.
		RaycastHit2D hit = Physics2D.Linecast(transform.position - new Vector3(0, 7.5f), transform.position + new Vector3(0, 9));
		if (!hit) {
			BoxCollider2D bbox = GetComponent<BoxCollider2D>();
			hit = Physics2D.Linecast(transform.position - new Vector3(bbox.size.x/2, 7.5f), transform.position + new Vector3(-bbox.size.x/2, 9));
			if (!hit) {
				hit = Physics2D.Linecast(transform.position - new Vector3(-bbox.size.x/2, 7.5f), transform.position + new Vector3(bbox.size.x/2, 9));
			}
		}
		if (hit) {
			// Any contact cancels the rest of the rise.
			destination = 0;
			if (hit.collider.tag == "chimney") { // in a bad position :(
				// Inside a chimney it is pushed up 2 units each step until the lines come clear.
				transform.position += new Vector3(0, 2);
			}
		} else if (destination > 0) {
			transform.position += new Vector3(0, destspeed);
			// Rising stops once the remaining distance reaches 0 or less.
			destination -= destspeed;
		}
		transform.position -= new Vector3(80 * GameController.instance.GameSpeed * Time.fixedDeltaTime, 0);
		if (transform.position.x < -GameController.HWIDTH - 10) Destroy(gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		// Collected makes a second touch award nothing.
		if (Collected) return;
		if (other.tag == "Player") {
			GameController.instance.GetPoints(Value);
			SoundController.instance.PlaySound(SFX);
			Collected = true;
		
			trail = Instantiate(Resources.Load("Prefabs/SparkleTrail"), transform.position, Quaternion.identity) as GameObject;
			// The trail is parented so it follows the present to the corner.
			trail.transform.parent = transform;
			Instantiate(Resources.Load("Prefabs/SparkleBurst"), transform.position, Quaternion.identity);
		}
	}
	
}
