/*
 * Builds an empty Dictionary<int, T> for each listed master record type and hands it to a method
 * that ignores it. The only effect is that each of these closed generic dictionary types is
 * referenced from compiled code. That matters where generic code is compiled ahead of time.
 */
using System.Collections.Generic;
using GeneratedCommon;

namespace AotDummy.MasterRepository
{
	public class AotDummy
	{
		/// <summary>
		/// With one argument, each call resolves to the object overload below, so every dictionary
		/// is discarded at once. A master type left off this list gets no such reference here.
		/// </summary>
		public static void Dummy ()
		{
			Dummy (new Dictionary <int, BrateVo.DotRike.AliasMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.BonusAbilityLotteryMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.CharacterMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.DramaMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.DungeonMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.EnemyDropItemMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.EnemyMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.ExpeditionMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.FixedFloorMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.FloorEnemyMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.FloorItemMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.FloorMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.FloorSettingMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.FloorTrapMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.GameSettingMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.GiftMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.HelpMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.ItemGuideMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.ItemMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.LanguageMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.PlayerExpMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.ProductMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.ShopMaster> ());
			Dummy (new Dictionary <int, BrateVo.DotRike.TermDefinitionMaster> ());
            Dummy(new Dictionary<int, BrateVo.DotRike.TipsMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.TrapMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.GalleryMaster>());
        }

		/// <summary>
		/// Taking object lets this single overload accept every dictionary type. The body does
		/// nothing.
		/// </summary>
		static void Dummy (object x)
		{
		}
	}
}
