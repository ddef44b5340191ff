using UnityEngine;

/// <summary>
/// Plays the level's sounds over the AudioSources and clip lists set in the scene.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager obj;
	public AudioSource bgmSource, source1, source3, bikeSource;
	public AudioClip[] source1Clips, source3Clips;

	void Awake()
	{
		obj = this;
	}

	public void StopBgM()
	{
		bgmSource.Stop();
	}

	public void PlaySource1Clip(int clip, float volume)
	{
		source1.PlayOneShot(source1Clips[clip], volume);
	}

	public void stopBikeSound()
	{
		bikeSource.Stop();
	}

	/// <summary>
	/// Plays a character's voice clip; the text only tells the caller's intent.
	/// </summary>
	public void PlaySource3Clip(int character, int clip, string description)
	{
		source3.PlayOneShot(source3Clips[clip], 1f);
	}
}
