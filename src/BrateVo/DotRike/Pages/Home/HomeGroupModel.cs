/*
 * Creates the home page model and the dungeon group models that can be entered from home. Each
 * model is built over the single GameModel held here. The overloads map to a normal run, a replay,
 * a JSON replay, an expedition result, the opening and the ending.
 */
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages.Dungeon;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// "Home" のページグループのモデル。ホーム画面のモデルを作り、ホームから始めるダンジョンのグループモデルを作ります。
	/// </summary>
	public class HomeGroupModel
	{
		readonly GameModel _game;

		public HomeGroupModel(GameModel gameModel)
		{
			_game = gameModel;
		}

		public HomePageModel GetHome()
		{
			return new HomePageModel(_game);
		}

		/// <summary>
		/// The game model is shared by every created model, so they all see the same game state.
		/// </summary>
		public DungeonGroupModel CreateDungeonGroupModel(int dungeonMasterId, int characterMasterId, int selectedFloorNumber, int playerLevel)
		{
			return new DungeonGroupModel(_game, dungeonMasterId, characterMasterId, selectedFloorNumber, playerLevel);
		}

		public DungeonGroupModel CreateDungeonGroupModel(AdventureResult adventureResult)
		{
			return new DungeonGroupModel(_game, adventureResult);
		}

		public DungeonGroupModel CreateDungeonGroupModel(string dungeonReplayDataJson)
		{
			return new DungeonGroupModel(_game, dungeonReplayDataJson);
		}

		public DungeonGroupModel CreateDungeonGroupModel(ExpeditionResult expeditionResult)
		{
			return new DungeonGroupModel(_game, expeditionResult);
		}

		/// <summary>
		/// The opening and ending models come from static factories on DungeonGroupModel rather
		/// than from its constructors.
		/// </summary>
		public DungeonGroupModel CreateOpeningDungeonGroupModel()
		{
			return DungeonGroupModel.CreateModelForOpening(_game);
		}

		/// <summary>エンディング: 最後に選んだキャラクターで見ます。</summary>
		public DungeonGroupModel CreateEndigDungeonGroupModel()
		{
			return DungeonGroupModel.CreateModelForEnding(_game, _game.CharacterModel.LatestSelectedCharacterId);
		}
	}
}
