/*
 * Music and effects singleton that survives scene loads. Flags keep repeated theme requests from
 * restarting music. The stage theme is chosen at random and differs from the previous track.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	
	public static SoundController instance;
	public AudioClip TitleBGM;
	public AudioClip[] BGM;
	public AudioSource musicSource;
	public AudioSource sfxSource;
	
	private int last;
	
	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			last = -1;
		}
		else {
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// After a stage track starts, the next PlayStageTheme call keeps it and clears the flag. Stage
	/// calls alternate between a new track and no change, unless the title theme runs in between.
	/// </summary>
	private bool replaySong;
	private bool playingTitle;
	
	public void PlayTitleTheme() {
		if (playingTitle) return;
		musicSource.Stop();
		musicSource.clip = TitleBGM;
		musicSource.Play();
		playingTitle = true;
		replaySong = false;
	}
	
	public void PlayStageTheme() {
		playingTitle = false;
		if (replaySong) {
			replaySong = false;
			return;
		}
		musicSource.Stop();
		int trier = last;
		// last starts at -1, so the first pick is always accepted; later picks repeat until they
		// differ.
		while (last == trier) {
			trier = Random.Range(0, BGM.Length);
		}
		last = trier;
		musicSource.clip = BGM[last];
		musicSource.Play();
		replaySong = true;
	}
	
	public void PlaySound(AudioClip clip) {
		sfxSource.PlayOneShot(clip);
	}
}
