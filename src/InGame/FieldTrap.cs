namespace InGame {

/// <summary>
/// 罠状態（アクションが発生していない）
/// </summary>
public class FieldTrap : System.IDisposable {

	/// <summary>
	/// Created by FieldTrapFactory for this trap and released in Dispose.
	/// </summary>
	SSTrap _ssTrap;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public FieldTrap(Trap trap, Loc loc, SSTrap ssTrap) {
		Trap = trap;
		Loc = loc;
		_ssTrap = ssTrap;
	}

	/// <summary>
	/// 罠情報
	/// </summary>
	public Trap Trap {
		get;
		private set;
	}

	/// <summary>
	/// 罠名
	/// </summary>
	public string Name {
		get {
			return Trap.Name;
		}
	}

	/// <summary>
	/// 罠説明文
	/// </summary>
	public string Desc {
		get {
			return Trap.Desc;
		}
	}

	// 罠のセル座標 (x,y) 0<=x<floor.Width 0<=y<floor.Height
	public Loc Loc { get; private set; }

	/// <summary>
	/// Spike (棘の罠) かどうかを取得します。
	/// </summary>
	/// <value>Spike の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsSpike {
		get {
			return Trap.IsSpike;
		}
	}

	/// <summary>
	/// Mine (地雷) かどうかを取得します。
	/// </summary>
	/// <value>Mines の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsMine {
		get {
			return Trap.IsMine;
		}
	}

	/// <summary>
	/// Pit (落とし穴) かどうかを取得します。
	/// </summary>
	/// <value>Pit の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsPit {
		get {
			return Trap.IsPit;
		}
	}

	/// <summary>
	/// Alerm (警報の罠) かどうかを取得します。
	/// </summary>
	/// <value>Alerm の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsAlerm {
		get {
			return Trap.IsAlerm;
		}
	}

	/// <summary>
	/// Deep Sleep (魔法人形の睡眠の罠) かどうかを取得します。
	/// </summary>
	/// <value>Deep Sleep の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsDeepSleep {
		get {
			return Trap.IsDeepSleep;
		}
	}

	/// <summary>
	/// Hunger (空腹の罠) かどうかを取得します。
	/// </summary>
	/// <value>Hunger の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsHunger {
		get {
			return Trap.IsHunger;
		}
	}

	/// <summary>
	/// Rust (錆の罠) かどうかを取得します。
	/// </summary>
	/// <value>Rust の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsRust {
		get {
			return Trap.IsRust;
		}
	}

	/// <summary>
	/// Mold (カビの罠) かどうかを取得します。
	/// </summary>
	/// <value>Mold の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsMold {
		get {
			return Trap.IsMold;
		}
	}

	/// <summary>
	/// 罠が発見されているかどうかを取得します。
	/// </summary>
	/// <value><c>true</c> if this instance is discovered; otherwise, <c>false</c>.</value>
	public bool IsDiscovered { get; private set; }

	/// <summary>
	/// 最後に発火した自フロアの经过ターンを取得または設定します。
	/// </summary>
	/// <value>最後に発火した自フロアの经过ターン、発火していない場合は null。</value>
	public int? LastFiredTurn { // null: 発火していない
		// Null means the trap has not fired. This value is not written by ToInterruptionData.
		get;
		set;
	}

	/// <summary>
	/// 罠が表示可能かどうかを取得または設定します。
	/// </summary>
	/// <value>罠が表示可能かどうか。</value>
	public bool Visible {
		get {
			return _ssTrap.Visible;
		}
		set {
			// The animation is driven only on a real change, so setting the same value again does
			// not restart it.
			if (_ssTrap.Visible != value) {
				_ssTrap.Visible = value;
				if (_ssTrap.Visible) {
					// Spike and Pit are shown with PlayOff, and every other kind with PlayOn.
					if (IsSpike || IsPit) {
						_ssTrap.PlayOff();
					} else {
						_ssTrap.PlayOn();
					}
				} else {
					// Hiding the trap also stops its animation.
					_ssTrap.Stop();
				}
			}
		}
	}

	/// <summary>
	/// 中断セーブデータに変換します。
	/// </summary>
	/// <returns>中断セーブデータ</returns>
	public BrateVo.DotRike.TrapInterruptionData ToInterruptionData() {
		var data = new BrateVo.DotRike.TrapInterruptionData(0, 0);
		data.TrapId = Trap.MasterId;
		data.Loc = Loc.ToInterruptionData();
		// Visible is not saved. On restore it is rebuilt from IsDiscovered by FieldTrapFactory.
		data.IsDiscovered = IsDiscovered;
		return data;
	}

	/// <summary>
	/// 罠が破棄される前に呼び出されます。
	/// </summary>
	public void Dispose() {
		_ssTrap.Dispose();
	}

	/// <summary>
	/// 発見された時に呼び出されます。
	/// </summary>
	/// <param name="isPlayerBlind">プレイヤーが盲目かどうか</param>
	public void OnDiscovered(bool isPlayerBlind) {
		// Discovery is recorded even when the player is blind; only the display is held back.
		// ResetVisible later brings the display in line with it.
		IsDiscovered = true;
		if (!isPlayerBlind) {
			Visible = true;
		}
	}

	/// <summary>
	/// 罠を未発見に戻します。
	/// </summary>
	public void ResetDiscovered() {
		IsDiscovered = false;
		Visible = false;
	}

	/// <summary>
	/// 罠の表示状態を発見状態に合わせてリセットします。
	/// </summary>
	public void ResetVisible() {
		// After this, a discovered trap is shown and an undiscovered one is hidden.
		Visible = IsDiscovered;
	}

	public void PlayOn() {
		_ssTrap.PlayOn();
	}

	public void PlayOff() {
		_ssTrap.PlayOff();
	}

}

/// <summary>
/// 罠生成ファクトリ
/// </summary>
public static class FieldTrapFactory {
	public static FieldTrap Create(BrateVo.DotRike.TrapMaster trapMaster, Loc loc) {
		var trap = new Trap(trapMaster);
		// The sprite is created at once at loc.ToPosition(), so every FieldTrap owns one that must
		// be disposed.
		var ssTrap = SSTrap.Create(trapMaster, loc.ToPosition());
		return new FieldTrap(trap, loc, ssTrap);
	}

	public static FieldTrap Create(BrateVo.DotRike.TrapInterruptionData data,
			BrateVo.DotRike.TrapMaster trapMaster) {
		var fieldTrap = Create(trapMaster, Loc.From(data.Loc));
		if (data.IsDiscovered) {
			// A restored trap passes false for blindness, so a trap saved as discovered is always
			// shown at load.
			fieldTrap.OnDiscovered(false);
		}
		return fieldTrap;
	}}

/// <summary>
/// 罠
/// </summary>
public class Trap {

	BrateVo.DotRike.TrapMaster _master;
	SkillBase _skill;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Trap(BrateVo.DotRike.TrapMaster master) {
		_master = master;
		// One skill instance is made per Trap and reused on every Use, so IsMoveNextFloorRequested
		// reads that shared instance.
		_skill = SkillFactory.Create(_master.Skill, new SkillOwner(SkillOwnerType.Trap,
			master.SkillId, null, null, master));
	}

	/// <summary>
	/// マスタDB上のID
	/// </summary>
	public int MasterId {
		get {
			return _master.Id;
		}
	}

	/// <summary>
	/// 罠名の取得
	/// </summary>
	public string Name {
		get {
			return _master.Name;
		}
	}

	/// <summary>
	/// 罠説明文の取得
	/// </summary>
	public string Desc {
		get {
			return _master.Description;
		}
	}

	/// <summary>
	/// 発動確率を取得
	/// </summary>
	public int FireProbability {
		get {
			return _master.FireProbability;
		}
	}

	/// <summary>
	/// 回避確率を取得
	/// </summary>
	public int FailureProbability {
		get {
			return _master.FailureProbability;
		}
	}

	/// <summary>
	/// 画像名を取得
	/// </summary>
	public string ImageName {
		get {
			return _master.ImageName;
		}
	}

	/// <summary>
	/// Spike (棘の罠) かどうかを取得します。
	/// </summary>
	/// <value>Spike の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsSpike {
		get {
			// The trap kind comes only from the image name. A master with a different ImageName
			// matches none of these checks, and the kinds exclude each other.
			return _master.ImageName == "spike";
		}
	}

	/// <summary>
	/// Mine (地雷) かどうかを取得します。
	/// </summary>
	/// <value>Mines の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsMine {
		get {
			return _master.ImageName == "mine";
		}
	}

	/// <summary>
	/// Pit (落とし穴) かどうかを取得します。
	/// </summary>
	/// <value>Pit の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsPit {
		get {
			return _master.ImageName == "pit";
		}
	}

	/// <summary>
	/// Alerm (警報の罠) かどうかを取得します。
	/// </summary>
	/// <value>Alerm の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsAlerm {
		get {
			return _master.ImageName == "alerm";
		}
	}
	/// <summary>
	/// Deep Sleep (魔法人形の睡眠の罠) かどうかを取得します。
	/// </summary>
	/// <value>Deep Sleep の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsDeepSleep {
		get {
			return _master.ImageName == "sleep";
		}
	}

	/// <summary>
	/// Hunger (空腹の罠) かどうかを取得します。
	/// </summary>
	/// <value>Hunger の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsHunger {
		get {
			return _master.ImageName == "hunger";
		}
	}

	/// <summary>
	/// Rust (錆の罠) かどうかを取得します。
	/// </summary>
	/// <value>Rust の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsRust {
		get {
			return _master.ImageName == "rust";
		}
	}

	/// <summary>
	/// Mold (カビの罠) かどうかを取得します。
	/// </summary>
	/// <value>Mold の場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsMold {
		get {
			return _master.ImageName == "mold";
		}
	}

	/// <summary>
	/// 次のフロアの切り替えが指示されているかどうかを取得します。
	/// </summary>
	/// <value>次のフロアの切り替えを指示する場合は <c>true</c>、それ以外は <c>false</c>。</value>
	public bool IsMoveNextFloorRequested {
		get {
			return _skill.IsMoveNextFloorRequested;
		}
	}

	/// <summary>
	/// 罠を使用するコルーチンを返却します。
	/// </summary>
	/// <returns>使用時に行うアクションを行うコルーチン</returns>
	/// <param name="sender">コマンド要求したキャラクタ</param>
	/// <param name="sys">メインシステム</param>
	public System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys) {
		return _skill.Use(sender, sys);
	}
}

} // namespace InGame
