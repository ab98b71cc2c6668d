/*
 * Builds asset path fragments for a displayed actor by resolving its actor, portrait and facial
 * type in the drama master settings. Each lookup matches by id with FirstOrDefault. The portrait
 * path falls back to portrait id 1 when nothing matches, while the facial path yields null.
 */
using System.Linq;

namespace BrateVo.DotRike
{
    public static class DramaActorDisplayExtensions
    {
        /// <summary>
        /// Returns null when no actor in the settings has the display's actor id.
        /// </summary>
        static DramaActor GetActor(DramaActorDisplay actorDisplay, GameSettingMasterDrama setting)
        {
            return setting.Actors.FirstOrDefault(x => x.Id == actorDisplay.ActorId) ;
        }

        public static string GetPortraitPath(this DramaActorDisplay actorDisplay, GameSettingMasterDrama setting)
        {
            var actor = GetActor(actorDisplay, setting);
            var actorName = actor.Id.ToString("00000");
            var portrait = actor.Portraits?.FirstOrDefault(x => x.Id == actorDisplay.PortraitId);
            // A missing portrait falls back to id 1; for example actor 42 with portrait 5 gives
            // "Actor/00042/005", and with no matching portrait gives "Actor/00042/001".
            var portraitName = (portrait?.Id ?? 1).ToString("000");

            return $"Actor/{actorName}/{portraitName}";
        }

        public static string GetFacialPath(this DramaActorDisplay actorDisplay, GameSettingMasterDrama setting)
        {
            var actor = GetActor(actorDisplay, setting);
            var portrait = actor.Portraits?.FirstOrDefault(x => x.Id == actorDisplay.PortraitId);
            var facialType = portrait?.FacialTypes?.FirstOrDefault(x => x.Id == actorDisplay.FacialId);

            // Null when the portrait or the facial type is not found; otherwise a two-digit id, so
            // 3 becomes "03".
            return facialType?.Id.ToString("00");
        }
    }
}
