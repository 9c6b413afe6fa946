using UnityEngine;

public class AnimationSpeed : MonoBehaviour {
	
	public float Speed; //speed multiplier for animation
	
	void Start () {
		GetComponent<Animator>().speed = Speed;
		// Runs once at start; removing the component afterwards leaves the animator speed set.
		Destroy(this); //don't need this anymore
	}
}
