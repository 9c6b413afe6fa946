/*
 * Drives a player fish. Each physics step reads the keys its control flags allow, applies drag and
 * force to the velocity, wraps x and clamps y to the tank. Touching a bot fish either kills this
 * player, when the bot is larger, or grows the player and adds score. FishSize also sets the game
 * manager's maxSpawnSize, so spawned fish scale with the player.
 */
using UnityEngine;
using System.Collections;

public class FishController : MonoBehaviour {
	
	public float growthRate = 0.04f;
	public float size = 0.2f; //in meters
	bool muted;
	public float drag;
	public float force;
	public ParticleSystem bubbles;
	public Vector2 velocity = new Vector2();
	public bool controlsWasd;
	public bool controlsArrows;

	public AudioClip gulp;
	bool swimming;
	Animator anim;
	
	Gamemanager gm;
	
	// Use this for initialization
	void Start () 
	{
		gm = GameObject.Find("GameManager").GetComponent<Gamemanager>();
		
		anim = GetComponent<Animator>();

		FishSize(size);



		StartCoroutine(RandomBubbles());

		muted = GameObject.Find("Game Music").GetComponent<MusicSingleton>().mute;


	}
	
	void FixedUpdate () 
	{	
		// Drag removes a fraction of the velocity each step: with drag 0.1, a velocity of 0.05
		// becomes 0.045.
		velocity *= 1-drag;
		// The animation plays only while a key is held and is frozen at speed 0 otherwise.
		anim.speed = 0;
		bool up = (controlsWasd ? Input.GetKey(KeyCode.W) : false) || (controlsArrows ? Input.GetKey(KeyCode.UpArrow) : false) ;
		bool down = (controlsWasd ? Input.GetKey(KeyCode.S) : false) || (controlsArrows ? Input.GetKey(KeyCode.DownArrow) : false);
		bool left = (controlsWasd ? Input.GetKey(KeyCode.A) : false) || (controlsArrows ? Input.GetKey(KeyCode.LeftArrow) : false);
		bool right = (controlsWasd ? Input.GetKey(KeyCode.D) : false) || (controlsArrows ? Input.GetKey(KeyCode.RightArrow) : false) ;
		if(up)
		{
			velocity.y += force;
			anim.speed = 3;
		}
		if(down)
		{
			velocity.y -= force;
			anim.speed = 3;
		}
		if(left)
		{
			velocity.x -= force;
			if(!right)
			{
				transform.rotation = Quaternion.Euler(270, 180 , 0);
			}
			anim.speed = 3;
		}
		if(right)
		{
			velocity.x += force;
			if(!left)
			{
				transform.rotation = Quaternion.Euler(270, 0 , 0);
			}
			anim.speed = 3;
		}
		
		Vector3 offset = transform.position;
		offset.x += velocity.x;
		offset.y += velocity.y;
		
		// Horizontal wrap: moving to x 6.1 puts the fish at -5.9.
		if(offset.x >= 6)
			offset.x-=12;
		if(offset.x <=-6)
			offset.x+=12;
		// Keeps y at least size away from the tank's limits of 0 and 5, so size 0.5 allows y from
		// 0.5 to 4.5.
		offset.y = Mathf.Clamp(offset.y, 0 + size, 5-size);
		offset.z = 0;

		transform.position = offset;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag != "botfish")
			return;

		if(!muted)
		{
			audio.PlayOneShot(gulp);
		}
		float otherSize = col.GetComponent<BotFish>().size;
		if (otherSize > size)
		{
			col.GetComponent<BotFish>().GrowA();
			Die();
		} 
		else 
		{
			FishSize(size + otherSize*growthRate);
			if(gm.displayRestart == 0)
			{
				// size has already grown at this point: eating 0.2 at size 0.4 first gives size
				// 0.408, then scores round(0.2/0.408*0.2*1000)=98. Points are added only while no
				// player has died.
				gm.AddScore(Mathf.RoundToInt((otherSize/size)* otherSize * 1000));
			}
			Destroy(col.gameObject);
		}
	}

	public void SetColor(Color color)
	{
		Material[] mats = GetComponentInChildren<Renderer>().materials;
		mats[1].color = color;
		GetComponentInChildren<Renderer>().materials = mats;
	}

	void Die()
	{
		// The object's name, "1" or "2" as set on restart, tells the game manager which player
		// died.
		GameObject.Find("GameManager").GetComponent<Gamemanager>().FishDead(int.Parse(transform.name));
		Destroy(transform.FindChild("body").gameObject);
		Destroy(this);
	}
	
	public void FishSize(float _size)
	{
		size = _size;
		StartCoroutine(Grow());

		gm.maxSpawnSize = _size * 0.4f + 0.75f;
	}

	IEnumerator Grow()
	{
		
		float t = 1;
		while(t > 0)
		{
			transform.localScale = Vector3.one * (size + size*t*0.1f);
			yield return null;
			t-= Time.deltaTime * 3;
		}
		transform.localScale = Vector3.one * size;


		// Past size 2.8 the round ends with code 10, which the game manager shows with its own
		// message.
		if(size > 2.8f)
			GameObject.Find("GameManager").GetComponent<Gamemanager>().FishDead(10);
	}

	IEnumerator RandomBubbles(){

		while(true)
		{
			bubbles.emissionRate = Random.Range(5, 15);
			bubbles.Play();
			yield return new WaitForSeconds(Random.Range(1f, 10f));
		}
	}
}
