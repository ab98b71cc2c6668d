/*
 * Pairs a tips master record with the cell it sits on, and lets the floor builder build one from a
 * Tiled tile id. FloorTipsCreator converts the id with HelpIdGetter and looks it up through
 * MasterGetter. ToInterruptionData writes the master id and cell back for save data.
 */
namespace InGame {

/// <summary>
/// 設置物状態（アクションが発生していない）
/// </summary>
public class FieldTips {
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public FieldTips(BrateVo.DotRike.TipsMaster tipsMaster, Loc loc) {
		TipsMaster = tipsMaster;
		Loc = loc;
	}

	/// <summary>
	/// 罠マスター情報
	/// </summary>
	public BrateVo.DotRike.TipsMaster TipsMaster {
		get;
		private set;
	}

	/// <summary>
	/// 配置されているセル座標(x,y) 0<=x<floor.Width 0<=y<floor.Height
	/// </summary>
	public Loc Loc {
		get;
		private set;
	}

	/// <summary>
	/// 中断セーブデータに変換します。
	/// </summary>
	/// <returns>中断セーブデータ</returns>
	public BrateVo.DotRike.TipsInterruptionData ToInterruptionData() {
		// Only TipsId and Loc are filled in after construction.
		var data = new BrateVo.DotRike.TipsInterruptionData(0, 0);
		data.TipsId = TipsMaster.Id;
		data.Loc = Loc.ToInterruptionData();
		return data;
	}
}

} // namespace InGame


namespace InGame.FloorBuilder {

/// <summary>
/// フロアビルダー内で利用されるヘルプ用Tipsクリエーターです。
/// </summary>
public class FloorTipsCreator {
	MasterGetter _masterGetter; // フロアビルダーで利用するマスター情報取得クラス

	public FloorTipsCreator(MasterGetter masterGetter) {
		_masterGetter = masterGetter;
	}
	public FieldTips CreateOrNull(int tipsIdInTiled, Loc loc) {
		int tipsId = BrateVo.DotRike.HelpIdGetter.ToFixedMapTipsId(tipsIdInTiled);
		BrateVo.DotRike.TipsMaster tipsMaster = _masterGetter.FindTipsMaster(tipsId);
		// An unknown id gives null rather than an exception, so callers must check the result
		// before placing it.
		if (tipsMaster != null) {
			return new FieldTips(tipsMaster, loc);
		}
		return null;
	}
}

} // namespace InGame.FloorBuilder
