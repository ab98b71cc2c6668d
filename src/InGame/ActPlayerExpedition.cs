/*
 * Plays the expedition return scene: the player walks north up to WalkSteps tiles, stopping at a
 * wall or on cancellation, and then turns south. Each reward is then shown in turn. The first
 * reward counts as normal and every later one as special; each gets its own sound and a joy
 * motion, a dialog when a DialogModelFactory is present, and the drama when it is special and
 * DramaId is set. Dialogs and dramas are tasks that WaitTask polls once per frame.
 */
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 遠征の場面（フロア -100）：遠征から戻ったキャラクターが通路を歩いて広場に出て、持ち帰った報酬を見せます。
	/// 2 つ目の報酬はレアで、そのときは ExpeditionResult.DramaId のドラマを再生します。
	/// 終わると ActUpdater は ActUpdateResultType.ExpeditionItemGot を返します。
	/// </summary>
	public class ActPlayerExpedition : ActPlayerBase
	{
		/// <summary>広場に出るまでに北へ歩くマス数</summary>
		private const int WalkSteps = 8;

		private readonly ExpeditionResult _expeditionResult;
		private readonly CancellationToken _ct;

		public ActPlayerExpedition(Player player, ExpeditionResult expeditionResult, CancellationToken ct)
			: base(player)
		{
			_expeditionResult = expeditionResult;
			_ct = ct;
		}

		public override bool ShouldSaveInterruptionData
		{
			get { return false; }
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			sys.Play(SoundEffects.ExpeditionFinish);

			// 通路を歩いて広場へ
			for (var i = 0; i < WalkSteps && !_ct.IsCancellationRequested; i++)
			{
				var next = Player.Loc.Forward(Dir.N);
				if (sys.IsWallCell(next))
				{
					break;
				}
				yield return CAction.MoveCharacterWithSyncCamera(Player, Player.Loc, next, _ct);
				sys.UpdateSpot(Player.Loc);
			}
			// The player faces south whether the walk ended by count, by a wall or by
			// cancellation.
			Player.UpdateDir(Dir.S);
			Player.PlayWalk(Dir.S);

			// With no result or no rewards, the scene ends right after the walk.
			if (_expeditionResult == null || _expeditionResult.Rewards == null)
			{
				yield break;
			}

			// 報酬を見せる（2 つ目はレア）
			var factory = sys.GetDataBagValue<DialogModelFactory>();
			for (var i = 0; i < _expeditionResult.Rewards.Length && !_ct.IsCancellationRequested; i++)
			{
				var reward = _expeditionResult.Rewards[i];
				// Only index 0 is Normal; indices 1, 2 and beyond are all Special.
				var resultType = i == 0 ? ResultType.Normal : ResultType.Special;

				sys.Play(resultType == ResultType.Normal ? SoundEffects.ExpeditionResultNormal : SoundEffects.ExpeditionResultRare);
				yield return Player.PlayOneShotJoy0();
				Player.PlayWalk(Dir.S);

				// Without a factory in the data bag the dialog is skipped, but the sound, the
				// motion and the drama still play.
				if (factory != null)
				{
					var model = factory.CreateExpeditionResult(reward, resultType);
					yield return WaitTask(sys.GetDialogGroup().ShowAsync(model, _ct));
				}

				if (resultType == ResultType.Special && _expeditionResult.DramaId.HasValue)
				{
					yield return WaitTask(sys.PlayDrama(MainSystem.DungeonDramaCategory, _expeditionResult.DramaId.Value, _ct));
				}
			}

			yield return new WaitForSeconds(0.5f);
		}

		private static IEnumerator WaitTask(Task task)
		{
			// IsCompleted is also true for faulted or cancelled tasks, so the coroutine resumes in
			// those cases as well.
			while (!task.IsCompleted)
			{
				yield return null;
			}
		}
	}
}
