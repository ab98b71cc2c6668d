/*
 * Maps the shared platform enum to store names and picks per-platform IDs. CurrentPlatformType
 * reads the running Unity platform, and CurrentPlatformId uses it to take the matching entry's
 * ItemId from a PlatformId array, returning null when the array is null or has no entry for this
 * platform.
 */
using System.Linq;
using GeneratedCommon.Data;
using UnityEngine;
namespace BrateVo.DotRike
{
    public static class ClientPlatformTypeExtensions
    {
        /// <summary>
        /// Gives the store name used when registering product IDs; platforms other than GooglePlay
        /// and AppStore yield null.
        /// </summary>
        public static string ToUnityPlatformName(this ClientPlatformType clientPlatformType)
        {
            switch (clientPlatformType)
            {
                case ClientPlatformType.GooglePlay:
                    return "GooglePlay";
                case ClientPlatformType.AppStore:
                    return "AppleAppStore";
                default:
                    return null;
            }
        }

        public static ClientPlatformType CurrentPlatformType
        {
            get {
                // Any runtime not listed here, including desktop players, falls back to Editor.
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return ClientPlatformType.GooglePlay;
                    case RuntimePlatform.IPhonePlayer:
                        return ClientPlatformType.AppStore;
                    case RuntimePlatform.WebGLPlayer:
                        return ClientPlatformType.Standalone;
                    default:
                        return ClientPlatformType.Editor;
                }
            }
        }

        public static string CurrentPlatformId(this PlatformId[] platformIds)
        {
            if (platformIds == null)
            {
                return null;
            }

            // If several entries share the platform, the first one wins.
            var platformID = platformIds.FirstOrDefault(x => x.Platform == CurrentPlatformType);
            if (platformID == null)
            {
                return null;
            }

            return platformID.ItemId;
        }
    }
}
