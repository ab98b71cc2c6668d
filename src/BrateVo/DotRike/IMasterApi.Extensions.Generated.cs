using SystemAsync = System.Threading.Tasks;
using GeneratedCommon.Serialization;



namespace BrateVo.DotRike
{
    /// <summary>
    /// <see cref="IMasterApi"/>の拡張メソッド群です。
    /// </summary>
    public static class IMasterApiExtensions
    {
        /// <summary>
        /// アライアス(Alias)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetAliasMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetAliasMastersResponse> GetAliasMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetAliasMastersAsync(new GetAliasMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// ガチャ(BonusLottery)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetBonusAbilityLotteryMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetBonusAbilityLotteryMastersAsync(new GetBonusAbilityLotteryMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// キャラ(Character)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetCharacterMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetCharacterMastersResponse> GetCharacterMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetCharacterMastersAsync(new GetCharacterMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// ドラマ(Drama)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetDramaMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetDramaMastersResponse> GetDramaMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetDramaMastersAsync(new GetDramaMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// ダンジョン(Dungeon)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetDungeonMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetDungeonMastersResponse> GetDungeonMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetDungeonMastersAsync(new GetDungeonMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// 敵を倒した際のドロップアイテム抽選(EnemyDropItem)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetEnemyDropItemMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetEnemyDropItemMastersAsync(new GetEnemyDropItemMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// 敵キャラ(Enemy)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetEnemyMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetEnemyMastersResponse> GetEnemyMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetEnemyMastersAsync(new GetEnemyMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// 探索(Expedition)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetExpeditionMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetExpeditionMastersAsync(new GetExpeditionMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// 固定フロア(FixedFloor)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetFixedFloorMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetFixedFloorMastersAsync(new GetFixedFloorMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// フロア内の敵配置(FloorEnemy)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetFloorEnemyMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetFloorEnemyMastersAsync(new GetFloorEnemyMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// フロア内のアイテム配置(FloorItem)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetFloorItemMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetFloorItemMastersAsync(new GetFloorItemMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// フロア(Floor)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetFloorMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetFloorMastersResponse> GetFloorMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetFloorMastersAsync(new GetFloorMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// ダンジョンのフロア設定(FloorSetting)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetFloorSettingMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetFloorSettingMastersAsync(new GetFloorSettingMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// フロア内のトラップ配置(FloorTrap)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetFloorTrapMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetFloorTrapMastersAsync(new GetFloorTrapMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// ゲーム設定(GameSetting)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetGameSettingMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetGameSettingMastersAsync(new GetGameSettingMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// プレゼント(Gift)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetGiftMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetGiftMastersResponse> GetGiftMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetGiftMastersAsync(new GetGiftMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// ヘルプ(HelpMaster)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetHelpMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetHelpMastersResponse> GetHelpMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetHelpMastersAsync(new GetHelpMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// アイテム図鑑(ItemGuide)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetItemGuideMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetItemGuideMastersAsync(new GetItemGuideMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// アイテム(Item)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetItemMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetItemMastersResponse> GetItemMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetItemMastersAsync(new GetItemMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// 言語説明文(LanguageMaster)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetLanguageMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetLanguageMastersResponse> GetLanguageMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetLanguageMastersAsync(new GetLanguageMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// プレイヤー経験値テーブル(PlayerExp)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetPlayerExpMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetPlayerExpMastersAsync(new GetPlayerExpMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// 商品(Product)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetProductMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetProductMastersResponse> GetProductMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetProductMastersAsync(new GetProductMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// ショップ(Shop)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetShopMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetShopMastersResponse> GetShopMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetShopMastersAsync(new GetShopMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// 用語定義(TermDefinition)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetTermDefinitionMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetTermDefinitionMastersAsync(new GetTermDefinitionMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// ヒント(TipsMaster)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetTipsMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetTipsMastersResponse> GetTipsMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetTipsMastersAsync(new GetTipsMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// トラップ(TrapMaster)マスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetTrapMastersResponse"/> を返す <see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetTrapMastersResponse> GetTrapMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetTrapMastersAsync(new GetTrapMastersRequest(
                option: option
            ), ct);

        /// <summary>
        /// 図鑑(Gallery)のマスターを取得します。
        /// </summary>
        /// <param name="api"><see cref="IMasterApi"/>実装</param>
        /// <param name="option">スキーマオプション</param>
        /// <param name="ct"><see cref="System.Threading.CancellationToken"/></param>
        /// <returns><see cref="GetGalleryMastersResponse"/>を返す<see cref="SystemAsync.Task" /></returns>
        public static SystemAsync.Task<GetGalleryMastersResponse> GetGalleryMastersAsync(
            this IMasterApi api,
            GetMastersOption option = default(GetMastersOption),
            System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
            => api.GetGalleryMastersAsync(new GetGalleryMastersRequest(
                option: option
            ), ct);


    }
}
