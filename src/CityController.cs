/*
 * Sets the city scene's look once in Awake, from the level index and the survival flag. There are
 * three bands: survival or index below 10 gets the day look, 10 to 19 the sunset look, and 20 and
 * up the fog look. Each band has its own fog settings, sky cubes and lightmap.
 */
using UnityEngine;
using mset;

public class CityController : MonoBehaviour 
{
	public GameObject fakeFlare;
	public GameObject rain;
	public GameObject cyllinderCity;

	public SkyManager skyManager;
	public Sky sky;
	public Texture skies;
	public Texture sunset;

	public Texture2D fogTex;
	public Texture2D dayTex;
	public Texture2D sunsetTex;

	void Awake()
	{
		// Only non-survival levels with index 20 or more turn on the flare, rain and cylinder
		// city.
		fakeFlare.SetActive(Global.currentLevelIndex > 19 && !Global.survival);
		rain.SetActive(Global.currentLevelIndex > 19 && !Global.survival);
		cyllinderCity.SetActive(Global.currentLevelIndex > 19 && !Global.survival);

		// This condition is the exact complement of the one above, so the skybox shows only when
		// those three objects are hidden.
		skyManager.ShowSkybox = Global.currentLevelIndex < 20 || Global.survival;
		// The third band assigns no sky cubes, so the Sky keeps whatever it already held.
		if(Global.currentLevelIndex < 10 || Global.survival)
		{
			RenderSettings.fogColor = new Color(147f/255, 182f/255, 210f/255);
			RenderSettings.fogStartDistance = -0.2f;
			RenderSettings.fogEndDistance = 168f;
			sky.SkyboxCube = skies;
			sky.SpecularCube = skies;
		}
		else if(Global.currentLevelIndex < 20)
		{
			RenderSettings.fogColor = new Color(7f/255, 9f/255, 21f/255);
			RenderSettings.fogStartDistance = -82.4f;
			RenderSettings.fogEndDistance = 150f;
			sky.SkyboxCube = sunset;
			sky.SpecularCube = sunset;
		}
		else
		{
			RenderSettings.fogColor = new Color(22f/255, 71f/255, 131f/255);
			RenderSettings.fogStartDistance = -93f;
			RenderSettings.fogEndDistance = 284f;
		}
		
		// This single lightmap entry replaces the whole lightmap array, and it uses the same three
		// bands as the fog.
		var lightmaps = new LightmapData[1];
		lightmaps[0] = new LightmapData();
		
		if(Global.currentLevelIndex < 10 || Global.survival)
		{
			lightmaps[0].lightmapFar = dayTex;
		}
		else if(Global.currentLevelIndex < 20)
		{
			lightmaps[0].lightmapFar = sunsetTex;
		}
		else
		{
			lightmaps[0].lightmapFar = fogTex;
		}
		
		LightmapSettings.lightmaps = lightmaps;
	}
}
