/*
 * Static input helper that maps action names to keys, and keeps a single best score in PlayerPrefs
 * under "Score".
 */
using UnityEngine;

public class IC : MonoBehaviour {
	
	/// <summary>
	/// Any other action name returns false; Down and Up respond only to the arrow keys.
	/// </summary>
	public static bool ButtonDown(string action) {
		if (action == "Jump") {
			return Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.F);
		} else if (action == "Duck") {
			return Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.D);
		} else if (action == "Down") {
			return Input.GetKeyDown(KeyCode.DownArrow);
		} else if (action == "Up") {
			return Input.GetKeyDown(KeyCode.UpArrow);
		}
		return false;
	}
	
	/// <summary>
	/// Only Jump and Duck can be held; any other name returns false.
	/// </summary>
	public static bool ButtonHeld(string action) {
		if (action == "Jump") {
			return Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.F);
		} else if (action == "Duck") {
			return Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.D);
		}
		return false;
	}
	
	public static void StoreScore(int score) {
		PlayerPrefs.SetInt("Score", score);
	}
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 when nothing has been stored.
	/// </summary>
	public static int GetScore() {
		return PlayerPrefs.GetInt("Score");
	}
	
}
