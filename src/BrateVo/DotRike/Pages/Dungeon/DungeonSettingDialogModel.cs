/*
 * Builds the three setting entries from an option model and changes those options on request. Each
 * label shows the option's current state, so every toggle flips an option and then rebuilds the
 * whole array. The new array reaches the view through the ContentModels notification. Toggles
 * change only the option model in memory; SaveClientConfig persists them.
 */
using System.Collections.Generic;
using System.Linq;

using InGame;
using WelneLio.ComponentModel;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonSettingDialogModel
		: BindableBase
	{
		struct NotifyRecord
		{
			public DungeonSettingContentModel[] ContentModels;
		}

		static readonly System.ComponentModel.PropertyChangedEventArgs ContentModelsProperty = new System.ComponentModel.PropertyChangedEventArgs( "ContentModels" );


		NotifyRecord _value;

		/// <summary>
		/// オプション情報。
		/// </summary>
		BrateVo.DotRike.Game.Children.OptionModel _optionModel;


		public DungeonSettingContentModel[] ContentModels
		{
			get{ return _value.ContentModels; }
			set{ SetProperty( ref _value.ContentModels, value, ContentModelsProperty ); }
		}



		public DungeonSettingDialogModel( BrateVo.DotRike.Game.Children.OptionModel optionModel )
		{
			_optionModel = optionModel;

			// Building here means ContentModels is filled before any view binds to it.
			Invalidate();
		}

		private IEnumerable< DungeonSettingContentModel >
		CreateContentModels()
		{
			// The order of the yields is the order shown: sound, key pad, dash.
			yield return new DungeonSettingContentModel( TermDefinition.DungeonSettingDialog.SoundSetting, DungeonSettingType.Sound );

			// Fills the On or Off text into the label format, based on the current left-hand flag.
			string leftModeSettingLabel =
				string.Format
				(
					TermDefinition.DungeonSettingDialog.LeftHandSetting_LabelFormat,
					_optionModel.IsLeftHanded 
						? TermDefinition.DungeonSettingDialog.LeftHandSetting_On 
						: TermDefinition.DungeonSettingDialog.LeftHandSetting_Off
				);


			yield return new DungeonSettingContentModel( leftModeSettingLabel, DungeonSettingType.KeyPad );

			string dashModeSettingLabel =
				string.Format
				(
					TermDefinition.DungeonSettingDialog.DashSetting_LabelFormat,
					_optionModel.IsDashModeDisabled 
						? TermDefinition.DungeonSettingDialog.DashSetting_Off 			// 無効
						: TermDefinition.DungeonSettingDialog.DashSetting_On 			// 有効
				);


			yield return new DungeonSettingContentModel( dashModeSettingLabel, DungeonSettingType.Dash );
		}

		/// <summary>
		/// 生成＆更新。
		/// </summary>
		private void
		Invalidate()
		{
			// Replaces the array as a whole, and raises the ContentModels change through
			// SetProperty.
			ContentModels 	= CreateContentModels().ToArray();
		}

		/// <summary>
		/// 左手モードの切り替え。
		/// </summary>
		public void ToggleIsLeftHanded()
		{
			// Flips the stored flag and then rebuilds, so the label matches at once; nothing is
			// saved here.
			_optionModel.IsLeftHanded = !_optionModel.IsLeftHanded;

			Invalidate();
		}

		/// <summary>
		/// ダッシュモード
		/// </summary>
		public void ToggleDashMode()
		{
			// Flips the stored flag and then rebuilds, so the dash label reads the new state.
			_optionModel.IsDashModeDisabled = !_optionModel.IsDashModeDisabled;

			Invalidate();
		}

		/// <summary>
		/// 保存。
		/// </summary>
		public void SaveClientConfig()
		{
			// Delegates persistence to the option model.
			_optionModel.SaveClientConfig();
		}
	}
}
