/*
 * Builds every level and prefab in code. Register maps level indices 0, 1 and 2 to the Story,
 * Title and Game builders, and maps each Resources path to a function that makes a fresh copy, so
 * it must run before any level loads or any prefab is instantiated. The helpers Sprite, Child, Box
 * and Label make objects, child points, colliders and text. The level and prefab builders combine
 * them and fill in their controllers' fields, and nothing is built until a level loads or a prefab
 * is instantiated.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The levels and prefabs, built in code where the editor would keep scenes and prefab files. Art is
/// left blank: a SpriteRenderer marks what can be seen.
/// </summary>
public static class Levels {

	/// <summary>
	/// Both tables are keyed by index or path, so registering again replaces each entry and calling
	/// this once per test or run is harmless.
	/// </summary>
	public static void Register() {
		Application.RegisterLevel(0, Story);
		Application.RegisterLevel(1, Title);
		Application.RegisterLevel(2, Game);
		for (int s = 0; s < 2; s++) {
			// The for variable s is a single variable for the whole loop, so lambdas capturing it
			// would all see 2 once the loop ends; this copy gives each closure its own skin.
			int skin = s;
			for (int w = 0; w < 4; w++) {
				string name = "Building" + skin + "-" + w;
				// Widths run 128, 192, 256 and 320 for w = 0 to 3, and width / 64 gives 2, 3, 4
				// and 5 trap slots; Building1-2, for example, is 256 wide with 4 slots.
				float width = 128 + 64 * w;
				Resources.Register("Prefabs/" + name, () => Building(name, skin, width, (int)width / 64));
			}
			Resources.Register("Prefabs/chiminey" + skin, () => Chimney("chiminey" + skin));
			for (int i = 0; i < 10; i++) {
				// The rarer p1 presents are worth five times more.
				string name = "p" + skin + "-" + i;
				Resources.Register("Prefabs/Presents/" + name, () => Present(name, skin == 0 ? 100 : 500));
			}
		}
		Resources.Register("Prefabs/duck", Duck);
		Resources.Register("Prefabs/Explosion", Explosion);
		Resources.Register("Prefabs/SparkleBurst", SparkleBurst);
		Resources.Register("Prefabs/SparkleTrail", SparkleTrail);
		Resources.Register("Prefabs/Results", Results);
	}

	static SpriteRenderer Sprite(string name, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y);
		return go.AddComponent<SpriteRenderer>();
	}

	/// <summary>
	/// The world position is set while the child has no parent, and the parent setter then keeps
	/// that world position by storing the offset, so the child follows its parent and goes with it
	/// when the parent is destroyed.
	/// </summary>
	static Transform Child(GameObject parent, string name, float x, float y) {
		Transform child = new GameObject(name).transform;
		child.position = parent.transform.position + new Vector3(x, y);
		child.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// The layer is set on the whole object. Roofs and chimneys use 0, the player 8, the duck 9,
	/// and the pit and presents 2; layer 2 is outside Physics2D.DefaultRaycastLayers, so a line
	/// cast with the default mask passes through them.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float width, float height, int layer) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		go.layer = layer;
		return box;
	}

	static Text Label(string name, GameObject parent, float x, float y) {
		return Child(parent, name, x, y).gameObject.AddComponent<Text>();
	}

	/// <summary>
	/// Both sources sit on one object, so GetComponent&lt;AudioSource&gt; would only find the
	/// first; the fields are therefore set here, one source each.
	/// </summary>
	static void Sound() {
		GameObject go = new GameObject("Sound");
		SoundController sound = go.AddComponent<SoundController>();
		sound.musicSource = go.AddComponent<AudioSource>();
		sound.sfxSource = go.AddComponent<AudioSource>();
		sound.TitleBGM = new AudioClip("TitleBGM");
		sound.BGM = new AudioClip[] { new AudioClip("Stage1"), new AudioClip("Stage2") };
	}

	/// <summary>
	/// The three panels start with alpha 0, so the host's screen printout skips them until their
	/// alpha is raised.
	/// </summary>
	static void Story() {
		Sound();
		StoryController story = new GameObject("Story").AddComponent<StoryController>();
		story.Panels = new SpriteRenderer[3];
		for (int i = 0; i < story.Panels.Length; i++) {
			story.Panels[i] = Sprite("Panel" + i, 0, 0);
			story.Panels[i].color = new Color(1, 1, 1, 0);
		}
	}

	static void Title() {
		Sound();
		Sprite("Background", 0, 0).gameObject.AddComponent<BGScroll>();
		TitleController title = new GameObject("Title").AddComponent<TitleController>();
		// Menu entries sit 9 apart at y -20, -29 and -38, and the two present markers start at
		// Play's height, 16 to either side.
		title.menu = new SpriteRenderer[] { Sprite("Play", 0, -20), Sprite("Help", 0, -29), Sprite("Quit", 0, -38) };
		title.presL = Sprite("PresentL", -16, -20).gameObject;
		title.presR = Sprite("PresentR", 16, -20).gameObject;
		title.HelpGO = Sprite("HelpPanel", 0, 0);
		title.HelpGO.enabled = false;
	}

	static void Game() {
		Sound();
		Sprite("Background", 0, 0).gameObject.AddComponent<BGScroll>();
		// The first roof lies under both runners and ends 40 units before the first spawned building.
		Building("Building", 0, 320, 0).transform.position = new Vector3(12, -45);

		// The player's box is 20 wide and 25 high, so the three rays below sit on its bottom edge,
		// 12.5 under the centre, at x -10, 0 and 10 (left edge, middle and right edge).
		GameObject go = Sprite("Player", -40, 0).gameObject;
		go.tag = "Player";
		Box(go, 20, 25, 8);
		go.AddComponent<Animator>();
		go.AddComponent<ParticleSystem>();
		PlayerController player = go.AddComponent<PlayerController>();
		player.Gravity = 0.2f;
		player.JumpForce = 3.5f;
		player.FloatSpeed = 0.5f;
		player.RayL = Child(go, "RayL", -10, -12.5f);
		player.RayC = Child(go, "RayC", 0, -12.5f);
		player.RayR = Child(go, "RayR", 10, -12.5f);
		player.SFXDie = new AudioClip("Die");
		player.SFXJump = new AudioClip("Jump");
		player.SFXFall = new AudioClip("Fall");

		go = Sprite("Companion", 30, 0).gameObject;
		go.AddComponent<Animator>();
		CommController comm = go.AddComponent<CommController>();
		comm.Gravity = 0.2f;
		comm.JumpForce = 3;
		comm.Ray = Child(go, "Ray", 0, -12.5f);

		go = new GameObject("UI");
		UIController ui = go.AddComponent<UIController>();
		ui.speedText = Label("ScoreText", go, -60, 40);

		go = new GameObject("Pit");
		go.transform.position = new Vector3(0, -GameController.HHEIGHT - 45);
		Box(go, 4 * GameController.WIDTH, 20, 2);
		go.AddComponent<Pit>();

		// AddComponent sends Awake at once, before Player and UIC are assigned below, so only
		// GameController's Start or later code can rely on them; the same holds for every
		// controller field set in these builders.
		GameController game = new GameObject("Game").AddComponent<GameController>();
		game.Player = player;
		game.UIC = ui;
	}

	/// <summary>
	/// A roof of the given width with its trap slots 5.5 above it, one per 64 units.
	/// </summary>
	static GameObject Building(string name, int skin, float width, int slots) {
		// Slots are placed while the roof is at the origin; as children they move with it when
		// Game or Instantiate repositions the roof afterwards.
		GameObject go = Sprite(name, 0, 0).gameObject;
		Box(go, width, BuildingController.HEIGHT, 0);
		BuildingController building = go.AddComponent<BuildingController>();
		building.Skin = skin;
		building.Width = width;
		building.traps = new Transform[slots];
		for (int i = 0; i < slots; i++) {
			// Each slot sits at the centre of one of the equal segments: width 256 with 4 slots
			// gives x -96, -32, 32 and 96. With 0 slots, as for the first roof, the loop does not
			// run.
			building.traps[i] = Child(go, "Slot", (i + 0.5f) * width / slots - width / 2, BuildingController.HHEIGHT + 5.5f);
		}
		return go;
	}

	static GameObject Chimney(string name) {
		GameObject go = Sprite(name, 0, 0).gameObject;
		go.tag = "chimney";
		go.AddComponent<Animator>();
		// A 10 by 11 box on layer 0, so its top is 5.5 above its centre and default line casts
		// land on it as on a roof.
		Box(go, 10, 11, 0);
		go.AddComponent<ChimneyController>();
		return go;
	}

	static GameObject Duck() {
		GameObject go = Sprite("duck", 0, 0).gameObject;
		go.AddComponent<Animator>();
		Box(go, 12, 10, 9);
		go.AddComponent<TrapController>();
		return go;
	}

	static GameObject Present(string name, int value) {
		GameObject go = Sprite(name, 0, 0).gameObject;
		// A trigger box, so overlapping another box, such as the player's, sends OnTriggerEnter2D;
		// layer 2 keeps default line casts from landing on it.
		Box(go, 12, 12, 2).isTrigger = true;
		PresentController present = go.AddComponent<PresentController>();
		present.Value = value;
		present.SFX = new AudioClip("Present");
		return go;
	}

	static GameObject Explosion() {
		GameObject go = Sprite("Explosion", 0, 0).gameObject;
		go.AddComponent<Animator>();
		go.AddComponent<BoomController>();
		return go;
	}

	static GameObject SparkleBurst() {
		GameObject go = new GameObject("SparkleBurst");
		go.AddComponent<ParticleSystem>().Play();
		go.AddComponent<BurstController>();
		return go;
	}

	static GameObject SparkleTrail() {
		GameObject go = new GameObject("SparkleTrail");
		go.AddComponent<ParticleSystem>().Play();
		return go;
	}

	static GameObject Results() {
		GameObject go = Sprite("Results", 0, 0).gameObject;
		ResultsController results = go.AddComponent<ResultsController>();
		results.Score = Label("Score", go, 0, 6);
		results.Best = Label("Best", go, 0, -6);
		return go;
	}
}
