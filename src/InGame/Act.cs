/*
 * The lifecycle of one action. UpdateAct lazily wraps StartRun, which runs Run and then
 * RunAdditional, in a CoroutineWrapper. The first update that sees the wrapper finished marks the
 * act finished and calls OnFinished. Later UpdateAct calls return at once, so OnFinished runs only
 * once through this path. Terminate marks the act started and finished without OnFinished.
 * Subclasses override Run, the flag properties and OnFinished.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// キャラクターの行動 1 つ。ActUpdater が毎フレーム UpdateAct を呼び、最初の呼び出しで StartRun をコルーチンとして
	/// 始め、終わったら OnFinished を呼んで終了します。
	/// </summary>
	public abstract class Act
	{
		/// <summary>
		/// Created on the first UpdateAct and null before that; Terminate never creates it.
		/// </summary>
		private CoroutineWrapper _coroutine;

		/// <summary>Run（と RunAdditional）が最後まで進んだ</summary>
		protected bool _runFinished;

		protected Act(CharacterBase actor)
		{
			Actor = actor;
			// Blocking starts true. OnFinished clears it, but Terminate leaves it as it is.
			Blocking = true;
		}

		/// <summary>行動するキャラクター</summary>
		public CharacterBase Actor { get; private set; }

		public bool IsStarted { get; private set; }

		public bool IsFinished { get; private set; }

		public bool IsRunning { get { return IsStarted && !IsFinished; } }

		/// <summary>終わるまで後ろの（優先度の高い）行動を待たせるか。途中で外せます（爆発など）。</summary>
		public bool Blocking { get; set; }

		/// <summary>始める前に無効になった（対象がいないなど）なら true。無効な行動は実行されずに捨てられます。</summary>
		public virtual bool IsInvalid()
		{
			return false;
		}

		/// <summary>この行動が終わったら中断データを保存するか</summary>
		public virtual bool ShouldSaveInterruptionData
		{
			get { return false; }
		}

		/// <summary>この行動の結果、次の階へ進むか</summary>
		public virtual bool IsMoveNextFloorRequested
		{
			get { return false; }
		}

		/// <summary>この行動の結果、ダンジョンから脱出するか</summary>
		public virtual bool IsEscape
		{
			get { return false; }
		}

		/// <summary>脱出するときの持ち帰り方</summary>
		public virtual SkillEscapeDungeonType EscapeType
		{
			get { return SkillEscapeDungeonType.All; }
		}

		/// <summary>この行動で使う行動回数</summary>
		public virtual int ConsumptionActCount
		{
			get { return 1; }
		}

		/// <summary>リプレイに記録するプレイヤーの行動。既定では記録しません。</summary>
		public virtual PlayerActRecord ToPlayerActRecord()
		{
			return PlayerActRecord.Discard;
		}

		/// <summary>1 フレーム分進めます。</summary>
		public void UpdateAct(MainSystem sys)
		{
			if (IsFinished)
				return;

			// Finishing is checked in the same call right after starting, so if the wrapper
			// already reports finished, OnFinished runs on the first update.
			if (!IsStarted)
			{
				IsStarted = true;
				_coroutine = new CoroutineWrapper(StartRun(sys), sys);
			}

			if (_coroutine.IsFinished)
			{
				// The flag is set before OnFinished, so an UpdateAct reached from inside
				// OnFinished returns early.
				IsFinished = true;
				OnFinished(sys);
			}
		}

		/// <summary>実行せずに（または途中で）終わったことにします。OnFinished は呼ばれません。</summary>
		public void Terminate()
		{
			// Setting both flags makes IsRunning false and makes later UpdateAct calls return at
			// once; an existing _coroutine is left untouched.
			IsStarted = true;
			IsFinished = true;
		}

		protected virtual IEnumerator StartRun(MainSystem sys)
		{
			// Run comes first and RunAdditional second, and _runFinished is set only after both
			// yields are resumed.
			yield return Run(sys);

			yield return RunAdditional(sys);

			_runFinished = true;
		}

		protected virtual IEnumerator Run(MainSystem sys)
		{
			yield break;
		}

		protected virtual IEnumerator RunAdditional(MainSystem sys)
		{
			yield break;
		}

		/// <summary>終わったときに一度だけ呼ばれます。</summary>
		public virtual void OnFinished(MainSystem sys)
		{
			// Releases blocking so later actions can proceed; an override that skips base leaves
			// Blocking set.
			Blocking = false;
		}
	}
}
