using UnityEngine;

/// <summary>
/// Scales bar along x to the fraction shown, from 0 to 1.
/// </summary>
public class BarController : MonoBehaviour
{
	public Transform bar;

	public void SetValue(float value)
	{
		Vector3 scale = bar.localScale;
		scale.x = Mathf.Clamp01(value);
		bar.localScale = scale;
	}
}
