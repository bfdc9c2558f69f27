/*
 * Scrolls a background left at 10 units per second times game speed, and at a plain 10 when no
 * GameController exists.
 */
using UnityEngine;

public class BGScroll : MonoBehaviour {

	void FixedUpdate() {
		if (GameController.instance == null) {
			transform.position -= new Vector3(10 * Time.fixedDeltaTime, 0);
		} else {
			transform.position -= new Vector3(10 * Time.fixedDeltaTime * GameController.instance.GameSpeed, 0);
		}		
		// Once it is past the left edge, it jumps right by WIDTH (160) so the background loops.
		if (transform.position.x <= -GameController.HWIDTH) {
			transform.position += new Vector3(GameController.WIDTH, 0);
		}
	}
}
