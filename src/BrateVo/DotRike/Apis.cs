/*
 * Declares the async client API contracts. IMasterApi fetches master tables, and every method has
 * its own request and response types named after its table. IStartupApi fetches the server URL and
 * the resource settings, each with a request argument. IInitApi fetches the server time and the
 * master version and takes no request. Every method takes an optional CancellationToken, so
 * callers can leave it out. Null is an empty class for requests or notifications that carry no
 * data.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.DotRike
{
	/// <summary>マスタを取得する API です (実装: <see cref="InitApi"/>)。</summary>
	public interface IMasterApi
	{
		/// <summary>
		/// In each method, the request and response types share the table name in their
		/// Get...Request and Get...Response names.
		/// </summary>
		Task<GetAliasMastersResponse> GetAliasMastersAsync(GetAliasMastersRequest arg, CancellationToken ct = default);
		Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(GetBonusAbilityLotteryMastersRequest arg, CancellationToken ct = default);
		Task<GetCharacterMastersResponse> GetCharacterMastersAsync(GetCharacterMastersRequest arg, CancellationToken ct = default);
		Task<GetDramaMastersResponse> GetDramaMastersAsync(GetDramaMastersRequest arg, CancellationToken ct = default);
		Task<GetDungeonMastersResponse> GetDungeonMastersAsync(GetDungeonMastersRequest arg, CancellationToken ct = default);
		Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(GetEnemyDropItemMastersRequest arg, CancellationToken ct = default);
		Task<GetEnemyMastersResponse> GetEnemyMastersAsync(GetEnemyMastersRequest arg, CancellationToken ct = default);
		Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(GetExpeditionMastersRequest arg, CancellationToken ct = default);
		Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(GetFixedFloorMastersRequest arg, CancellationToken ct = default);
		Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(GetFloorEnemyMastersRequest arg, CancellationToken ct = default);
		Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(GetFloorItemMastersRequest arg, CancellationToken ct = default);
		Task<GetFloorMastersResponse> GetFloorMastersAsync(GetFloorMastersRequest arg, CancellationToken ct = default);
		Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(GetFloorSettingMastersRequest arg, CancellationToken ct = default);
		Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(GetFloorTrapMastersRequest arg, CancellationToken ct = default);
		Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(GetGameSettingMastersRequest arg, CancellationToken ct = default);
		Task<GetGiftMastersResponse> GetGiftMastersAsync(GetGiftMastersRequest arg, CancellationToken ct = default);
		Task<GetHelpMastersResponse> GetHelpMastersAsync(GetHelpMastersRequest arg, CancellationToken ct = default);
		Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(GetItemGuideMastersRequest arg, CancellationToken ct = default);
		Task<GetItemMastersResponse> GetItemMastersAsync(GetItemMastersRequest arg, CancellationToken ct = default);
		Task<GetLanguageMastersResponse> GetLanguageMastersAsync(GetLanguageMastersRequest arg, CancellationToken ct = default);
		Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(GetPlayerExpMastersRequest arg, CancellationToken ct = default);
		Task<GetProductMastersResponse> GetProductMastersAsync(GetProductMastersRequest arg, CancellationToken ct = default);
		Task<GetShopMastersResponse> GetShopMastersAsync(GetShopMastersRequest arg, CancellationToken ct = default);
		Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(GetTermDefinitionMastersRequest arg, CancellationToken ct = default);
		Task<GetTipsMastersResponse> GetTipsMastersAsync(GetTipsMastersRequest arg, CancellationToken ct = default);
		Task<GetTrapMastersResponse> GetTrapMastersAsync(GetTrapMastersRequest arg, CancellationToken ct = default);
		Task<GetGalleryMastersResponse> GetGalleryMastersAsync(GetGalleryMastersRequest arg, CancellationToken ct = default);
	}

	/// <summary>接続先と資源の設定を取得する API です。</summary>
	public interface IStartupApi
	{
		/// <summary>
		/// Both methods take a request object, unlike the parameterless IInitApi calls.
		/// </summary>
		Task<GetServerUrlResponse> GetServerUrlAsync(GetServerUrlRequest arg, CancellationToken ct = default);
		Task<GetResourceSettingResponse> GetResourceSettingAsync(GetResourceSettingRequest arg, CancellationToken ct = default);
	}

	/// <summary>起動時に時刻とマスタの版を取得する API です。</summary>
	public interface IInitApi
	{
		/// <summary>
		/// Takes only the token; there is no request type.
		/// </summary>
		Task<GetDateTimeNowResponse> GetDateTimeNowAsync(CancellationToken ct = default);
		Task<GetMasterVersionResponse> GetMasterVersionAsync(CancellationToken ct = default);
	}

	/// <summary>値を持たない要求や通知の型です。</summary>
	public sealed class Null
	{
	}
}
