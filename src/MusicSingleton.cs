/*
 * Keeps one music object across scene loads, which holds the mute and multiplayer settings shared
 * by the menu and the game.
 */
using UnityEngine;

public class MusicSingleton : MonoBehaviour {
	
	private static MusicSingleton instance = null;
	public bool mute;
	public bool localMultiplayer;
	// Game Instance Singleton
	
	
	public void ToggleMusic()
	{
		mute = !mute;
		if(mute)
		{
			audio.Stop();
		}
		else
		{
			audio.Play();
		}
	}
	public static MusicSingleton GetInstance()
	{
		return instance;
	}
	
	void Awake() {
		
		// A later copy destroys its own object, so the first instance is kept.
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(this.gameObject);
		
	}
}
