/*
 * Shows messages, plays damage sounds, and plays help, dramas and the credit roll. It also runs
 * the opening and ending sequences so the player can skip them. Text is queued in _msg, and the
 * waiting coroutines poll _msg.HasNextMessage until the queue drains. Help and dungeon dramas save
 * _state, switch it to GameState.HelpPlaying, and restore it afterwards. Task-based calls (dramas,
 * the credit dialog) are turned into coroutine steps by yielding one frame at a time until the
 * task completes. During a turn, RequestHelp stores a single help id in _pendingHelpId, and
 * PlayPendingHelp plays it later from the turn loop.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.ResourceModel;
using GeneratedCommon.Tasks;
using UnityEngine;
using WelneLio;

namespace InGame
{
	/// <summary>
	/// MainSystem: メッセージ、効果音、解説 (ヘルプ)、ドラマ、オープニングとエンディング
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>ダンジョンの中で再生するドラマ (オープニング、エンディング、ボス) のドラママスタ</summary>
		public const DramaCategory DungeonDramaCategory = (DramaCategory)100;

		/// <summary>メッセージを流したあとに待つ最短の時間 (秒)</summary>
		private const float MessageWaitSeconds = 0.3f;

		//-------------------------------------------------------------------------
		// メッセージ

		/// <summary>メッセージ窓に出し、履歴に残す</summary>
		public void Message(string text)
		{
			// When _msg is null the text is dropped; nothing is queued.
			_msg?.Enqueue(text);
		}

		/// <summary>メッセージを出し、窓に出し終わるまで待つ</summary>
		public IEnumerator MessageWithWait(string text)
		{
			Message(text);
			// The caller resumes only after the minimum pause and after the queue has emptied.
			yield return WaitMessages();
		}

		public IEnumerator MessageFormatWithWait(string format, params object[] args)
		{
			// The text is formatted before it is queued, so a format string with more placeholders
			// than args throws here and queues nothing.
			return MessageWithWait(string.Format(format, args));
		}

		/// <summary>効果の結果のメッセージ (出し終わるまで待つ)</summary>
		public IEnumerator EffectMessage(string text)
		{
			return MessageWithWait(text);
		}

		private IEnumerator WaitMessages()
		{
			// The pause runs even when the queue is already empty, so every waited message gets at
			// least 0.3 seconds. After it, the loop yields frame by frame while messages remain; a
			// null _msg ends the wait at once.
			yield return new WaitForSeconds(MessageWaitSeconds);
			while (_msg != null && _msg.HasNextMessage)
			{
				yield return null;
			}
		}

		//-------------------------------------------------------------------------
		// 効果音

		/// <summary>ダメージの音 (プレイヤーか敵か、クリティカルか)</summary>
		public void PlaySeDamage(CharacterBase target, bool isCritical = false)
		{
			// Player damage has one sound whatever isCritical is; only enemy damage has a separate
			// critical sound.
			if (target is Player)
			{
				this.Play(SoundEffects.PlayerDamage);
			}
			else if (isCritical)
			{
				this.Play(SoundEffects.EnemyCriticalDamage);
			}
			else
			{
				this.Play(SoundEffects.EnemyDamage);
			}
		}

		//-------------------------------------------------------------------------
		// 解説

		private HelpManager HelpManager
		{
			// The manager is fetched from the data bag on first use and cached. A null lookup is
			// not cached, so later accesses look it up again.
			get { return _helpManager ?? (_helpManager = GetDataBagValue<HelpManager>()); }
		}

		public bool NeedsPlayHelp(int helpId)
		{
			// Help never plays during replay, so a replay runs without stopping for explanations.
			if (_isReplaying || HelpManager == null)
			{
				return false;
			}
			return HelpManager.ExistsHelp(helpId);
		}

		/// <summary>解説があれば再生して終わるまで待つ</summary>
		public IEnumerator PlayHelpIf(int helpId)
		{
			if (!NeedsPlayHelp(helpId))
			{
				yield break;
			}
			// The previous state is kept so the caller's state comes back once the help finishes.
			var state = _state;
			_state = GameState.HelpPlaying;
			// The dungeon's character master id is passed when there is a dungeon, otherwise null.
			yield return HelpManager.PlayHelpAsync(helpId, _dungeon?.CharacterMaster.Id);
			_state = state;
		}

		/// <summary>状態がついた後の解説</summary>
		public IEnumerator PostPlayerStatusAdded(StatusType statusType)
		{
			return PlayHelpIf(HelpIdGetter.ToHelpId(statusType));
		}

		/// <summary>プレイヤーの移動のあとに再生する解説を予約する</summary>
		private void RequestHelp(int helpId)
		{
			// Only one help can be pending. A second request while one waits is dropped, and helps
			// that NeedsPlayHelp rejects are never stored.
			if (_pendingHelpId.HasValue || !NeedsPlayHelp(helpId))
			{
				return;
			}
			_pendingHelpId = helpId;
		}

		/// <summary>予約された解説を再生する</summary>
		private IEnumerator PlayPendingHelp()
		{
			// The id is cleared before playing, so a RequestHelp made while the help plays is
			// picked up by the next pass of this loop instead of being lost.
			while (_pendingHelpId.HasValue)
			{
				var helpId = _pendingHelpId.Value;
				_pendingHelpId = null;
				yield return PlayHelpIf(helpId);
			}
		}

		//-------------------------------------------------------------------------
		// ドラマ

		/// <summary>ドラマを再生する (データバッグの DramaManager)</summary>
		public Task PlayDrama(DramaCategory category, int dramaId, CancellationToken ct)
		{
			var dramaManager = GetDataBagValue<DramaManager>();
			if (dramaManager == null)
			{
				// Without a DramaManager the drama is skipped and the caller sees an already
				// completed task.
				return Task.CompletedTask;
			}
			int? characterMasterId = _dungeon != null ? _dungeon.CharacterMaster.Id : null;
			return dramaManager.Play(category, dramaId, characterMasterId, ct);
		}

		private IEnumerator PlayDungeonDrama(int dramaId, CancellationToken ct)
		{
			var state = _state;
			// Dungeon dramas use the same HelpPlaying state as help and restore the previous state
			// when the task completes, whether it was cancelled or not.
			_state = GameState.HelpPlaying;
			var t = PlayDrama(DungeonDramaCategory, dramaId, ct);
			while (!t.IsCompleted)
			{
				yield return null;
			}
			_state = state;
			// This throws only after the state is restored. A cancelled opening or ending
			// therefore stops the calling coroutine body without leaving the state stuck at
			// HelpPlaying.
			ct.ThrowIfCancellationRequested();
		}

		public IEnumerator PlayOpeningDrama(int dramaId, CancellationToken ct)
		{
			return PlayDungeonDrama(dramaId, ct);
		}

		public IEnumerator PlayEndingDrama(int dramaId, CancellationToken ct)
		{
			return PlayDungeonDrama(dramaId, ct);
		}

		/// <summary>ボスとの遭遇のドラマ</summary>
		private IEnumerator PlayEncounterBossDrama(int dramaId)
		{
			// No boss drama in replay. The wait uses _runCt rather than a caller token and does
			// not throw on cancellation.
			if (_isReplaying)
			{
				yield break;
			}
			var t = PlayDrama(DungeonDramaCategory, dramaId, _runCt);
			while (!t.IsCompleted)
			{
				yield return null;
			}
		}

		/// <summary>スタッフロール</summary>
		public IEnumerator PlayCredit(CancellationToken ct)
		{
			var factory = GetDataBagValue<DialogModelFactory>();
			if (factory == null)
			{
				yield break;
			}
			// The credit dialog task is polled each frame, as with dramas.
			var t = this.GetDialogGroup().ShowAsync(factory.CreateCreditTitle(true), ct);
			while (!t.IsCompleted)
			{
				yield return null;
			}
			ct.ThrowIfCancellationRequested();
		}

		/// <summary>スキップボタンつきで body を走らせる。スキップされると Task はキャンセルで終わる</summary>
		public Task OpeningAsync(Func<CancellationToken, IEnumerator> body, CancellationToken ct)
		{
			return RunSkippableAsync(body, ct);
		}

		public Task EndingAsync(Func<CancellationToken, IEnumerator> body, CancellationToken ct)
		{
			return RunSkippableAsync(body, ct);
		}

		private Task RunSkippableAsync(Func<CancellationToken, IEnumerator> body, CancellationToken ct)
		{
			CancellationToken dstCt;
			// The body gets dstCt, the token produced along with the skip button, instead of ct,
			// so pressing skip can end the body.
			var button = _uiView.CreateSkipButton(false, ct, out dstCt);
			return TaskHelper.StartCoroutine(body(dstCt), dstCt, gameObject)
				.Then(t =>
				{
					// The continuation removes the skip button in every outcome. It then rethrows
					// a fault, or turns cancellation into TaskCanceledException, so the returned
					// task ends faulted or cancelled just like the body did.
					if (button != null)
					{
						Destroy(button.gameObject);
					}
					if (t.IsFaulted)
					{
						t.ThrowIfException();
					}
					if (t.IsCanceled)
					{
						throw new TaskCanceledException(t);
					}
				});
		}

		/// <summary>エンディングを見たことにする</summary>
		public void SetEndingRead()
		{
			_model.DungeonModel.SetEndingRead();
		}
	}
}
