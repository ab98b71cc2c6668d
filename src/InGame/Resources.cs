/*
 * Central table of asset path strings. Each BundlePath method returns the resource path for a
 * prefab, image or SpriteStudio animation, building numbered names with zero padding. No loading
 * happens here; callers pass the string to a loader. GetStatusIcon returns null for statuses it
 * does not list. GetDummySprite and GetWhite return the same path.
 */
using System.Runtime.CompilerServices;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public static class BundlePath
    {
        public static string GetDebugLine()
        {
            return "Prefabs/Debug/DebugLine";
        }

        public static string GetDummySprite()
        {
            // Returns the same path as GetWhite.
            return "Prefabs/Dummy/white";
        }

        public static string GetWhite()
        {
            return "Prefabs/Dummy/white";
        }

        public static string GetBlack40x40()
        {
            return "Prefabs/Spotlight/black40x40";
        }

        public static string GetRoomMask()
        {
            return "Prefabs/Spotlight/RoomMask";
        }

        public static string GetSpotlight()
        {
            return "Prefabs/Spotlight/Spotlight";
        }

        public static string GetMapChipPrefab()
        {
            return "Prefabs/MapChip/mapchip";
        }

        public static string GetMapChipTorchPrefab()
        {
            return "Prefabs/MapChip/mapchipTorch";
        }

        public static string GetMapChipRemainsBgPrefab()
        {
            return "Prefabs/MapChip/mapchipset_06_bg";
        }

        public static string GetTorchAnimationClip(int id)
        {
            // The id is padded to two digits, so 6 gives Images/Floor/mapchipset_06_torch.
            // GetMapChipSet uses the same numbering without the suffix.
            return string.Format("Images/Floor/mapchipset_{0:D2}_torch", id);
        }

        public static string GetMapChipSet(int id)
        {
            return string.Format("Images/Floor/mapchipset_{0:D2}", id);
        }

        public static string GetHeaderCharacterImagePath(int imageId)
        {
            return string.Format("Images/Character/Header/{0:D2}", imageId);
        }

        public static string GetMenuIconCharacterImagePath(int imageId)
        {
            return string.Format("Images/Character/MenuIcon/{0:D2}", imageId);
        }

        public static string GetExpeditionImagePath(int imageId)
        {
            // Five-digit padding: 42 gives Images/Expedition/00042. GetThumbnailImagePath pads the
            // same way.
            return string.Format("Images/Expedition/{0:D5}", imageId);
        }

        public static string GetGalleryThumbnailImagePath()
        {
            // string.Format with no arguments returns its text unchanged, so this path is fixed.
            return string.Format("Images/Gallery/GalleryThumbnailAtlas");
        }

        public static string GetThumbnailImagePath(int imageId)
        {
            return string.Format("Images/Thumbnail/{0:D5}", imageId);
        }

        public static string GetStatusIcon(StatusType statusType)
        {
            const string root = "SpriteStudio/effect_status/Prefab/";
            // Several statuses share an effect. Sleep, Paralysis and Poison all use the sleep
            // effect, Pterrorism uses the poison effect and Sight uses the eyewash effect.
            switch (statusType)
            {
            case StatusType.Sleep:
            case StatusType.Paralysis:
            case StatusType.Poison:
                return root + "effect_status_sleep";

            case StatusType.Confusion:
                return root + "effect_status_confusion";

            case StatusType.Blindness:
                return root + "effect_status_blindness";

            case StatusType.Fast:
                return root + "effect_status_fast";

            case StatusType.Slow:
                return root + "effect_status_slow";

            case StatusType.Seal:
                return root + "effect_status_seal";

            case StatusType.Pterrorism:
                return root + "effect_status_poison";

            case StatusType.Sight:
                return root + "effect_status_eyewash";

            case StatusType.Invincible:
                return root + "effect_status_invincible";

            case StatusType.Crystal:
                return root + "effect_status_crystal";

            default:
                // Any other status has no icon and yields null, which callers must check before
                // loading.
                return null;
            }
        }

        // デジットのプレハブを取得
        public static string GetPopupDigit(int digit, PopupFontColor fontColor)
        {
            // Only a single decimal digit, 0 through 9, is accepted.
            Assert.IsTrue(0 <= digit && digit < 10);

            string collat = string.Empty;
            switch (fontColor)
            {
            case PopupFontColor.Blue:
            // Blue and any color not listed share the b suffix.
            default:
                collat = "b";
                break;

            case PopupFontColor.Green:
                collat = "g";
                break;

            case PopupFontColor.Red:
                collat = "r";
                break;

            case PopupFontColor.White:
                collat = "w";
                break;

            case PopupFontColor.Yellow:
                collat = "y";
                break;
            }
            // For example, Red with digit 7 gives Prefabs/Digits/damage_fig_r7.
            return string.Format("Prefabs/Digits/damage_fig_{0}{1}", collat, digit);
        }

        // 「ミス」など
        public static string GetPopupMiss()
        {
            return "Prefabs/Floor/damage_fig_miss";
        }

        public static string GetPopupResist()
        {
            return "Prefabs/Floor/damage_fig_resist";
        }

        public static string GetPopupCritical()
        {
            return "Prefabs/Floor/damage_fig_critical";
        }

        public static string GetArrow(int no)
        {
            return string.Format("Prefabs/Arrow/item_arrow_{0:D2}", no);
        }

        public static string GetDramaView()
        {
            return "Prefabs/UI/DramaView";
        }

        public static string GetPlayerCharacter(int characterIndex)
        {
            // Indices of 100 or more use five-digit padding in the folder, prefab and name parts,
            // so 123 gives SpriteStudio/player_00123/Prefab/player_00123_player_00123. Smaller
            // indices use two digits, so 7 gives player_07.
            if (characterIndex >= 100)
            {
                return string.Format("SpriteStudio/player_{0:D5}/Prefab/player_{0:D5}_player_{0:D5}", characterIndex);
            }
            return string.Format("SpriteStudio/player_{0:D2}/Prefab/player_{0:D2}_player_{0:D2}", characterIndex);
        }

        public static string GetMapobjCursorTurn()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_cursor_turn";
        }

        public static string GetMapobjCharShadow()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_char_shadow";
        }

        public static string GetEnemyCharacter(int imageId)
        {
            // Same threshold of 100 as GetPlayerCharacter: 5 becomes enemy_05, and 150 becomes
            // enemy_00150.
            if (imageId >= 100)
            {
                return string.Format("SpriteStudio/enemy_{0:D5}/Prefab/enemy_{0:D5}_enemy_{0:D5}", imageId);
            }
            return string.Format("SpriteStudio/enemy_{0:D2}/Prefab/enemy_{0:D2}_enemy_{0:D2}", imageId);
        }

        public static string GetNpcCharacter(int imageId)
        {
            // D2 is only a minimum width, so ids of 100 or more print with three digits, such as
            // npc_100, instead of switching to five.
            return string.Format("SpriteStudio/npc_{0:D2}/Prefab/npc_{0:D2}_npc_{0:D2}", imageId);
        }

        public static string GetTrap(string name)
        {
            // The name is appended exactly as given after mapobj_trap_.
            return string.Format("SpriteStudio/mapobj/Prefab/mapobj_trap_{0}", name);
        }

        public static string GetStairsInBottomFloor()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_exit";
        }

        public static string GetCrystalAppear()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_exit_appear";
        }

        public static string GetTreasureBox(int imageId)
        {
            // The image id is padded to two digits, so 3 gives mapobj_treasurebox_03.
            return string.Format("SpriteStudio/mapobj/Prefab/mapobj_treasurebox_{0:D2}", imageId);
        }

        public static string GetTreasureBoxKirakira()
        {
            return "SpriteStudio/mapobj/Prefab/mapobj_treasurebox_kirakira";
        }

        public static string GetItemLayer()
        {
            return "Prefabs/Layer/ItemLayer";
        }

        public static string GetMapLayer()
        {
            return "Prefabs/Layer/MapLayer";
        }

        public static string GetMinimapLayer()
        {
            return "Prefabs/Layer/MinimapLayer";
        }

        public static string GetSpotlightLayer()
        {
            return "Prefabs/Layer/SpotlightLayer";
        }

        public static string GetTutorialNavigationPrefabPath()
        {
            return "Prefabs/UI/TutorialNavigation";
        }
    }
}
