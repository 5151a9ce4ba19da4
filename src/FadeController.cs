using UnityEngine;

/// <summary>
/// A full-screen black cover. Fade(true, s) clears it over s seconds; Fade(false, s) darkens the screen.
/// </summary>
public class FadeController : MonoBehaviour
{
	private bool fadeIn;
	private float duration;
	private float time;

	public void Fade(bool fadeIn, float seconds)
	{
		this.fadeIn = fadeIn;
		duration = seconds;
		time = 0;
		gameObject.SetActive(true);
	}

	void Update()
	{
		time += Time.deltaTime;
		float alpha = Mathf.Clamp01(time / duration);
		renderer.material.color = new Color(0, 0, 0, fadeIn ? 1 - alpha : alpha);
		if(fadeIn && time >= duration)
		{
			gameObject.SetActive(false);
		}
	}
}
