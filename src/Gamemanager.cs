/*
 * Runs a round. It spawns bot fish forever, taking them from fishTank before creating new ones,
 * respawns one or two player fish on restart, keeps the score, and draws the score and the
 * end-of-round message. FishDead stores which player ended the round in displayRestart, which
 * stops further scoring and enables restart with Space. Escape loads the menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gamemanager : MonoBehaviour {
	public GameObject player;
	public Color player1Color;
	public Color player2Color;
	public GameObject botFish;
	/// <summary>
	/// Bot fish that swam out of bounds wait here until GetFish reuses them.
	/// </summary>
	public List<GameObject> fishTank = new List<GameObject>();
	public float spawnRate;

	
	public float minSpawnSize = 0.05f;
	public float maxSpawnSize = 1f;
	
	/// <summary>
	/// This is 0 while a round is live. Otherwise it holds the number of the player who died, or 10
	/// when the size limit ended the round.
	/// </summary>
	public int displayRestart = 0;
	public Font font;

	public bool localMultiplayer = false;
	int score = 0;

	// Use this for initialization
	void Start () {
		StartCoroutine(SpawnFishRandom());
		GameObject music;
	
		music = GameObject.Find("Game Music");
		if(music)
		{
			localMultiplayer = music.GetComponent<MusicSingleton>().localMultiplayer;
		}
		RestartGame();
	}
	
	// Update is called once per frame
	void Update () {
		if(displayRestart != 0 && Input.GetKeyDown(KeyCode.Space))
		{
			RestartGame();
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}
	}

	GameObject GetFish()
	{
		if(fishTank.Count > 0)
		{
			GameObject fish = fishTank[0];
			fishTank.RemoveAt(0);
			return fish;
		}

		// The new fish is created far above the tank, and the spawner moves it into place at once.
		return Instantiate(botFish, new Vector3(0,50,0),Quaternion.identity) as GameObject;
	}
	
	IEnumerator SpawnFishRandom()
	{
		while(true)
		{
			float playerSize = player.GetComponent<FishController>().size;
			float spawnSize = Random.Range(minSpawnSize, maxSpawnSize-(localMultiplayer ? 0.2f:0));

			// About 15% of spawns draw a size no larger than the player's size, so there is always
			// prey to eat.
			if (Random.value > 0.85f)
			{
				spawnSize = Random.Range(minSpawnSize, playerSize);
			}

			// Sizes at or just above the player's size are pushed 0.07 larger: a 0.52 fish against
			// a 0.50 player becomes 0.59.
			if(spawnSize >= playerSize && spawnSize - playerSize < 0.07f)
			{
				spawnSize += 0.07f;
			}
			
			if (spawnSize > 1.5f)
				spawnSize = 1.5f;
				
			// The fish spawns on a random side, with y chosen so the fish fits inside 0 to 5.
			Vector3 spawnPos = new Vector3(Random.value >= 0.5f ? -8 : 8, Random.Range(spawnSize, 5-spawnSize), 0);
			GameObject go = GetFish();
			go.transform.position = spawnPos;
			go.GetComponent<BotFish>().SetParameters(spawnSize, Random.Range(0.01f, 0.05f));
			
			yield return new WaitForSeconds(spawnRate * Random.Range(0.9f,1.1f));
		}
	}

	public void AddScore(int points)
	{
		score += points;
	}

	void RestartGame()
	{
		displayRestart = 0;
		score = 0;

		// The list is cleared first because the tagged bot fish, pooled ones included, are
		// destroyed next.
		fishTank.Clear();

		
		GameObject[] objs = GameObject.FindGameObjectsWithTag("botfish");
		if(objs.Length > 0)
		{
			for(int i = 0; i < objs.Length; i++)
			{
				Destroy(objs[i]);
			}
		}

		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		if(players.Length > 0)
		{
			for(int i = 0; i < players.Length; i++)
			{
				Destroy(players[i]);
			}
		}

		if(localMultiplayer)
		{
			GameObject p1 = Instantiate(player) as GameObject;
			GameObject p2 = Instantiate(player) as GameObject;

			p1.transform.position = new Vector3(-1,5,0);
			p1.GetComponent<FishController>().velocity = new Vector2(0, -0.08f);
			p1.GetComponent<FishController>().controlsArrows = false;
			p1.GetComponent<FishController>().SetColor(player1Color);
			// The names "1" and "2" are parsed by FishController.Die to report which player died.
			p1.transform.name = "1";

			p2.transform.position = new Vector3(1,5,0);
			p2.GetComponent<FishController>().velocity = new Vector2(0, -0.08f);
			p2.GetComponent<FishController>().controlsWasd = false;
			p2.GetComponent<FishController>().SetColor(player2Color);
			p2.transform.name = "2";
		}
		else
		{
			GameObject p1 = Instantiate(player) as GameObject;
			p1.transform.position = new Vector3(0,5,0);
			p1.GetComponent<FishController>().velocity = new Vector2(0, -0.08f);
			p1.GetComponent<FishController>().SetColor(player1Color);
			p1.GetComponent<FishController>().controlsArrows = true;
			p1.GetComponent<FishController>().controlsWasd = true;
			p1.transform.name = "1";

		
		}
	}
	
	public void FishDead(int player)
	{
		// Only the first death in a round counts and submits the score.
		if (displayRestart == 0)
		{
			displayRestart = player;
			Hiscore.SubmitLevelScore(score);
		}
	}


	void OnGUI()
	{
		GUI.skin.font = font;
		GUI.skin.label.fontSize = 64;
		if(displayRestart != 0)
		{
			GUI.color = Color.white;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			if(displayRestart == 10)
			{
				GUI.Label(new Rect(0,0,Screen.width, Screen.height), "ASDFASDFASDFASDFASDFASDF\nPress space to restart.");
			}
			else if(localMultiplayer)
			{
				GUI.Label(new Rect(0,0,Screen.width, Screen.height), "Player " + displayRestart + " was fodder.\nPress space to restart.");
			}
			else
			{
				GUI.Label(new Rect(0,0,Screen.width, Screen.height), "You have been eaten.\nPress Space to restart.");
			}
		}

		GUI.color = Color.black;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.Label(new Rect(0,0,Screen.width, Screen.height), score.ToString());

	}
}
