// Stand-in for the CRI ADX2 audio middleware's sound source, player and playback: an audio device
// that outputs nothing but keeps what is playing (cue sheet, cue, volume, pause, status, time). A
// cue has no audio data here, so a cue that does not loop ends on the source's next frame.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomExPlayback
{
	public enum Status
	{
		Prep,
		Playing,
		Removed,
	}

	public readonly string cueSheet;
	public readonly string cueName;
	public readonly int cueId;
	public readonly bool loop;

	public Status status { get; private set; }

	public CriAtomExPlayback(string cueSheet, string cueName, int cueId, bool loop)
	{
		this.cueSheet = cueSheet;
		this.cueName = cueName;
		this.cueId = cueId;
		this.loop = loop;
		status = Status.Playing;
	}

	public Status GetStatus()
	{
		return status;
	}

	public void Stop()
	{
		status = Status.Removed;
	}
}

public class CriAtomExPlayer
{
	public readonly List<CriAtomExPlayback> playbacks = new List<CriAtomExPlayback>();

	public bool hasFader { get; private set; }
	public int fadeOutTime { get; private set; }
	public CriAtomEx3dListener listener { get; private set; }

	public bool isPlaying
	{
		get { return playbacks.Exists(playback => playback.status != CriAtomExPlayback.Status.Removed); }
	}

	public void AttachFader()
	{
		hasFader = true;
	}

	public void SetFadeOutTime(int ms)
	{
		fadeOutTime = ms;
	}

	public void Set3dListener(CriAtomEx3dListener listener)
	{
		this.listener = listener;
	}

	/// <summary>
	/// ignoresReleaseTime is ignored here, and every playback is stopped and dropped at once. In
	/// ADX2, false lets playbacks end through their release time, and true skips it.
	/// </summary>
	public void Stop(bool ignoresReleaseTime = false)
	{
		playbacks.ForEach(playback => playback.Stop());
		playbacks.Clear();
	}
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
	}

	public readonly CriAtomExPlayer player = new CriAtomExPlayer();

	public string cueSheet = string.Empty;
	public string cueName = string.Empty;
	public bool loop;
	public bool playOnStart;
	public bool use3dPositioning = true;
	public int startTime;
	public float volume = 1f;

	private bool m_isPaused;
	private double m_time;

	// Milliseconds played since the last Play, counted from startTime.
	public long time
	{
		get { return (long)m_time; }
	}

	public Status status
	{
		get { return player.isPlaying ? Status.Playing : Status.Stop; }
	}

	public CriAtomExPlayback Play()
	{
		return Play(cueName);
	}

	public CriAtomExPlayback Play(string cueName)
	{
		this.cueName = cueName;
		return Start(cueName, -1);
	}

	public CriAtomExPlayback Play(int cueId)
	{
		return Start(string.Empty, cueId);
	}

	private CriAtomExPlayback Start(string name, int cueId)
	{
		player.playbacks.RemoveAll(playback => playback.status == CriAtomExPlayback.Status.Removed);
		CriAtomExPlayback newPlayback = new CriAtomExPlayback(cueSheet, name, cueId, loop);
		player.playbacks.Add(newPlayback);
		m_time = startTime;
		m_isPaused = false;
		return newPlayback;
	}

	public void Stop()
	{
		player.Stop();
	}

	public void Pause(bool sw)
	{
		m_isPaused = sw;
	}

	public bool IsPaused()
	{
		return m_isPaused;
	}

	private void Update()
	{
		if (m_isPaused || !player.isPlaying)
		{
			return;
		}
		m_time += Time.deltaTime * 1000.0;
		foreach (CriAtomExPlayback playback in player.playbacks)
		{
			if (!playback.loop)
			{
				playback.Stop();
			}
		}
	}
}

public class CriAtomEx3dListener
{
	public Vector3 position { get; private set; }
	public float distanceFactor { get; private set; } = 1f;

	public void SetPosition(float x, float y, float z)
	{
		position = new Vector3(x, y, z);
	}

	public void SetDistanceFactor(float distanceFactor)
	{
		this.distanceFactor = distanceFactor;
	}

	/// <summary>
	/// This method is empty here. In ADX2, Update is what applies a position or distance factor set
	/// beforehand.
	/// </summary>
	public void Update()
	{
	}

	public void Dispose()
	{
	}
}
