/*
 * Decides whether an adventure result's replay can be played and returns the message to show if it
 * cannot. Checks run in order: the file exists, it can be read, it holds both interruption and
 * history data, and its history version equals the app's. The first failing check chooses the
 * message.
 */
using System;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike
{
	/// <summary>冒険の記録のリプレイデータを確かめた結果。Ok でなければ ErrorMessage を見せます。</summary>
	public class ReplayDataFileValidationResult
	{
		public ReplayDataFileValidationResult(bool ok, string errorMessage = null)
		{
			Ok = ok;
			ErrorMessage = errorMessage;
		}

		public bool Ok { get; }

		public string ErrorMessage { get; }
	}

	/// <summary>
	/// 冒険の記録 (AdventureResult) のリプレイデータが再生できるかを確かめます: ファイルがあり、読めて、
	/// 今のアプリのリプレイ形式 (InGame.ReplayBuffer.HistoryVersion) で書かれていること。
	/// </summary>
	public static class ReplayDataFileValidationChecker
	{
		public static ReplayDataFileValidationResult Validate(AdventureResult adventureResult, DungeonModel dungeonModel)
		{
			var storage = dungeonModel.DungeonReplayStorage;
			// The replay file is looked up under a name derived from the result's Date.
			var fileName = DungeonReplayStorage.GetReplayDataFileNamePrefix(adventureResult.Date);
			if (!storage.Exists(fileName))
				return new ReplayDataFileValidationResult(false, TermDefinition.Common.ReplayDataNotFoundErrorMessage);

			DungeonReplayData data;
			try
			{
				data = storage.Read(fileName);
			}
			catch (Exception)
			{
				// Any exception while reading is reported as an old format, not as a missing file.
				return new ReplayDataFileValidationResult(false, TermDefinition.AdventureResultDetailDialog.ReplayDataFormatIsOld);
			}

			// A file that reads but lacks either part gets the same message as a missing file.
			if (data == null || data.InterruptionData == null || data.HistoryData == null)
				return new ReplayDataFileValidationResult(false, TermDefinition.Common.ReplayDataNotFoundErrorMessage);

			var version = data.HistoryData.Version;
			// If the app's HistoryVersion is 3, a file at 2 is reported as old and a file at 4
			// asks for a newer app; only 3 passes.
			if (version < InGame.ReplayBuffer.HistoryVersion)
				return new ReplayDataFileValidationResult(false, TermDefinition.AdventureResultDetailDialog.ReplayDataFormatIsOld);
			if (version > InGame.ReplayBuffer.HistoryVersion)
				return new ReplayDataFileValidationResult(false, TermDefinition.Common.CannotReplayDueToApplicationOldErrorMessage);

			return new ReplayDataFileValidationResult(true);
		}
	}
}
