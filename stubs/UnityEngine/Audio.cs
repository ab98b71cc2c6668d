// Stand-in for the Unity engine (UnityEngine): audio sources and clips. Nothing is heard; a source knows what it
// plays and for how long.
namespace UnityEngine
{
	/// <summary>A sound; the placeholders that stand for the game's sounds last one second.</summary>
	public class AudioClip : Object
	{
		public float length => 1;
	}

	public class AudioSource : Behaviour
	{
		float _startTime;
		bool _playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }

		/// <summary>True from <see cref="Play"/> until the clip has played out (a looping one plays until stopped).</summary>
		public bool isPlaying => _playing && clip != null && (loop || Time.time - _startTime < clip.length);

		public void Play()
		{
			_startTime = Time.time;
			_playing = true;
		}

		public void Stop() => _playing = false;
	}
}
