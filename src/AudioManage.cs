/*
 * Central audio and vibration switches. EffectRes and BGMRes hold clip names under
 * Resources/Sounds. The constructor adds a looping music source and a one-shot effect source to
 * the Canvas object. A looping effect source is added to the base scene on first use. Each play
 * method loads its clip by name and checks the flags in App.gameData first; the looping effect and
 * music also check isPause. The Switch methods flip those flags, and each Tap method returns early
 * when vibration is off.
 */
using UnityEngine;

/// <summary>
/// Each value is a file name under Resources/Sounds, passed to PlayEffect or PlayEffectLoop.
/// </summary>
public class EffectRes
{
	public static string butten = "butten";
	public static string anniu = "anniu";
	public static string daoTime = "daoTime";
	public static string enemyDie = "enemyDie";
	public static string fireBullt = "fireBullt";
	public static string fireDaodan = "fireDaodan";
	public static string daoDanBoom = "daoDanBoom";
	public static string shengLi = "shengLi";
	public static string playerDie = "playerDie";
	public static string move = "move";
	public static string star1 = "star1";
	public static string star2 = "star2";
	public static string star3 = "star3";
	public static string chiDaoJu = "chiDaoJu";
	public static string xinTiao = "xinTiao";
	public static string daoTime2 = "daoTime2";
	public static string zhiShengJi1 = "zhiShengJi1";
	public static string zhiShengJi2 = "zhiShengJi2";
	public static string FeiJi1 = "FeiJi1";
	public static string kc3 = "kc3";
	public static string jg1 = "jg1";
	public static string zhuangZhuanQiangHighter = "zhuangZhuanQiangHighter";
	public static string zhuangZhuanQiangZ = "zhuangZhuanQiangZ";
	public static string zhuanQiangDie = "zhuanQiangDie";
}
/// <summary>
/// Clip names for PlayBGM, loaded from the same Sounds folder.
/// </summary>
public class BGMRes
{
	public static string bg = "bgm";
	public static string bg2 = "bgm2";
}

public class AudioManage
{
	private AudioSource audiosource;
	private AudioSource audiosourceEffectLoop;

	/// <summary>
	/// There is only one one-shot source, so starting a new effect cuts off the one still playing.
	/// </summary>
	private AudioSource soundPlayer;
	/// <summary>
	/// Only PlayBGM and PlayEffectLoop read this flag. Setting it stops nothing already playing; it
	/// only blocks later starts.
	/// </summary>
	public bool isPause;
	public AudioManage()
	{
		// A GameObject named "Canvas" must exist when the constructor runs, because both sources
		// are attached to it.
		this.audiosource = GameObject.Find("Canvas").AddComponent<AudioSource>();
		this.audiosource.loop = true;
		this.audiosource.volume = 1;

		this.soundPlayer = GameObject.Find("Canvas").AddComponent<AudioSource>();
		this.soundPlayer.loop = false;
		this.soundPlayer.volume = 1;
	}

	public void PlayEffect(string name)
	{
		PlayEffect(name, 1);
	}

	public void PlayEffect(string name, float volume)
	{
		if (!App.gameData.SoundEnabled)
			return;
		var clip = Resources.Load<AudioClip>("Sounds/" + name);
		if (clip == null)
		{
			return;
		}
		soundPlayer.clip = clip;
		soundPlayer.volume = volume;
		soundPlayer.Play();
	}

	public void PlayEffectLoop(string name)
	{
		if (audiosourceEffectLoop == null)
		{
			audiosourceEffectLoop = App.BaseScene.gameObject.AddComponent<AudioSource>();
			this.audiosourceEffectLoop.loop = true;
			this.audiosourceEffectLoop.volume = 1;
		}
		// The previous loop is stopped before the sound and pause checks, so a call made while
		// sound is off still silences it.
		if (audiosourceEffectLoop.isPlaying)
			this.audiosourceEffectLoop.Stop();
		if (!App.gameData.SoundEnabled)
			return;
		if (isPause)
			return;
		var clip = Resources.Load<AudioClip>("Sounds/" + name);

		// The clip is assigned before the null check, so a missing file also clears the previous
		// loop clip.
		audiosourceEffectLoop.clip = clip;
		if (clip == null)
		{
			Debug.LogError("未找到音频" + name);
			return;
		}
		audiosourceEffectLoop.Play();
	}

	public void StopPlayEffectLoop()
	{
		audiosourceEffectLoop.Stop();
	}

	public void PlayBGM(string name)
	{
		if (audiosource.isPlaying)
			this.audiosource.Stop();
		var clip = Resources.Load<AudioClip>("Sounds/" + name);
		if (clip == null)
		{
			Debug.LogError("未找到音频" + name);
			return;
		}
		// The clip is set even when music is off or paused, so SwitchBgm can later start it with
		// Play.
		audiosource.clip = clip;
		if (!App.gameData.MusicEnabled)
			return;
		if (isPause)
			return;
		audiosource.Play();
	}

	public void SwitchAllSound()
	{
		// Sets sound to the opposite of music, then SwitchBgm flips music. Starting with music on,
		// both end off; starting with music off, both end on. Either way the two flags end equal.
		App.gameData.SoundEnabled = !App.gameData.MusicEnabled;
		this.SwitchBgm();
	}
	public void SwitchEffect()
	{
		App.gameData.SoundEnabled = !App.gameData.SoundEnabled;
	}
	public void SwitchBgm()
	{
		App.gameData.MusicEnabled = !App.gameData.MusicEnabled;
		if (App.gameData.MusicEnabled == false)
		{
			if (audiosource.isPlaying)
				audiosource.Stop();
		}
		else
			audiosource.Play();
	}
	public void PausemMusic()
	{
		isPause = true;
	}
	public void ResumeMusic()
	{
		isPause = false;
	}
	public void SwitchTap()
	{
		App.gameData.TapEnabled = !App.gameData.TapEnabled;
		// Called after the flip, so it passes the check only when vibration has just been turned
		// on.
		TapMIDIUM();
	}

	public void TapMIDIUM()
	{
		if (!App.gameData.TapEnabled) return;
		Handheld.Vibrate();
	}
	//震动强烈
	public void TapHEAVY()
	{
		if (!App.gameData.TapEnabled) return;
		Handheld.Vibrate();
	}
	public void TapLIGHT()
	{
		if (!App.gameData.TapEnabled) return;
		Handheld.Vibrate();
	}
	public void TapMinLIGHT()
	{
		if (!App.gameData.TapEnabled) return;
		Handheld.Vibrate();
	}
}
