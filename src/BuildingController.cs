/*
 * Scrolls a building left and places random hazards when it starts. Each trap anchor gets nothing,
 * a chimney whose prefab depends on Skin, or one to three ducks. Every placed object is its own
 * instance with its own controller, so it scrolls on its own rather than with the building.
 */
using UnityEngine;

public class BuildingController : MonoBehaviour {

	public static float HEIGHT = 50;
	public static float HHEIGHT = 25;
	public float Width;
	private float hwidth;
	
	public Transform[] traps;
	public int Skin;
	
	void Start() {
		// Destruction waits until half the width has also left the screen, so the right edge is
		// gone too.
		hwidth = Width / 2;
		for (int i = 0; i < traps.Length; i++) {
			// Roll shares: r up to 0.30 gives nothing, up to 0.6 a chimney, up to 0.75 one duck,
			// up to 0.85 two ducks 25 apart, up to 0.95 two ducks 40 apart, and above that three
			// ducks 25 apart.
			float r = Random.Range(0f, 1f);
			if (r > 0.30f) {
				if (r <= 0.6f) {
					Object.Instantiate(Resources.Load("Prefabs/chiminey"+Skin), traps[i].position, Quaternion.identity);
				} else {
					// Ducks sit 18 units above the anchor.
					Vector3 pos = traps[i].position + new Vector3(0, 18);
					if (r <= 0.75f) {
						Object.Instantiate(Resources.Load("Prefabs/duck"), pos, Quaternion.identity);
					} else if (r <= 0.85f) {
						// With an anchor at x=100 the two ducks land at 87.5 and 112.5.
						pos.x-=12.5f;
						Object.Instantiate(Resources.Load("Prefabs/duck"), pos, Quaternion.identity);
						pos.x+=12.5f*2;
						Object.Instantiate(Resources.Load("Prefabs/duck"), pos, Quaternion.identity);
					} else if (r>0.85f && r <= 0.95f) {
						pos.x-=10*2;
						Object.Instantiate(Resources.Load("Prefabs/duck"), pos, Quaternion.identity);
						pos.x+=10*4;
						Object.Instantiate(Resources.Load("Prefabs/duck"), pos, Quaternion.identity);
					} else if (r>0.95f) {
						// The first duck goes on the anchor, then the others go 25 to each side.
						Object.Instantiate(Resources.Load("Prefabs/duck"), pos, Quaternion.identity);
						pos.x-=12.5f*2;
						Object.Instantiate(Resources.Load("Prefabs/duck"), pos, Quaternion.identity);
						pos.x+=12.5f*4;
						Object.Instantiate(Resources.Load("Prefabs/duck"), pos, Quaternion.identity);
					}
				}
			}
		}
	}
	
	void FixedUpdate () {
		transform.position -= new Vector3(80 * GameController.instance.GameSpeed * Time.fixedDeltaTime, 0);
		// This matches building scroll speed, 80 units per second times game speed, which
		// chimneys, traps and presents also use.
		if (transform.position.x < -GameController.HWIDTH - hwidth) Destroy(gameObject);
	}
}
