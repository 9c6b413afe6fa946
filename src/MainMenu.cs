/*
 * Draws the menu in three views chosen by two flags: showconcept shows the concept image, and
 * otherwise credits chooses between the main buttons and the credits list. The mode choice is
 * written to the persistent music object, which the game scene reads. The mute and fullscreen
 * buttons show their current state in their labels.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	MusicSingleton music;
	public GUISkin skin;
	public Texture concept;

	bool credits;
	bool showconcept;
	// Use this for initialization
	void Start () {
		// The music object persists across scene loads, so the game scene can read the settings
		// written here.
		music = GameObject.Find("Game Music").GetComponent<MusicSingleton>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		GUI.skin = skin;
		GUILayout.BeginArea(new Rect(0,0,Screen.width, Screen.height));
		if(showconcept)
		{
			GUILayout.FlexibleSpace();
			GUILayout.Label(concept);
			if(GUILayout.Button ("Back to credits"))
			{
				showconcept = false;
			}
		}
		else if(!credits)
		{
			GUILayout.FlexibleSpace();
			GUILayout.Label("Fisk");
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			
			if(GUILayout.Button ("Singleplayer"))
			{
				music.localMultiplayer = false;
				Application.LoadLevel("Game");
			}
			if(GUILayout.Button ("Local Multiplayer"))
			{
				music.localMultiplayer = true;
				Application.LoadLevel("Game");
			}
			GUILayout.BeginHorizontal ();
			if(GUILayout.Button ("Fullscreen " + (Screen.fullScreen ? "☑" : "☐")))
			{
				// Flips the fullscreen state and keeps the current resolution.
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, !Screen.fullScreen);
			}
			
			if(GUILayout.Button ("Mute " + (music.mute ? "☑" : "☐")))
			{
				music.ToggleMusic();
			}
			GUILayout.EndHorizontal();
			
			if(GUILayout.Button ("Credits"))
			{
				credits = true;
			}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		else
		{
			GUILayout.FlexibleSpace();
			GUILayout.Label ("Code, models, textures and animations: Sam Rowan", "Label2");
			if(GUILayout.Button ("Music: Caribbean Nights by Lee Harbor","Button2"))
			{
				Application.OpenURL("http://composer.example/");
			}
			if(GUILayout.Button ("Concept art: Kim Vale","Button2"))
			{
				// The concept view returns to the credits, not to the main menu.
				showconcept = true;
			}
			
			GUILayout.BeginHorizontal();
			if(GUILayout.Button ("Back to menu"))
			{
				credits = false;
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
		
	}
}
