/*
 * Takes a snapshot of the player's status for the status dialog when the model is constructed:
 * equipment texts, power as a fraction, offense, defense, experience, next-level experience and
 * the turn count. All of these have private setters and are only set in the constructor.
 * ElapsedTime is the live value; after the model is first attached, an interval callback copies
 * the play timer's elapsed time into it every second, and the dialog listens for that change.
 */
using System;
using System.ComponentModel;
using WelneLio;
using WelneLio.Common;
using WelneLio.ComponentModel;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonCharacterStatusDialogModel : DisposeOnDetachingBindableBase
	{
		// ステータス画面はドラマ演出があるのでパラメータで受ける
		public DungeonCharacterStatusDialogModel(InGame.Player player,
			int dungeonTurnCount, int nextExp, InGame.PlayTimer playTimer, string actorPath)
		{
			// The timer is read on each tick rather than copied once, so the shown time keeps
			// advancing.
			_playTimer = playTimer;

			this.Player = player;
			this.ActorPath = actorPath;


			this.Weapon = GetEquippedItemText(player.EquippedWeapon);
			this.Shield = GetEquippedItemText(player.EquippedShield);
			this.Accessory = GetEquippedItemText(player.EquippedAccessory);
			this.Arrow = GetEquippedItemText(player.EquippedArrow);
			this.Power = new Fraction<int>(player.Power, player.MaxPower);
			this.Offense = player.Offense;
			this.Defense = player.Defense;
			this.Exp = player.Exp;
			this.NextExp = nextExp;
			this.ElapsedTurns = dungeonTurnCount;
		}

		public String ActorPath { get; private set; }
		public InGame.Player Player { get; private set; }
		public string Weapon { get; private set; }
		public string Shield { get; private set; }
		public string Accessory { get; private set; }
		public string Arrow { get; private set; }
		public Fraction<int> Power { get; private set; }
		public int Offense { get; private set; }
		public int Defense { get; private set; }
		public int Exp { get; private set; }
		public int NextExp { get; private set; }
		public int ElapsedTurns { get; private set; }

        /// <summary>
        /// Backing storage passed by ref to SetProperty; the cached event args are reused on every
        /// tick instead of being allocated anew.
        /// </summary>
        private struct NotifyRecord
        {
            public TimeSpan ElapsedTime;
        }

        private static readonly PropertyChangedEventArgs ElapsedTimeProperty = new PropertyChangedEventArgs("ElapsedTime");
        private NotifyRecord _value;
        public TimeSpan ElapsedTime
        {
            get { return _value.ElapsedTime; }
            set { this.SetProperty(ref _value.ElapsedTime, value, ElapsedTimeProperty); }
        }

        private InGame.PlayTimer _playTimer;

		/// <summary>
		/// The interval starts only on first attaching, so ElapsedTime stays at its default zero
		/// until then.
		/// </summary>
		protected override void OnFirstAttaching()
		{
			base.OnFirstAttaching();

			// 1秒ごとに更新する
			AddIntervalUpdate(Update, TimeSpan.FromSeconds(1));
		}

		private void Update()
		{
			// 経過時間
			this.ElapsedTime = this._playTimer.ElapsedTime;
		}

		/// <summary>
		/// 装備アイテムの名前と補正値の表示文字列を取得する
		/// </summary>
		private string GetEquippedItemText(InGame.DungeonItem item)
		{
			// An empty slot shows the common "none" term.
			if (item == null) return TermDefinition.Common.None;

			if (item.IsAccessory)
			{
				return item.DisplayName;
			}

			// 矢に関しては強さのみを表示する
			var attack = (item.IsArrow) ? item.Strength : (item.Strength + item.Value);
			return string.Format(TermDefinition.Common.EquipmentCorrectionValueFormat, item.DisplayName, Math.Max(0, attack));
		}
	}
}
