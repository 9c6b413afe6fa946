/*
 * Moves a non-player fish sideways each physics step and, once it leaves the x range -10 to 10,
 * adds it to the game manager's reuse list and stops it until SetParameters sets it up again; Grow
 * briefly enlarges it after it eats a player.
 */
using UnityEngine;
using System.Collections;

public class BotFish : MonoBehaviour {

	public float size;
	public Color smallColor;
	public Color bigColor;
	private float speed;

	private Gamemanager gm;

	public bool inactive;
	

	void Start () 
	{
		gm = GameObject.Find("GameManager").GetComponent<Gamemanager>();
		
	}
	
	void FixedUpdate () 
	{
		if(inactive)
			return;
		transform.position += new Vector3(speed, 0 ,0);
		// Clamp changes x only when x is outside -10 to 10, so this line is a test for leaving
		// that range.
		if(transform.position.x != Mathf.Clamp(transform.position.x, -10, 10))
		{
			gm.fishTank.Add(gameObject);
			inactive = true;
		}
	}
	
	public void GrowA ()
	{
		StartCoroutine(Grow());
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
	}
	
	public void  SetParameters(float _size, float _speed ) {
		
		// A fish placed on the left swims right, and a fish on the right swims left.
		speed = transform.position.x < 0 ? _speed : -_speed;
		size = _size;

		GetComponent<Animator>().speed = _speed * 40;
		transform.localScale = Vector3.one * _size;
		transform.rotation = transform.position.x > 0 ? Quaternion.Euler(270, 180, 0) : Quaternion.Euler(270, 0 , 0);


		Material[] mats = GetComponentInChildren<Renderer>().materials;
		mats[1].color = Color.Lerp(smallColor, bigColor, _size);

		GetComponentInChildren<Renderer>().materials = mats;

		inactive = false;
	}
}
