using UnityEngine;

// Summary: Audio back end of MusicManager: one AudioSource per channel (music and effect channels
// 1 to 5) on a hidden object made on first use. Volumes are 0..100.
public static class SoundTool
{
	private static GameObject _soundObj;
	private static AudioSource _bgmSource;
	private static AudioSource[] _seSources;
	
	private static void Init()
	{
		// Made again if the object was destroyed.
		if(_soundObj != null)
		{
			return;
		}
		_soundObj = new GameObject("SoundTool");
		_bgmSource = _soundObj.AddComponent(typeof(AudioSource)) as AudioSource;
		_bgmSource.loop = true;
		_seSources = new AudioSource[5];
		for(int i = 0; i < 5; i++)
		{
			_seSources[i] = _soundObj.AddComponent(typeof(AudioSource)) as AudioSource;
		}
	}
	
	private static void Play(AudioSource source, AudioClip clip, int volume)
	{
		source.Stop();
		source.clip = clip;
		source.volume = volume / 100.0f;
		source.Play();
	}
	
	public static void PlaySoundBGM(AudioClip clip, int volume)
	{
		Init();
		Play(_bgmSource, clip, volume);
	}
	
	public static void PlaySoundSE(AudioClip clip, int volume)
	{
		Init();
		Play(_seSources[0], clip, volume);
	}
	
	public static void PlaySoundSE2(AudioClip clip, int volume)
	{
		Init();
		Play(_seSources[1], clip, volume);
	}
	
	public static void PlaySoundSE3(AudioClip clip, int volume)
	{
		Init();
		Play(_seSources[2], clip, volume);
	}
	
	public static void PlaySoundSE4(AudioClip clip, int volume)
	{
		Init();
		Play(_seSources[3], clip, volume);
	}
	
	public static void PlaySoundSE5(AudioClip clip, int volume)
	{
		Init();
		Play(_seSources[4], clip, volume);
	}
	
	// Stops the effect channels.
	public static void StopSE()
	{
		Init();
		foreach(AudioSource source in _seSources)
		{
			source.Stop();
		}
	}
	
	// Stops the music channel.
	public static void StopSound()
	{
		Init();
		_bgmSource.Stop();
	}
	
	public static void setVolumeBGM(int volume)
	{
		Init();
		_bgmSource.volume = volume / 100.0f;
	}
	
	public static void setVolumeSE(int volume)
	{
		Init();
		foreach(AudioSource source in _seSources)
		{
			source.volume = volume / 100.0f;
		}
	}
}
