/*
 * Holds fixed help and tips identifiers for game events. It also maps status types and map tips
 * numbers into their own id ranges, 3000 and 4000.
 */
using System;

namespace BrateVo.DotRike
{
    public static class HelpIdGetter
    {
        public const int UnidentifiedItemGot = 1;
        public const int HomePageEntered = 2000;
        public const int HomePageDungeonSelectionDialogOpened = 2001;
        public const int HomePageItemSelectionDialogOpened = 2002;
        public const int HomePageExpeditionDialogOpened = 2003;
        public const int HomePageMemoryDialogOpened = 2004;
        public const int HomePageShopDialogOpened = 2005;
        public const int HomePageOptionMenuDialogOpened = 2006;
        public const int HomePageFairyTapped = 2007;
        public const int HomePageSupportMenuDialogOpened = 2008;
        public const int PlayerDiedInTutorial = 5002;
        public const int PlayerDied = 5003;
        public const int EnemyHouseEntered = 5005;
        public const int PlayerHpAlert = 5013;
        public const int PlayerSatietyAlert = 5014;
        public const int TrapFired = 5015;
        public const int DashButtonPressed = 5016;
        public const int PlayerDiedAndReviveInTutorial = 5017;
        public const int PlayerLevelup = 5018;
        public const int StartDungeonFromCheckpoint = 7100;
        public const int NotesOnStartDungeonFromCheckpoint = 7200;

        public const int WitchEventInDevilFloor = 8000;
        public const int WitchEventInDevilDragonFloorFirstTime = 8001;
        public const int WitchEventInDevilDragonFloor = 8002;

        public static int ToHelpId(StatusType statusType)
        {
            // The base-2 logarithm is truncated by the int cast, so a single-bit status value 4
            // gives 2 and help id 3002. Each status bit therefore gets its own id from 3000
            // upward.
            var logN = (int)Math.Log((int)statusType, 2);
            return 3000 + logN;
        }

        public static int ToFixedMapTipsId(int tipsIdInTiled)
        {
            // Shifts a tips number from the map file into the 4000 range, so map tip 5 becomes
            // 4005.
            return 4000 + tipsIdInTiled;
        }
    }
}
