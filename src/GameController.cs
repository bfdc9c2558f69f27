/*
 * Singleton holding score, difficulty and the slow-motion factor, which moving objects read
 * through GameSpeed and SlowMo. FixedUpdate counts down to the next building, and each roof is at
 * most two levels from the last. Points raise the base speed. BeginDeath drops slow motion to 0.1;
 * it recovers each step, and results appear 2.5 seconds later.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public static GameController instance;
	public static float WIDTH = 160;
	/// <summary>
	/// HWIDTH is 80 and HHEIGHT is 45, the half extents of the 160 by 90 play area.
	/// </summary>
	public static float HWIDTH = WIDTH / 2;
	public static float HEIGHT = 90;
	public static float HHEIGHT = HEIGHT/2.0f;
	
	public PlayerController Player;
	public UIController UIC;
	public int Score;
	
	public float nextSpawn;
	private float speed;
	private float slowmo;
	
	private int lastheight;
	
	void Start () {
		// A second GameController destroys itself and the first instance stays.
		if (instance == null) {
			instance = this;
			Score = 0;
			nextSpawn = 1.65f;
			speed = 1.0f;
			slowmo = 1.0f;
			Application.targetFrameRate = 60;
			lastheight = 2;
			
			UIC.UpdateUI();
			
			SoundController.instance.PlayStageTheme();
		} else {
			Destroy(gameObject);
		}
	}
	
	public float GameSpeed {
		get {
			return speed * slowmo;
		}
	}
	
	public float SlowMo {
		get {
			return slowmo;
		}
	}
	
	public float LastRoof {
		get {
			// Roof height for level lastheight, 6 units per level: level 2 gives -45, level 4
			// gives -33, level 0 gives -57.
			return -HHEIGHT + ((lastheight-2) * 6);
		}
	}
	
	public void GetPoints(int pts) {
		Score += pts;
		
		// Base speed grows by 1 per 4000 points: 2000 points gives 1.5.
		speed = 1.0f + (Score / 4000.0f);
		
		UIC.UpdateUI();
	}
	
	public void BeginDeath() {
		slowmo = 0.1f;
		Invoke("SpawnResults", 2.5f);
	}
	
	void SpawnResults() {
		Instantiate(Resources.Load("Prefabs/Results"));
		UIC.Fadeout();
	}
	
	public void SpawnBuilding() {
		
		int h = Random.Range(0, 5);
		// The clamp limits the step from the previous roof to two levels, so from level 0 the
		// range is 0 to 2.
		h = Mathf.Clamp(h, lastheight - 2, lastheight + 2);
		
		lastheight = h;
		int width = Random.Range(0, 4);
		// x = 80 + 64 + 32*width, so wider prefabs start further right.
		Instantiate(Resources.Load("Prefabs/Building"+Random.Range(0, 2)+"-"+width), new Vector3(GameController.HWIDTH+(8*8)+width*32, LastRoof), Quaternion.identity);
		// Wider buildings delay the next spawn, and higher speed shortens it: width 2 at speed 1.5
		// gives 3.7/1.5, about 2.47.
		nextSpawn = (2.1f + 0.8f * width) / speed;
		UIC.UpdateUI();
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.R) && Player.IsDead) {
			Application.LoadLevel(Application.loadedLevel);
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
	
	void FixedUpdate() {
		
		if (slowmo < 1) {
			// It rises by 0.01 per physics step, so from 0.1 it takes 90 steps to return to 1.
			slowmo = Mathf.Min(1, slowmo + 0.01f);
		}
		
		// The countdown is scaled by slow motion only, because speed is already divided into
		// nextSpawn.
		nextSpawn -= Time.fixedDeltaTime * slowmo;
		if (nextSpawn < 0) {
			SpawnBuilding();
		}
	}
}
