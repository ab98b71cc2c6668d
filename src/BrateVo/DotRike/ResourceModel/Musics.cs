/*
 * Defines the game's background music as fixed playlists and maps dungeon BGM kinds to them. The
 * static constructor builds eleven playlists once. Each is in the BGM category and holds a single
 * track loaded from under the "Musics/" prefix at volume 0.4, with LoopCount.Infinity. GetPlayList
 * serves the eight dungeon entries. Title, home and enemy-house music are reached only through
 * their public fields, along with the public castle-2 and boss fields.
 */
using WelneLio.Audio;
using System;

namespace BrateVo.DotRike.ResourceModel
{
    /// <summary>
    /// ゲームで再生するBGMの定義を管理します。
    /// </summary>
    public class Musics
    {
        /// <summary>
        /// Joined directly to each file name, so it must keep its trailing slash; "SatanStage_1"
        /// becomes "Musics/SatanStage_1".
        /// </summary>
        private const string RootPath = "Musics/";

        /// <summary>
        /// BGMの音量。
        /// </summary>
        private const float Volume = 0.4f;

        /// <summary>
        /// 平原ダンジョンBGM。
        /// </summary>
        private static readonly IPlayList BgmNormal;

        /// <summary>
        /// 雪原ダンジョンBGM。
        /// </summary>
        private static readonly IPlayList BgmIce;

        /// <summary>
        /// 火山ダンジョンBGM。
        /// </summary>
        private static readonly IPlayList BgmVolcano;

        /// <summary>
        /// 森ダンジョンBGM。
        /// </summary>
        private static readonly IPlayList BgmForest;

        /// <summary>
        /// 廃墟ダンジョンBGM。
        /// </summary>
        private static readonly IPlayList BgmRemains;

        /// <summary>
        /// 魔王城1 BGM。
        /// </summary>
        private static readonly IPlayList BgmSatanCastle1;

        /// <summary>
        /// 魔王城2 BGM。
        /// </summary>
        public static readonly IPlayList BgmSatanCastle2;

        /// <summary>
        /// ボスフロアBGM。
        /// </summary>
        public static readonly IPlayList BgmBoss;

        /// <summary>
        /// エネミーハウスBGM。
        /// </summary>
        public static readonly IPlayList BgmEnemyHouse;

        /// <summary>
        /// タイトルBGM。
        /// </summary>
        public static readonly IPlayList BgmTitle;

        /// <summary>
        /// ホームBGM。
        /// </summary>
        public static readonly IPlayList BgmHome;

        /// <summary>
        /// Initializes the <see cref="Musics"/> class.
        /// </summary>
        static Musics()
        {
            // Runs once, before the first access to any member of Musics. The readonly fields can
            // be assigned only here, so every caller shares the same playlist instances.
            BgmNormal = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmNormal",
                Tracks = { new Track($"{RootPath}20170429_DotRike_1st_Dungeon", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };

            BgmIce = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmIce",
                Tracks = { new Track($"{RootPath}20170614_DotRike_Ice", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };
            BgmVolcano = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmVolcano",
                Tracks = { new Track($"{RootPath}20170615_DotRike_Volcano", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };
            BgmForest = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmForest",
                Tracks = { new Track($"{RootPath}20170829_DotLike_Dungeon2", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };
            BgmRemains = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmRemains",
                Tracks = { new Track($"{RootPath}20171118_DotRike_Remains", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };
            BgmSatanCastle1 = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmSatanCastle1",
                Tracks = { new Track($"{RootPath}SatanStage_1", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };
            // Unlike castle 1, this field is public, so callers can play it directly as well as
            // through GetPlayList.
            BgmSatanCastle2 = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmSatanCastle2",
                Tracks = { new Track($"{RootPath}SatanStage_2", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };

            // Public, and also returned by GetPlayList for DungeonBgmType.Boss.
            BgmBoss = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmBoss",
                Tracks = { new Track($"{RootPath}20180325_DotRike_Boss", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };

            // GetPlayList never returns this playlist; callers reach it only through the field.
            BgmEnemyHouse = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmEnemyHouse",
                Tracks = { new Track($"{RootPath}20170830_DotLike_MonsterHouse", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };

            // Like the home playlist, this has no DungeonBgmType case and is used only through its
            // field.
            BgmTitle = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmTitle",
                Tracks = { new Track($"{RootPath}20170606_DotRike_Title", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };

            BgmHome = new PlayList(AudioCategories.Bgm)
            {
                Name = "BgmHome",
                Tracks = { new Track($"{RootPath}20170612_DotRike_Home", Volume, TimeSpan.Zero, LoopCount.Infinity) },
            };
        }

        /// <summary>
        /// ダンジョンのBGM種類を指定して、プレイリストを取得する。
        /// </summary>
        public static IPlayList GetPlayList(DungeonBgmType bgmType)
        {
            // Returns the shared instance, so the result is never null while the static
            // constructor has succeeded.
            switch (bgmType)
            {
                // Default shares the Field branch, so any value without its own case gets the
                // plains playlist instead of null. For example, an out-of-range cast such as
                // (DungeonBgmType)99 returns BgmNormal.
                default:
                case DungeonBgmType.Field:
                    return BgmNormal;
                case DungeonBgmType.Ice:
                    return BgmIce;
                case DungeonBgmType.Volcano:
                    return BgmVolcano;
                case DungeonBgmType.Forest:
                    return BgmForest;
                case DungeonBgmType.Remains:
                    return BgmRemains;
                case DungeonBgmType.SatanCastle1:
                    return BgmSatanCastle1;
                case DungeonBgmType.SatanCastle2:
                    return BgmSatanCastle2;
                case DungeonBgmType.Boss:
                    return BgmBoss;
            }
        }
    }
}
