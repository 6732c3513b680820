using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The static sound manager. Its AudioSources live on one DontDestroyOnLoad game object, so the
/// looping music goes on across scene loads. The volumes are in 0..1 and start at 0: PrefMgr's
/// static constructor adds the saved values, before any scene object exists.
/// </summary>
public class GOMusicMgr {
	public static GOMusicMgr m_Instance = new GOMusicMgr();
	public static float m_MusicVol;
	public static float m_SoundEffectVol;

	GameObject m_GO;
	AudioSource m_Music;
	/// <summary>The sources of the one-shot sounds, reused once they are done.</summary>
	List<AudioSource> m_LSource = new List<AudioSource>();
	/// <summary>The volume PlayMusic was given, before m_MusicVol.</summary>
	float m_MusicClipVol;

	/// <summary>
	/// Made on first use, and again if it was destroyed, so creating the manager touches no scene.
	/// </summary>
	GameObject GetGO() {
		if (m_GO == null) {
			m_GO = new GameObject("GOMusicMgr");
			Object.DontDestroyOnLoad(m_GO);
			m_Music = m_GO.AddComponent<AudioSource>();
			m_Music.loop = true;
			m_LSource.Clear();
		}
		return m_GO;
	}

	/// <summary>
	/// Starts the looping background music. The music already playing goes on if it is the same
	/// clip; another clip replaces it.
	/// </summary>
	public static void PlayMusic(AudioClip _Clip, float _Volume) {
		GOMusicMgr me = m_Instance;
		me.GetGO();
		me.m_MusicClipVol = _Volume;
		me.m_Music.volume = _Volume * m_MusicVol;
		if (me.m_Music.clip == _Clip && me.m_Music.isPlaying) {
			return;
		}
		me.m_Music.Stop();
		me.m_Music.clip = _Clip;
		me.m_Music.Play();
	}

	/// <summary>
	/// Plays a one-shot 2D sound at _Volume times m_SoundEffectVol, on a source that is not
	/// playing (a new one if all are), and returns that source so that it can be stopped.
	/// </summary>
	public static AudioSource PlayClip2D(AudioClip _Clip, float _Volume = 1) {
		GOMusicMgr me = m_Instance;
		AudioSource source = null;
		me.GetGO();
		foreach (AudioSource s in me.m_LSource) {
			if (!s.isPlaying) {
				source = s;
				break;
			}
		}
		if (source == null) {
			source = me.m_GO.AddComponent<AudioSource>();
			me.m_LSource.Add(source);
		}
		source.clip = _Clip;
		source.volume = _Volume * m_SoundEffectVol;
		source.Play();
		return source;
	}

	/// <summary>The path form: the clip comes from Resources.Load, e.g. "Sons/click_sound".</summary>
	public static AudioSource PlayClip2D(string _ClipPath, float _Volume = 1) {
		return PlayClip2D(Resources.Load(_ClipPath) as AudioClip, _Volume);
	}

	/// <summary>Clamped to 0..1; the music playing follows.</summary>
	public static void AddMusicVol(float _Delta) {
		m_MusicVol = MathUtil.AsPercent(m_MusicVol + _Delta);
		if (m_Instance.m_Music != null) {
			m_Instance.m_Music.volume = m_Instance.m_MusicClipVol * m_MusicVol;
		}
	}

	/// <summary>Clamped to 0..1; applies to the sounds played from now on.</summary>
	public static void AddSoundEffectVol(float _Delta) {
		m_SoundEffectVol = MathUtil.AsPercent(m_SoundEffectVol + _Delta);
	}

	/// <summary>The sound state, for the debug overlay.</summary>
	public override string ToString() {
		string music = "none";
		if (m_Music != null && m_Music.clip != null && m_Music.isPlaying) {
			music = m_Music.clip.name;
		}
		int nbPlaying = 0;
		foreach (AudioSource s in m_LSource) {
			if (s.isPlaying) {
				nbPlaying++;
			}
		}
		return "music " + music + " vol " + m_MusicVol.ToString("0.00") + ", effects vol "
			+ m_SoundEffectVol.ToString("0.00") + ", " + nbPlaying + " playing";
	}
}
