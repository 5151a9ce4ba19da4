using UnityEngine;

/// <summary>
/// The click of every button, played at the saved sound volume.
/// </summary>
public class TouchButtonSound : MonoBehaviour
{
	public static TouchButtonSound instance;

	public AudioClip clickClip;

	private AudioSource audioSource;

	void Awake()
	{
		instance = this;
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = clickClip;
	}

	public void Play()
	{
		audioSource.volume = PlayerPrefs.GetFloat(Global.PlayerPrefsName.soundVolume, 0.5f);
		audioSource.Play();
	}
}
