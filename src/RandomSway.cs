/*
 * Makes an object drift around a base point by averaging two offsets. Each offset eases between
 * random points within distance every speed seconds. The second starts half a period later, so the
 * two offsets don't pause together. GoTo eases the base point itself to a new place over a given
 * time.
 */
using UnityEngine;

public class RandomSway : MonoBehaviour
{
	Vector3 startPos;
	Vector3 offset1;
	Vector3 offset2;
	public float speed = 5.0f;
	public float distance = 0.3f;
	
	void Start()
	{
		startPos = transform.position;
		StartCoroutine(Point1Slerp());
		StartCoroutine(Point2Slerp());
	}
	
	void Update()
	{
		// The midpoint of two offsets that each lie within distance also lies within distance of
		// startPos.
		transform.position = startPos + Vector3.Lerp(offset1,offset2,0.5f);
	}

	public void GoTo(Vector3 pos, float time)
	{
		StartCoroutine(SlerpPos(pos,time));
	}
	System.Collections.IEnumerator SlerpPos(Vector3 target, float time)
	{
		Vector3 prev = startPos;
		float t = 0;
		while (t < time)
		{
			startPos = Vector3.Lerp(prev, target, Mathf.SmoothStep(0f, 1f, (t / time)));
			yield return null;
			t += Time.deltaTime;
			
		}	
		startPos = target;
	}
	
	System.Collections.IEnumerator Point1Slerp()
	{
		Vector3 prev = Vector3.zero;
		while (true)
		{
			Vector3 target = Random.insideUnitSphere * distance;
			float t = 0;
			while (t < speed)
			{
				offset1 = Vector3.Lerp(prev, target, Mathf.SmoothStep(0f, 1f, (t / speed)));
				yield return null;
				t += Time.deltaTime;
				
			}	
			prev = target;
		}
	}
	
	System.Collections.IEnumerator Point2Slerp()
	{
		Vector3 prev = Vector3.zero;
		yield return new WaitForSeconds(speed/2);
		while (true)
		{
			Vector3 target = Random.insideUnitSphere * distance;
			float t = 0;
			while (t < speed)
			{
				offset2 = Vector3.Lerp(prev, target, Mathf.SmoothStep(0f, 1f, (t / speed)));
				yield return null;
				t += Time.deltaTime;
				
			}	
			prev = target;
		}
	}

}
