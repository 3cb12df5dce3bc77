// Stand-in for the Unity engine (UnityEngine): audio clips and sources, which record what plays; nothing is heard. Not Unity's code; only what Super Grav calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		readonly float lengthValue;
		public AudioClip(string name, float length) { this.name = name; lengthValue = length; }
		public float length { get { return lengthValue; } }
	}

	// isPlaying from Play/PlayDelayed until Stop/Pause or until the clip's length has passed (in Time.now).
	public class AudioSource : Behaviour
	{
		public static List<AudioClip> oneShots = new List<AudioClip>();

		bool playing, paused;
		double startTime;      // Time.now at which playback position 0 is (was) heard
		double pausedPosition;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying
		{
			get { return playing && !paused && clip != null && (loop || Time.now < startTime + clip.length); }
		}

		// Playback position in seconds.
		public float time
		{
			get
			{
				if (paused) return (float)pausedPosition;
				if (!isPlaying) return 0f;
				double position = Math.Max(0.0, Time.now - startTime);
				return (float)(loop && clip.length > 0f ? position % clip.length : position);
			}
			set
			{
				if (paused) pausedPosition = value;
				else startTime = Time.now - value;
			}
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay)
		{
			playing = true;
			paused = false;
			startTime = Time.now + delay;
		}
		public void Stop() { playing = false; paused = false; }
		public void Pause()
		{
			if (!isPlaying) return;
			pausedPosition = Math.Max(0.0, Time.now - startTime);
			paused = true;
		}
		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			startTime = Time.now - pausedPosition;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) { Console.Error.WriteLine("PlayOneShot was called with a null AudioClip."); return; }
			oneShots.Add(clip);
		}
	}
}
