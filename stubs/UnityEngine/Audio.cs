// Stand-in for Unity's audio (state only): AudioSource, AudioClip.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		public bool mute, loop;
		public AudioClip clip;
		[System.NonSerialized] bool playing;

		/// <summary>
		/// Unlike Unity, it stays true after the clip ends.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}
}
