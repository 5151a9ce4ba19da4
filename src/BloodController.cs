using UnityEngine;

/// <summary>
/// A blood splatter on one side of the screen: Show() brings it up at full colour, then it fades out
/// over fadeTime.
/// </summary>
public class BloodController : MonoBehaviour
{
	public float fadeTime = 1f;

	private float time;

	public void Show()
	{
		gameObject.SetActive(true);
		time = fadeTime;
	}

	void Update()
	{
		time -= Time.deltaTime;
		renderer.material.color = new Color(1, 1, 1, Mathf.Clamp01(time / fadeTime));
		if(time <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}
