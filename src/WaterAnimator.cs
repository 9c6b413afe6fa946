/*
 * Animates water by switching the material's normal map to the next texture in norms every speed
 * seconds and scrolling its offset along y at windSpeed units per second.
 */
using UnityEngine;

public class WaterAnimator : MonoBehaviour
{
	public Texture[] norms = new Texture[64];

	public float speed;
	public float windSpeed;
	int index;
	private Material mat;
	
	void Start()
	{
		mat = transform.renderer.material;
		InvokeRepeating("FlipTexture", speed, speed);
	}
	
	void Update()
	{
		Vector2 val= mat.GetTextureOffset("_BumpMap");
		
		val.y += windSpeed * Time.deltaTime;
		
		mat.SetTextureOffset("_BumpMap", val);	
	}
	
	void FlipTexture()
	{
		index++;

		if (index >= norms.Length)
		{
			index = 0;
		}

		mat.SetTexture("_BumpMap", norms[index]);
	}
}
