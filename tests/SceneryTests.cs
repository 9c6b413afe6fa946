/*
 * xUnit facts for the game scene's scenery: the caustics light, the water, the swaying plant and
 * the animation speed. Each is checked frame by frame through Watch and waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

public class SceneryTests
{
	[Fact]
	public void CausticsStepThroughTheCookiesAndDriftWrappingBack()
	{
		Start("click Singleplayer");
		var light = GameObject.Find("Caustics").GetComponent<Light>();
		// A step every 0.1 s, five frames, looping over the four.
		Assert.Equal(Enumerable.Range(1, 30).Select(i => "caustic " + i / 5 % 4), Watch(30, () => light.cookie.name));

		float z = light.transform.position.z;
		Run("wait 1");
		Assert.Equal(z + 0.01f, light.transform.position.z, 0.0001f);
		// At z 1.995 a drift of 0.01 reaches 2.005, past the cookie size of 2, and wraps to 0.005.
		light.transform.position = new Vector3(0, 10, light.cookieSize - 0.005f);
		Run("wait 1");
		Assert.Equal(0.005f, light.transform.position.z, 0.0001f);
	}

	[Fact]
	public void WaterStepsItsNormalMapsAndScrolls()
	{
		Start("click Singleplayer");
		var water = GameObject.Find("Water");
		var material = water.transform.renderer.material;
		Assert.Equal(Enumerable.Range(1, 30).Select(i => "water " + i / 5 % 4), Watch(30, () => material.ToString().Split("_BumpMap ")[1][..7]));
		float offset = material.GetTextureOffset("_BumpMap").y;
		// 50 frames at 0.02 s make one second, so a windSpeed of 0.05 moves the offset by 0.05.
		Run("wait 50");
		Assert.Equal(offset + 0.05f, material.GetTextureOffset("_BumpMap").y, 0.0001f);
	}

	[Fact]
	public void ThePlantSwaysAboutItsStartAndGoesWhereItIsSent()
	{
		Start("click Singleplayer");
		var plant = GameObject.Find("Plant");
		var start = plant.transform.position;
		var distances = Watch(500, () => Vector3.Distance(start, plant.transform.position));
		Assert.All(distances, d => Assert.InRange(d, 0, 0.3f));
		Assert.True(distances.Max() > 0.01f);

		var target = new Vector3(-3, 1, 1);
		// A one-second trip from x 3 to -3 takes 50 frames. After 25 the plant is near the middle;
		// after 51 it is within the sway's 0.3 of the target but not exactly on it.
		plant.GetComponent<RandomSway>().GoTo(target, 1);
		Run("wait 25");
		Assert.InRange(plant.transform.position.x, -1, 1);
		Run("wait 26");
		Assert.InRange(Vector3.Distance(target, plant.transform.position), 0, 0.3f);
		Assert.NotEqual(target, plant.transform.position);
	}

	[Fact]
	public void AnimationSpeedSetsTheAnimatorAndGoes()
	{
		Start("click Singleplayer");
		var plant = GameObject.Find("Plant");
		Assert.Equal(0.5f, plant.GetComponent<Animator>().speed);
		// The component is expected to be gone once it has set the Animator.
		Assert.Null(plant.GetComponent<AnimationSpeed>());
	}
}
