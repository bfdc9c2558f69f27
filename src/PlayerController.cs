/*
 * Player control. Update reads input to start jumps, glides and downward slams. FixedUpdate
 * applies gravity in speed-scaled sub-steps, checks a short line ahead for walls, and casts three
 * foot lines to land on Default-layer colliders. Pose changes resize the hitbox for ducking. Death
 * calls GameController.BeginDeath, and a separate update then tumbles the body offscreen.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public float Gravity;
	public float FloatSpeed;
	public float JumpForce;
	
	public Transform RayL, RayR, RayC;
	public float Velocity;
	private LayerMask buildingLayer;
	private BoxCollider2D hbox;
	
	private bool grounded;
	private bool floating;
	private bool dead;
	private bool slammin;
	
	/// <summary>
	/// Names must match animator state names, because SetAnimation plays them with ToString.
	/// </summary>
	private enum POSE {
		Idle, Duck, Jump, Hover, Dead
	}
	
	private POSE pose;
	private Animator anim;
	
	public AudioClip SFXDie;
	public AudioClip SFXJump;
	public AudioClip SFXFall;
	
	void Start () {
		buildingLayer = (1 << LayerMask.NameToLayer("Default"));
		hbox = GetComponent<BoxCollider2D>();
		dead = false;
		anim = GetComponent<Animator>();
		pose = POSE.Idle;
		// pose starts at Idle so this Jump request is not skipped by the same-pose check.
		SetAnimation(POSE.Jump);
	}
	
	public BoxCollider2D HBox {
		get {
			return hbox;
		}
	}
	
	public bool IsDead {
		get {
			return dead;
		}
	}
	
	public void Die() {
		// Traps and pits call this every overlapping step; the early return makes each effect
		// happen once.
		if (dead) return;
		dead = true;
		
		// The body is launched upward with JumpForce before it falls away.
		Velocity = JumpForce;
		SetAnimation(POSE.Dead);
		GetComponent<ParticleSystem>().Play();
		
		Instantiate(Resources.Load("Prefabs/Explosion"), transform.position + new Vector3(8, 0), Quaternion.identity);
		
		GameController.instance.BeginDeath();
		
		SoundController.instance.PlaySound(SFXDie);
		Invoke("PlaySpiral", 0.25f);
	}
	
	private void PlaySpiral() {
		SoundController.instance.PlaySound(SFXFall);
	}
	
	private void DetermineAnimation() {
		if (dead) return;
		// While Duck is held and the player is not rising, the duck pose and its short hitbox
		// stay, even in the air.
		if (pose == POSE.Duck && IC.ButtonHeld("Duck") && Velocity <= 0) return;
		
		if (!grounded) {
			// Hover is shown only while gliding and falling.
			if (floating && Velocity < 0) {
				SetAnimation(POSE.Hover);
			} else {
				SetAnimation(POSE.Jump);
			}
		} else {
			if (IC.ButtonHeld("Duck")) {
				SetAnimation(POSE.Duck);
			} else {
				SetAnimation(POSE.Idle);
			}
		}
	}
	
	private void SetAnimation(POSE newpose) {
		if (newpose == pose) return;
		pose = newpose;
		anim.Play(newpose.ToString());
		if (pose == POSE.Duck) {
			// The duck box is 13 high with offset -6, so its bottom is -12.5, the same as the
			// 25-high standing box. The feet stay put when ducking.
			hbox.offset = new Vector2(0, -(12 - 6));
			hbox.size = new Vector2(20, 13);
		} else {
			hbox.offset = Vector2.zero;
			hbox.size = new Vector2(20, 25);
		}
	}
	
	private void MoveY(float time) {
		// A slam multiplies gravity by 2.5 until the next landing.
		Velocity -= Gravity * time * (!slammin ? 1 : 2.5f);
		if (floating) {
			// Gliding caps fall speed at FloatSpeed.
			Velocity = Mathf.Max(Velocity, -FloatSpeed);
		}
		transform.position += new Vector3(0, Velocity * time);
	}
	
	private void DeadUpdate() {
		// This function basically pushes the dead player offscreen
		if (transform.position.y < -GameController.HHEIGHT - 100) return;
		// Gravity is scaled by game speed, while the drift, fall and 22-degree spin are scaled by
		// slow motion.
		Velocity -= Gravity * GameController.instance.GameSpeed;
		transform.position += new Vector3(1 * GameController.instance.SlowMo, Velocity * GameController.instance.SlowMo);
		transform.eulerAngles += new Vector3(0, 0, 22 * GameController.instance.SlowMo);
	}
	
	void Update() {
		if (dead) return;
		
		// A jump starts only on a press while grounded, and begins a glide that lasts while Jump
		// is held.
		if (IC.ButtonDown("Jump") && grounded) {
			floating = true;
			grounded = false;
			
			Velocity = JumpForce;
			
			SoundController.instance.PlaySound(SFXJump);
		}
		
		if (IC.ButtonDown("Duck") && !grounded) {
			slammin = true;
			
			floating = false;
			// A slam forces a downward speed of at least 2.
			if (Velocity > -2) Velocity = -2;
		}
		
		if (floating) {
			if(grounded) floating = false;
			// Letting go of Jump ends the glide for the rest of that airtime.
			if(!IC.ButtonHeld("Jump")) floating = false;
		}
		
		DetermineAnimation();
	}
	
	void FixedUpdate() {
		if (dead) {
			DeadUpdate();
			return;
		}
		
		// A 2-unit line right of RayR, 1 unit up, counts any Default collider as a wall, and
		// hitting one kills the player.
		RaycastHit2D hit = Physics2D.Linecast(RayR.position + new Vector3(0, 1), RayR.position + new Vector3(2, 1), buildingLayer);
		if (hit) {
			Die();
			return;
		}
		
		if (!grounded) {
			
			float spd = GameController.instance.GameSpeed;
			
			// Sub-steps: speed 2.5 runs MoveY(1), MoveY(1), MoveY(0.5), so gravity applies per
			// physics step times speed.
			while (spd > 1) {
				MoveY(1);
				spd--;
			}
			if (spd > 0) MoveY(spd);
			
		}
		
		// Ground is checked only while not rising, so a jump passes up through roofs.
		if (Velocity <= 0) {
			
			// The left, right and centre foot lines are tried in order, and the first hit wins.
			hit = Physics2D.Linecast(transform.position, RayL.position-new Vector3(0,0.55f), buildingLayer);
			if (!hit) {
				hit = Physics2D.Linecast(transform.position, RayR.position-new Vector3(0,0.55f), buildingLayer);
				if (!hit) {
					hit = Physics2D.Linecast(transform.position, RayC.position-new Vector3(0,0.55f), buildingLayer);
				}
			}
			
			if (hit) {
				grounded = true;
				slammin = false;
				Velocity = 0;
				
				// A chimney top is taken as 5.5 above its centre, a building top as 25. Half the
				// box height minus its offset gives 12.5 for both poses, so the feet rest on the
				// surface.
				if (hit.collider.tag == "chimney") {
					transform.position = new Vector3(transform.position.x, hit.collider.transform.position.y + 5.5f + hbox.size.y/2 - hbox.offset.y);
				} else {
					transform.position = new Vector3(transform.position.x, hit.collider.transform.position.y + BuildingController.HHEIGHT + hbox.size.y/2 - hbox.offset.y);
				}
			} else {
				// Walking off an edge makes the player airborne, so gravity resumes next step.
				grounded = false;
			}
			
		}
		
	}
	
}
