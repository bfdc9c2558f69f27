/*
 * Title menu with three entries: start, help and quit. Up and Down move the cursor and move two
 * present sprites beside the chosen entry. Jump opens scene 2, shows help, or quits, and while
 * help is visible Jump only hides it.
 */
using UnityEngine;

public class TitleController : MonoBehaviour {
	
	public GameObject presL, presR;
	public SpriteRenderer[] menu;
	public SpriteRenderer HelpGO;
	
	private int cpos;
	
	/// <summary>
	/// All input is ignored for the first half second.
	/// </summary>
	private float skipframe;
	
	// Use this for initialization
	void Start () {
		SoundController.instance.PlayTitleTheme();
		skipframe = 0.5f;
	}
	
	void SetPresents() {
		if (cpos == 0) {
			presL.transform.position = new Vector3(-16, -20);
			presR.transform.position = new Vector3(16, -20);
		} else if (cpos == 1) {
			presL.transform.position = new Vector3(-32f+1, -29f);
			presR.transform.position = new Vector3(32f-1, -29f);
		} else if (cpos == 2) {
			presL.transform.position = new Vector3(-14f, -38f);
			presR.transform.position = new Vector3(14f, -38f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame of the first half second returns here.
		if (skipframe > 0) {
			skipframe -= Time.deltaTime;
			return;
		}
		// The cursor is locked while the help image is shown.
		if (!HelpGO.enabled) {
			if (IC.ButtonDown("Down") && cpos < 2) {
				// The entry being left is set back to white.
				menu[cpos].color = Color.white;
				cpos++;
				SetPresents();
			} else if (IC.ButtonDown("Up") && cpos > 0) {
				menu[cpos].color = Color.white;
				cpos--;
				SetPresents();
			}
		}
		if (IC.ButtonDown("Jump")) {
			if (HelpGO.enabled) { // hide help
				HelpGO.enabled = false;
			} else if (cpos == 0) {
				// Scene 2 starts the game.
				Application.LoadLevel(2);
			} else if (cpos == 1) {
				HelpGO.enabled = true;
			} else {
				Application.Quit();
			}
		}
	}
}
