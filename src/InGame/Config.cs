using BrateVo.DotRike.Pages;
using UnityEngine;

namespace InGame
{
	/// <summary>ダンジョン画面の定数 (マップチップの大きさ、表示幅、歩行時間、ダメージの幅)。</summary>
	public static class Config
	{
		/// <summary>既定で横に見えるマス目の数。</summary>
		const int DefaultViewCols = 8;

		/// <summary>SpriteStudio のデータが前提とするマップチップのドット数。</summary>
		const float SpriteStudioChipDots = 40f;

		/// <summary>画面上のマップチップ 1 マスの大きさ。</summary>
		public static float ActualMapChipSize { get; private set; } = 90f;

		/// <summary>既定の表示幅 (横 <see cref="DefaultViewCols"/> マス)。</summary>
		public static float ViewWidth { get; private set; } = 720f;

		/// <summary>既定の表示の高さ。</summary>
		public static float ViewHeight { get; private set; } = 1280f;

		/// <summary>SpriteStudio のキャラクタ・エフェクトの縮尺。</summary>
		public static float SpriteStudioScale => ActualMapChipSize / SpriteStudioChipDots;

		/// <summary>SpriteStudio を映すカメラの大きさ (表示の高さ)。その半分がカメラの orthographicSize です。</summary>
		public static float SpriteStudioCameraSize => ViewHeight;

		/// <summary>1 マス歩く時間 (秒)。デバッグの歩行スピード補正 (-22 速い ～ 22 遅い) を 1/100 秒単位で足します。</summary>
		public static float WalkingDuration => Mathf.Max(1f / 60f, (20 + DebugConfig.WalkSpeedCorrection) / 100f);

		/// <summary>ダメージの幅の下限 (%)。</summary>
		public static int DamageMinCoefficient => 87;

		/// <summary>ダメージの幅の上限 (%)。</summary>
		public static int DamageMaxCoefficient => 113;

		/// <summary>マスの位置から、キャラクタが立つ位置 (足元) へのずれ。</summary>
		public static Vector3 GetCharacterStandPositionOffset() => new Vector3(0f, ActualMapChipSize / 4f, 0f);

		/// <summary>投げたアイテムの速さ (1 秒の移動量)。斜めは 1 マスが長いので、1 マスにかかる時間が同じになるように速くします。</summary>
		public static float GetItemThrowSpeed(bool diagonal) => ActualMapChipSize * 14f * (diagonal ? Mathf.Sqrt(2f) : 1f);

		/// <summary>画面の設定から、表示の幅と高さとマップチップの大きさを決めます (縦長の画面で、横に既定のマス目数)。</summary>
		public static void ViewSetting(ScreenSetting setting)
		{
			var resolution = setting.ReferenceResolution;
			// Min and max force portrait, so a 1280x720 reference gives width 720 and height 1280.
			var width = Mathf.Min(resolution.x, resolution.y);
			var height = Mathf.Max(resolution.x, resolution.y);
			// A zero or negative width keeps the previous sizes, so the chip size never becomes
			// zero.
			if (width <= 0f)
				return;
			ViewWidth = width;
			ViewHeight = height;
			// Uses the fixed DefaultViewCols. For example, 720 / 8 = 90 per chip, which makes
			// SpriteStudioScale 90 / 40 = 2.25.
			ActualMapChipSize = width / DefaultViewCols;
		}
	}
}
