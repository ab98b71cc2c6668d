using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using UnityEngine;
using UnityStandIn;
using WelneLio.Audio;
using WelneLio.Randoms;
using WelneLio.Resource;
using WelneLio.Timeline;
using WelneLio.UI.Controls;
using Xunit;
using Color = BrateVo.Drama.ViewModels.Color;

namespace DotRike.Tests
{
	public class FrameworkRuntimeTests : FrameTests
	{
		[Fact]
		public void DramaAnimationsRunToTheirEndValueOverFrames()
		{
			// After Run(0.5f), X is expected between 40 and 60, about half of 100. So
			// Duration(1000) spans about one second of simulated time, and the further 0.6 seconds
			// passes its end.
			var point = new PointAnimation { From = new Point(0, 0), To = new Point(100, 50), Duration = new Duration(1000) };
			var positions = new List<double>();
			// The callback records X on every update. The later check that the list equals its
			// sorted copy shows the point never moved backwards.
			var moving = point.StartAsync(() => positions.Add(point.Value.X), CancellationToken.None);
			var color = new Color(255, 10, 20, 30);
			// The 500 fade is over well within the 1.1 seconds run. Alpha reaches 0 while the
			// colour channels keep their values, with R still 10.
			var fading = color.Fade(0, new Duration(500), CancellationToken.None);

			PlayerLoop.Run(0.5f);
			Assert.False(moving.IsCompleted);
			Assert.InRange(point.Value.X, 40, 60);
			PlayerLoop.Run(0.6f);

			Assert.True(moving.IsCompletedSuccessfully && fading.IsCompletedSuccessfully);
			Assert.Equal((100, 50), (point.Value.X, point.Value.Y));
			Assert.Equal(positions.OrderBy(x => x), positions);
			Assert.Equal(0, color.A);
			Assert.Equal(10, color.R);
		}

		[Fact]
		public void CancellingAnAnimationStopsIt()
		{
			var point = new PointAnimation { From = new Point(0, 0), To = new Point(100, 0), Duration = new Duration(1000) };
			var cts = new CancellationTokenSource();
			var moving = point.StartAsync(() => { }, cts.Token);
			PlayerLoop.Run(0.2f);

			// Cancelled after 0.2 seconds, so after another full second X must still be between 1
			// and 30, far short of 100.
			cts.Cancel();
			PlayerLoop.Run(1);

			Assert.True(moving.IsCanceled);
			Assert.InRange(point.Value.X, 1, 30);
		}

		sealed class Consumer : IAudioConsumer
		{
			readonly AudioPlayer _player;
			public Consumer(AudioPlayer player) => _player = player;
			/// <summary>
			/// Every call returns the one AudioPlayer, whatever T is asked for. A T that the player
			/// cannot be cast to throws InvalidCastException.
			/// </summary>
			public T GetDataBagValue<T>() => (T)(object)_player;
		}

		[Fact]
		public void SoundsReachTheAudioPlayerByCategory()
		{
			var host = new GameObject("Audio");
			var player = new AudioPlayer(new AssetBundleResourceProvider { RootPath = "Sounds" }, host);
			var consumer = new Consumer(player);

			var damage = consumer.Play(SoundEffects.PlayerDamage);
			var home = consumer.Play(Musics.BgmHome);
			var homeAgain = consumer.Play(Musics.BgmHome);
			PlayerLoop.Frame();

			// Playing music that is already playing returns the same handle, and only one
			// sequencer is expected for that playlist.
			Assert.Same(home, homeAgain);
			Assert.Equal(new[] { SoundEffects.PlayerDamage, Musics.BgmHome }, player.AudioSequencers.Select(x => x.PlayList));
			Assert.Same(Musics.BgmHome, consumer.GetCurrentBgm());
			Assert.Contains("Sounds/" + Musics.BgmHome.Tracks[0].Name, host.GetComponents<AudioSource>().Select(x => x.clip.name));

			consumer.Play(Musics.BgmTitle);
			// Switching to the title music and running 1.2 seconds lets both the home music's task
			// and the damage effect's task complete.
			PlayerLoop.Run(1.2f);

			Assert.True(home.Task.IsCompleted);
			Assert.True(damage.Task.IsCompleted);
			Assert.Same(Musics.BgmTitle, consumer.GetCurrentBgm());
		}

		[Fact]
		public async Task RestoredRandomStateRepeatsTheBonusAbilityDraws()
		{
			// Inline JSON masters hold one rank-1 item of type 1 and four abilities weighted 2500
			// each. So 20 draws are expected to give more than one distinct result.
			var masters = await MasterRepository.LoadAsync(new JsonTables(new Dictionary<string, string>
			{
				["ItemMaster"] = @"[{""id"": 10, ""rank"": 1, ""name"": ""Sword"", ""type"": 1}]",
				["BonusAbilityLotteryMaster"] = @"[{""type"": 1, ""lottery_tables"": [{""rank"": 1, ""items"": [
					{""ability"": {""id"": 22, ""value"": 1}, ""probability"": 2500}, {""ability"": {""id"": 22, ""value"": 2}, ""probability"": 2500},
					{""ability"": {""id"": 23, ""value"": 1}, ""probability"": 2500}, {""ability"": {""id"": 23, ""value"": 2}, ""probability"": 2500}]}]}]",
				["DungeonMaster"] = @"[{""id"": 1, ""bonus_ability_rank_lottery_tables"": [{""max_floor"": 99, ""items"": [{""value"": 0, ""probability"": 100}]}]}]",
			}), new GeneratedCommon.Serialization.Json.JsonSerializerFactory(), CancellationToken.None);
			var random = new XorshiftRandom(42);
			var state = new byte[random.StateLength];
			// The state is saved before any draw. LoadState puts it back, so the second Draw must
			// repeat the first sequence exactly.
			random.SaveState(state);

			string Draw() => string.Join(",", Enumerable.Range(0, 20).Select(_ => masters.GetDungeon(1).LotteryAbility(masters.GetItem(10), 1, random).Ability).Select(x => $"{x.Id}:{x.Value}"));
			var first = Draw();
			random.LoadState(state);

			Assert.Equal(first, Draw());
			// Without this check, a constant draw would also make the two strings equal.
			Assert.True(first.Split(',').Distinct().Count() > 1);
		}
	}
}
