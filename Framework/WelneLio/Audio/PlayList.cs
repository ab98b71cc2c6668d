/*
 * Defines the data AudioPlayer plays: categories, ensemble modes, loop counts, tracks and
 * playlists. Categories are compared by reference and can only be constructed inside this
 * assembly. The static instances in AudioCategories are therefore the keys for per-category volume
 * and stopping.
 */
using System;
using System.Collections.Generic;

namespace WelneLio.Audio
{
	/// <summary>音の種類 (BGM、効果音) です。</summary>
	public sealed class AudioCategory
	{
		public string Name { get; }

		internal AudioCategory(string name) => Name = name;

		public override string ToString() => Name;
	}

	public static class AudioCategories
	{
		public static readonly AudioCategory Bgm = new AudioCategory(nameof(Bgm));
		public static readonly AudioCategory SoundEffect = new AudioCategory(nameof(SoundEffect));
	}

	/// <summary>同じ種類の音を重ねて鳴らすときの扱いです。</summary>
	public enum EnsembleMode
	{
		/// <summary>同じプレイリストが鳴っていればそのまま続け、違えば同じ種類の音を止めて鳴らします。</summary>
		SeamlessLoop,
		/// <summary>同じ種類の音を止めて鳴らします。</summary>
		Single,
		/// <summary>同じプレイリストの音を止めて鳴らします。</summary>
		Interrupt,
		/// <summary>鳴っている音に重ねて鳴らします。</summary>
		Concurrency,
		/// <summary>
		/// This has the same value as Concurrency, so either name selects the same behaviour.
		/// </summary>
		Concurrent = Concurrency,
	}

	/// <summary>再生回数です。</summary>
	public readonly struct LoopCount
	{
		/// <summary>回数 (0 は無限)。</summary>
		public int Count { get; }

		public LoopCount(int count) => Count = count;

		/// <summary>
		/// Zero means endless, so default(LoopCount) also means endless rather than zero plays.
		/// </summary>
		public bool IsInfinity => Count == 0;

		public static LoopCount Once => new LoopCount(1);
		public static LoopCount Infinity => new LoopCount(0);
	}

	/// <summary>プレイリストの 1 曲です。<see cref="Name"/> は資源のパスです。</summary>
	public class Track
	{
		public string Name { get; }
		public float Volume { get; }
		public TimeSpan Start { get; }
		public LoopCount Loop { get; }

		/// <summary>
		/// A track created without a loop count plays once.
		/// </summary>
		public Track(string resourcePath, float volume, TimeSpan start) : this(resourcePath, volume, start, LoopCount.Once)
		{
		}

		public Track(string resourcePath, float volume, TimeSpan start, LoopCount loop)
		{
			Name = resourcePath;
			Volume = volume;
			Start = start;
			Loop = loop;
		}
	}

	public interface IPlayList
	{
		AudioCategory Category { get; }
		string Name { get; }
		IList<Track> Tracks { get; }
	}

	/// <summary>順に鳴らす曲の並びです。</summary>
	public class PlayList : IPlayList
	{
		public PlayList(AudioCategory category) => Category = category;

		public AudioCategory Category { get; }
		public string Name { get; set; }
		public IList<Track> Tracks { get; } = new List<Track>();
	}
}
