using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the levels, runs frames on typed commands and prints what the screen shows.
/// A command is zero or more KeyCode names to hold, then a number of frames, 1 if none.
/// </summary>
public static class Program {

	public static void Main() {
		Levels.Register();
		Engine.Start(0);
		string line;
		while (Application.isPlaying && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames = 1;
			if (words.Length > 0 && int.TryParse(words[words.Length - 1], out int count)) {
				frames = count;
				words = words.SkipLast(1).ToArray();
			}
			string unknown = words.FirstOrDefault(word => !Enum.TryParse<KeyCode>(word, true, out _));
			if (unknown != null) {
				Console.WriteLine("no key " + unknown);
				continue;
			}
			Engine.Step(frames, words.Select(word => Enum.Parse<KeyCode>(word, true)).ToArray());
			if (Application.isPlaying) Console.Write(Screen());
		}
	}

	static string Screen() {
		StringBuilder screen = new StringBuilder("== level " + Application.loadedLevel + "\n");
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			Text text = go.GetComponent<Text>();
			if (text == null && (sprite == null || !sprite.enabled || sprite.color.a <= 0)) continue;
			Vector3 p = go.transform.position;
			screen.Append(go.name + " (" + (int)Math.Round(p.x) + ", " + (int)Math.Round(p.y) + ")");
			Animator anim = go.GetComponent<Animator>();
			if (anim != null && anim.state != null) screen.Append(" " + anim.state);
			float alpha = text != null ? text.color.a : sprite.color.a;
			if (alpha < 1) screen.Append(" alpha " + Math.Round(alpha, 2));
			if (text != null) screen.Append(" \"" + text.text + "\"");
			screen.Append("\n");
		}
		return screen.ToString();
	}
}
