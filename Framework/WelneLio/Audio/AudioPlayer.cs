/*
 * Plays playlists, adding one AudioSource component to the host for each playback and removing it
 * when the playback ends. AudioPlayer uses the EnsembleMode to decide what to stop first, and it
 * keeps the list of playbacks. Each AudioSequencer runs a coroutine that loads tracks and sets the
 * source volume every frame, multiplying track volume, playback volume, category volume, fade-out
 * factor and fade-in ramp. Stop only sets a flag; the coroutine ends at its next step, and Task
 * completes then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.Resource;

namespace WelneLio.Audio
{
	/// <summary>プレイリストを AudioSource で鳴らします。曲は <see cref="IResourceProvider"/> から AudioClip として読み込みます。</summary>
	public class AudioPlayer
	{
		readonly IResourceProvider _resources;
		readonly GameObject _host;
		readonly List<AudioSequencer> _sequencers = new List<AudioSequencer>();
		readonly Dictionary<AudioCategory, float> _volumes = new Dictionary<AudioCategory, float>();

		/// <param name="resources">曲の読み込み先。</param>
		/// <param name="host">AudioSource を付けるオブジェクト。</param>
		public AudioPlayer(IResourceProvider resources, GameObject host)
		{
			_resources = resources;
			_host = host;
		}

		/// <summary>鳴っているシーケンサー。</summary>
		public IEnumerable<AudioSequencer> AudioSequencers => _sequencers.Where(x => !x.Task.IsCompleted).ToArray();

		/// <summary>種類ごとの音量 (0 から 1、はじめは 1)。鳴っている音にもすぐ効きます。</summary>
		public float GetVolume(AudioCategory category) => _volumes.TryGetValue(category, out var volume) ? volume : 1f;

		public void SetVolume(AudioCategory category, float volume) => _volumes[category] = volume;

		public AudioSequencer Play(IPlayList playList, EnsembleMode mode, TimeSpan fadeIn = default, float volume = 1f)
		{
			switch (mode)
			{
				case EnsembleMode.SeamlessLoop:
					// Playlists are compared by reference, so an equal but separate playlist
					// object starts a new playback.
					var playing = AudioSequencers.FirstOrDefault(x => x.PlayList == playList);
					if (playing != null)
						return playing;
					Stop(playList.Category);
					break;
				case EnsembleMode.Single:
					Stop(playList.Category);
					break;
				case EnsembleMode.Interrupt:
					foreach (var sequencer in AudioSequencers.Where(x => x.PlayList == playList))
						sequencer.Stop();
					break;
			}
			// Concurrency matches no case, so nothing is stopped first. Finished playbacks are
			// pruned here before the new one is added.
			_sequencers.RemoveAll(x => x.Task.IsCompleted);
			var source = _host.AddComponent<AudioSource>();
			// Category volume is passed as a lambda, so SetVolume reaches sounds already playing
			// on their next frame.
			var started = new AudioSequencer(playList, source, _resources, fadeIn, volume, () => GetVolume(playList.Category));
			_sequencers.Add(started);
			return started;
		}

		public void Stop(AudioCategory category)
		{
			foreach (var sequencer in AudioSequencers.Where(x => x.PlayList.Category == category))
				sequencer.Stop();
		}

		public void StopAll()
		{
			foreach (var sequencer in AudioSequencers)
				sequencer.Stop();
		}

		public Task FadeOut(AudioCategory category, TimeSpan duration) =>
			Task.WhenAll(AudioSequencers.Where(x => x.PlayList.Category == category).Select(x => x.FadeOut(duration, CancellationToken.None)));
	}

	/// <summary>1 つのプレイリストの再生です。<see cref="Task"/> は鳴り終わるか止められると完了します。</summary>
	public class AudioSequencer
	{
		readonly AudioSource _source;
		readonly TaskCompletionSource<object> _done = new TaskCompletionSource<object>();
		readonly float _volume;
		readonly Func<float> _categoryVolume;
		float _fade = 1;
		bool _stopped;

		internal AudioSequencer(IPlayList playList, AudioSource source, IResourceProvider resources, TimeSpan fadeIn, float volume, Func<float> categoryVolume)
		{
			PlayList = playList;
			_source = source;
			_volume = volume;
			_categoryVolume = categoryVolume;
			_ = Finish(TaskHelper.StartCoroutine(Run(resources, fadeIn)));
		}

		async Task Finish(Task run)
		{
			try
			{
				await run;
				_done.TrySetResult(null);
			}
			catch (Exception e)
			{
				_done.TrySetException(e);
			}
			finally
			{
				// This runs on completion, failure and stop alike, so each playback removes its
				// own AudioSource.
				UnityEngine.Object.Destroy(_source);
			}
		}

		public IPlayList PlayList { get; }

		public Task Task => _done.Task;

		public void Stop()
		{
			_stopped = true;
			_source.Stop();
		}

		public async Task FadeOut(TimeSpan duration, CancellationToken ct)
		{
			var start = _fade;
			// The fade goes linearly from the current fade factor to zero; for example, a 2 s fade
			// starting at 1.0 reaches 0.5 after 1 s. A zero duration, or an already stopped
			// playback, goes straight to Stop.
			for (var elapsed = 0f; elapsed < duration.TotalSeconds && !_stopped; elapsed += Time.deltaTime)
			{
				_fade = start * (1 - elapsed / (float)duration.TotalSeconds);
				await TaskHelper.DelayFrame(1);
				ct.ThrowIfCancellationRequested();
			}
			Stop();
		}

		IEnumerator Run(IResourceProvider resources, TimeSpan fadeIn)
		{
			foreach (var track in PlayList.Tracks)
			{
				var load = resources.LoadAsync<AudioClip>(track.Name);
				yield return load;
				if (_stopped)
					yield break;
				_source.clip = load.Result;
				// With an endless loop the source repeats the clip itself, so isPlaying stays true
				// and the wait below ends only on Stop.
				_source.loop = track.Loop.IsInfinity;
				for (var played = 0; track.Loop.IsInfinity || played < track.Loop.Count; played++)
				{
					_source.Play();
					var elapsed = 0f;
					do
					{
						// elapsed restarts at every Play, so the fade-in ramp repeats for each
						// play of each track; for example, fadeIn 2 s after 0.5 s gives a rate of
						// 0.25.
						var fadeInRate = fadeIn > TimeSpan.Zero ? Math.Min(1, elapsed / (float)fadeIn.TotalSeconds) : 1;
						_source.volume = track.Volume * _volume * _categoryVolume() * _fade * fadeInRate;
						yield return null;
						elapsed += Time.deltaTime;
					}
					while (_source.isPlaying && !_stopped);
					if (_stopped)
						yield break;
				}
			}
		}
	}
}
