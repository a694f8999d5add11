/*
 * Plays sound effects and looping background music through one lazily created AudioSource that
 * lives across scene loads. The static methods forward to that single instance, so effects, BGM
 * and muting all share the same source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	static SoundManager _instance;
	public static SoundManager Instance
	{
		get
		{
			// The first call to any static method creates the object; this getter is its only
			// creator.
			if (_instance == null) 
			{
				GameObject soundManager = new GameObject ("SoundManager");
				DontDestroyOnLoad (soundManager);
				_instance = soundManager.AddComponent<SoundManager> ();
				_instance._audioSource = soundManager.AddComponent<AudioSource> ();
			}
			return _instance;
		}
	}

	AudioSource _audioSource;

	public static void PlaySound(AudioClip audioClip, float volume = 1f) 
	{
		Instance.playSound (audioClip, volume);
	}

	void playSound(AudioClip audioClip, float volume) 
	{
		// Effects are skipped entirely when the player has them turned off.
		if (!PlayerInfo.Instance.isEffect)
			return;
		
		_audioSource.PlayOneShot (audioClip, volume);
	}

	public static void PlayBGM(AudioClip audioClip) 
	{
		Instance.playBGM (audioClip);
	}

	void playBGM(AudioClip audioClip) 
	{
		// Asking for the clip already assigned does nothing and does not restart it.
		if (_audioSource.clip == audioClip)
			return;
		
		_audioSource.loop = true;
		_audioSource.clip = audioClip;
		_audioSource.Play ();
	}

	public static void SetMuteBgm(bool isMute) 
	{
		Instance.setMuteBgm (isMute);
	}

	void setMuteBgm(bool isMute) 
	{
		// Mutes the shared source, which the effect calls also play through.
		_audioSource.mute = isMute;
	}
}
