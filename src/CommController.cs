/*
 * Drives a runner that drops presents and jumps gaps. Each physics step it counts down the present
 * timer, applies gravity while airborne, and casts a short line down from Ray against the Default
 * layer. That line lands it on a roof, and when the ground vanishes it jumps. Presents spawn only
 * while grounded. The animator state is changed only when the pose changes.
 */
using UnityEngine;

public class CommController : MonoBehaviour {
	
	public Transform Ray;
	
	public float Velocity;
	public float Gravity;
	public float JumpForce;
	private bool grounded;
	private LayerMask bldmask;
	
	private float Next;
	
	private int poseid;
	
	void Start() {
		grounded = false;
		bldmask = (1 << LayerMask.NameToLayer("Default"));
		// The first present is due after 2.5 time units, scaled by game speed.
		Next = 2.5f;
		poseid = 0;
	}
	
	void GeneratePresent() {
		Vector3 pos = transform.position - new Vector3(8, 4);
		// Rise target is 0, 16 or 32 units. SetDestination ignores 0, so that present does not
		// rise.
		int dest = Random.Range(0, 3)*16;
		GameObject go;
		// One in ten presents uses a p1 prefab instead of p0; either way the index is 0 to 9.
		if (Random.Range(0,10) == 9) {
			go = Instantiate(Resources.Load("Prefabs/Presents/p1-"+Random.Range(0,10)), pos, Quaternion.identity) as GameObject;
		} else {
			go = Instantiate(Resources.Load("Prefabs/Presents/p0-"+Random.Range(0,10)), pos, Quaternion.identity) as GameObject;
		}
		go.GetComponent<PresentController>().SetDestination(dest);
	}
	
	void FixedUpdate() {
		
		Next -= Time.fixedDeltaTime * GameController.instance.GameSpeed;
		if (Next <= 0 && grounded) {
			GeneratePresent();
			// The integer Random.Range gives 3 to 6, so the next gap is 1.5 to 3.0.
			Next = Random.Range(3, 7) * 0.5f;
		}
		
		if (!grounded) {
			float spd = GameController.instance.GameSpeed;
			// Gravity is applied once per whole unit of speed plus the leftover fraction: speed
			// 2.3 subtracts 1+1+0.3 = 2.3 times Gravity per physics step.
			while (spd > 1) {
				Velocity -= Gravity;
				spd--;
			}
			if (spd > 0) Velocity -= Gravity * spd;
		}
		
		if (Velocity != 0) {
			transform.position += new Vector3(0, Velocity);
		}
		
		if (Velocity <= 0) {
			RaycastHit2D hit = Physics2D.Linecast(Ray.position, Ray.position - new Vector3(0, 1), bldmask);
			// On landing it snaps 38 units above the hit collider's centre.
			if (hit && !grounded) {
				grounded = true;
				Velocity = 0;
				transform.position = new Vector3(transform.position.x, hit.collider.transform.position.y + (15+23));
			} else if (!hit && grounded) {
				grounded = false;
				Velocity = JumpForce;
			}
		}
		
		// poseid values: 0 is Run, 1 Jump, 2 Fall. Play runs only when the pose changes, so a
		// playing clip is not restarted each step.
		if (grounded) {
			if (poseid != 0) {
				GetComponent<Animator>().Play("Run");
				poseid = 0;
			}
		} else {
			if (Velocity > 0) {
				if (poseid != 1) {
					GetComponent<Animator>().Play("Jump");
					poseid = 1;
				}
			} else {
				if (poseid != 2) {
					GetComponent<Animator>().Play("Fall");
					poseid = 2;
				}
			}
		}
		
	}
}
