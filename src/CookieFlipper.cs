/*
 * Animates a light cookie by cycling through the caustics textures every speed seconds and sliding
 * the light along z, stepping back one cookie size once it passes that size.
 */
using UnityEngine;

public class CookieFlipper : MonoBehaviour
{
	public Texture[] caustics = new Texture[30];
	
	public float speed;
	public float windSpeed;
	int index;
	private Light light;
	
	void Start()
	{
		light = GetComponent<Light>();
		InvokeRepeating("FlipTexture", speed, speed);
	}
	
	void Update()
	{
		transform.position += new Vector3(0,0, windSpeed);

		if (transform.position.z >= light.cookieSize)
		{
			transform.position -= new Vector3(0, 0, light.cookieSize);
		}
	}
	
	void FlipTexture()
	{
		index++;

		if (index >= caustics.Length)
		{
			index = 0;
		}

		light.cookie = caustics[index];
	}
}
