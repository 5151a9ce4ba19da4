/*
 * Plays a grow-then-fade effect. Show resets it to zero scale at maxAlpha; Update widens x and z
 * linearly up to the scale read in Awake, then fades alpha to zero and deactivates.
 */
using UnityEngine;

public class GrenadeEffect : MonoBehaviour
{
	private enum Phaze
	{
		growing,
		fadeOut,
		none
	}

	public float growTime;
	public float fadeOutTime;
	public float maxAlpha;

	private float maxSize;
	private float time;
	private Phaze phaze = Phaze.none;

	private new Renderer renderer;
	private bool showing;

	void Awake()
	{
		maxSize = transform.localScale.x;

		renderer = GetComponent<Renderer>();
	}

	void Update()
	{
		if(phaze == Phaze.growing)
		{
			if(time < growTime)
			{
				// With growTime 0.5, maxSize 4 and time 0.25, the size is 2. The y scale stays at
				// 1.
				float size = time / growTime * maxSize;
				transform.localScale = new Vector3(size, 1, size);

				time += Time.deltaTime;
			}
			else
			{
				phaze = Phaze.fadeOut;
				time = 0;
			}
		}

		// This is not an else branch, so the fade starts in the same frame that growth ends.
		if(phaze == Phaze.fadeOut)
		{
			if(time < fadeOutTime)
			{
				float alpha = (1 - time / fadeOutTime) * maxAlpha;

				renderer.material.color = new Color(1, 1, 1, alpha);

				time += Time.deltaTime;
			}
			else
			{
				phaze = Phaze.none;
				// Deactivating stops Update until Show is called again.
				gameObject.SetActive(false);
			}
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		renderer.material.color = new Color(1, 1, 1, maxAlpha);
		transform.localScale = Vector3.zero;

		phaze = Phaze.growing;
		time = 0;
	}
}
