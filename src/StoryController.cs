/*
 * Shows story panels in order. Each fades in over a second and holds for six seconds. It then
 * fades out, and the next begins 0.75 seconds later. After the last panel, scene 1 loads.
 */
using UnityEngine;

public class StoryController : MonoBehaviour {

	public SpriteRenderer[] Panels;
	
	private int frame;
	private int state;
	
	private float ticker;
	private float wait;
	
	// Use this for initialization
	void Start () {
		frame = 0;
		state = 0;
		wait = 1;
		// The title theme starts 0.25 seconds in.
		Invoke("PlayBGM", 0.25f);
	}
	
	void PlayBGM() {
		SoundController.instance.PlayTitleTheme();
	}
	
	// Update is called once per frame
	void Update () {
		if (IC.ButtonDown("Jump")) {
			// Pressing Jump cancels any wait and starts fading out the current panel.
			if (state != 1 || wait != 0) {
				wait = 0;
				state = 1;
			}
		}
		if (wait > 0) {
			wait -= Time.deltaTime;
			return;
		}
		if (state == 0) {
			Color pc = Panels[frame].color;
			pc.a = Mathf.Min(1, pc.a + Time.deltaTime);
			Panels[frame].color = pc;
			if (pc.a == 1) {
				state++;
				wait = 6;
			}
		} else if(state == 1) {
			Color pc = Panels[frame].color;
			pc.a = Mathf.Max(0, pc.a - Time.deltaTime);
			Panels[frame].color = pc;
			if (pc.a == 0) {
				// If Jump is still held when the fade ends, the rest of the story is skipped.
				if (IC.ButtonHeld("Jump") || frame == Panels.Length-1) {
					Application.LoadLevel(1);
				} else if (state == 1) {
					frame++;
					state = 0;
					wait = 0.75f;
				}
			}
		}
	}
}
