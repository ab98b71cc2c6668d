/*
 * Wraps an ApiClientBase as a typed client for the /Master and /Startup endpoints and lets tests
 * swap in scripted responses. Each endpoint method passes a fixed method-name string and relative
 * URL to Post, which calls PostInternal. PostInternal publishes a Requesting message, yields to
 * the thread pool, checks cancellation, awaits the client's Post, may update the base URL from the
 * response, and in its finally block publishes Responded. Each Register…Mock method installs a
 * handler on the client only when it is a DummyApiClient, under the same name string its endpoint
 * sends. The client, both subjects and the semaphore are shared by every call on an instance.
 */
using System;
using GeneratedCommon;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Threading;
using GeneratedCommon.Reflection;
using GeneratedCommon.Api;


namespace BrateVo.DotRike
{
    /// <summary>
    /// Every call from this class reaches the server through PostInternal, so the hooks,
    /// cancellation check and base-URL update there apply to all endpoints alike.
    /// </summary>
    public class InitApi : IMasterApi, IInitApi, IMessageChannel, IStartupApi, IDisposable
    {
        /// <summary>
        /// Owned by this instance: Dispose disposes it. Mock registration acts only when it is a
        /// DummyApiClient, and base-URL updates act only when it is a
        /// GeneratedCommon.Api.ApiClient.
        /// </summary>
        private readonly ApiClientBase _client;
        /// <summary>
        /// When true, Requesting observers run on a thread-pool task alongside the server call.
        /// When false, they run inline before the call starts.
        /// </summary>
        private readonly bool _usesAsyncEvent;
        /// <summary>
        /// Taken only by exclusive calls. It may be passed in so several instances can share it.
        /// </summary>
        private readonly SemaphoreSlim _lock;

    

    /// <summary>
    /// Does nothing unless the client is a DummyApiClient. That makes registering mocks against a
    /// real client a silent no-op.
    /// </summary>
    public void RegisterGetAliasMastersMock( Func<GetAliasMastersRequest, Task<GetAliasMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        // The name string here matches the methodName that GetAliasMastersAsync passes to Post,
        // which pairs the handler with that endpoint. The lambda ignores its type arguments tReq
        // and tRes.
        client.AddDummyLogic("GetAliasMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            // The untyped request is cast back to the endpoint's request type. A request of
            // another type throws InvalidCastException here.
            var res = await f((GetAliasMastersRequest)req);
            // A null result from the mock stays null. Any other result is passed through DeepClone
            // before it is returned.
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Non-secure and non-exclusive, like every endpoint in this class, so calls may overlap and
    /// _lock is not taken.
    /// </summary>
    public Task<GetAliasMastersResponse> GetAliasMastersAsync(GetAliasMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetAliasMastersRequest, GetAliasMastersResponse>("GetAliasMasters", "/Master/getAliasMasters", arg, false, ct);
    }

    /// <summary>
    /// Same pattern as the mock above, keyed by "GetBonusAbilityLotteryMasters".
    /// </summary>
    public void RegisterGetBonusAbilityLotteryMastersMock( Func<GetBonusAbilityLotteryMastersRequest, Task<GetBonusAbilityLotteryMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetBonusAbilityLotteryMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetBonusAbilityLotteryMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getBonusAbilityLotteryMasters under the name its mock is registered with.
    /// </summary>
    public Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(GetBonusAbilityLotteryMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetBonusAbilityLotteryMastersRequest, GetBonusAbilityLotteryMastersResponse>("GetBonusAbilityLotteryMasters", "/Master/getBonusAbilityLotteryMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetCharacterMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetCharacterMastersMock( Func<GetCharacterMastersRequest, Task<GetCharacterMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetCharacterMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetCharacterMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getCharacterMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetCharacterMastersResponse> GetCharacterMastersAsync(GetCharacterMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetCharacterMastersRequest, GetCharacterMastersResponse>("GetCharacterMasters", "/Master/getCharacterMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetDramaMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetDramaMastersMock( Func<GetDramaMastersRequest, Task<GetDramaMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetDramaMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetDramaMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getDramaMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetDramaMastersResponse> GetDramaMastersAsync(GetDramaMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetDramaMastersRequest, GetDramaMastersResponse>("GetDramaMasters", "/Master/getDramaMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetDungeonMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetDungeonMastersMock( Func<GetDungeonMastersRequest, Task<GetDungeonMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetDungeonMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetDungeonMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getDungeonMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetDungeonMastersResponse> GetDungeonMastersAsync(GetDungeonMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetDungeonMastersRequest, GetDungeonMastersResponse>("GetDungeonMasters", "/Master/getDungeonMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetEnemyDropItemMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetEnemyDropItemMastersMock( Func<GetEnemyDropItemMastersRequest, Task<GetEnemyDropItemMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetEnemyDropItemMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetEnemyDropItemMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getEnemyDropItemMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(GetEnemyDropItemMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetEnemyDropItemMastersRequest, GetEnemyDropItemMastersResponse>("GetEnemyDropItemMasters", "/Master/getEnemyDropItemMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetEnemyMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetEnemyMastersMock( Func<GetEnemyMastersRequest, Task<GetEnemyMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetEnemyMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetEnemyMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getEnemyMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetEnemyMastersResponse> GetEnemyMastersAsync(GetEnemyMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetEnemyMastersRequest, GetEnemyMastersResponse>("GetEnemyMasters", "/Master/getEnemyMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetExpeditionMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetExpeditionMastersMock( Func<GetExpeditionMastersRequest, Task<GetExpeditionMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetExpeditionMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetExpeditionMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getExpeditionMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(GetExpeditionMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetExpeditionMastersRequest, GetExpeditionMastersResponse>("GetExpeditionMasters", "/Master/getExpeditionMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetFixedFloorMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetFixedFloorMastersMock( Func<GetFixedFloorMastersRequest, Task<GetFixedFloorMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetFixedFloorMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetFixedFloorMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getFixedFloorMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(GetFixedFloorMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetFixedFloorMastersRequest, GetFixedFloorMastersResponse>("GetFixedFloorMasters", "/Master/getFixedFloorMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetFloorEnemyMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetFloorEnemyMastersMock( Func<GetFloorEnemyMastersRequest, Task<GetFloorEnemyMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetFloorEnemyMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetFloorEnemyMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getFloorEnemyMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(GetFloorEnemyMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetFloorEnemyMastersRequest, GetFloorEnemyMastersResponse>("GetFloorEnemyMasters", "/Master/getFloorEnemyMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetFloorItemMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetFloorItemMastersMock( Func<GetFloorItemMastersRequest, Task<GetFloorItemMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetFloorItemMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetFloorItemMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getFloorItemMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(GetFloorItemMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetFloorItemMastersRequest, GetFloorItemMastersResponse>("GetFloorItemMasters", "/Master/getFloorItemMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetFloorMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetFloorMastersMock( Func<GetFloorMastersRequest, Task<GetFloorMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetFloorMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetFloorMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getFloorMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetFloorMastersResponse> GetFloorMastersAsync(GetFloorMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetFloorMastersRequest, GetFloorMastersResponse>("GetFloorMasters", "/Master/getFloorMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetFloorSettingMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetFloorSettingMastersMock( Func<GetFloorSettingMastersRequest, Task<GetFloorSettingMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetFloorSettingMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetFloorSettingMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getFloorSettingMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(GetFloorSettingMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetFloorSettingMastersRequest, GetFloorSettingMastersResponse>("GetFloorSettingMasters", "/Master/getFloorSettingMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetFloorTrapMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetFloorTrapMastersMock( Func<GetFloorTrapMastersRequest, Task<GetFloorTrapMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetFloorTrapMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetFloorTrapMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getFloorTrapMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(GetFloorTrapMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetFloorTrapMastersRequest, GetFloorTrapMastersResponse>("GetFloorTrapMasters", "/Master/getFloorTrapMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetGameSettingMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetGameSettingMastersMock( Func<GetGameSettingMastersRequest, Task<GetGameSettingMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetGameSettingMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetGameSettingMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getGameSettingMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(GetGameSettingMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetGameSettingMastersRequest, GetGameSettingMastersResponse>("GetGameSettingMasters", "/Master/getGameSettingMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetGiftMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetGiftMastersMock( Func<GetGiftMastersRequest, Task<GetGiftMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetGiftMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetGiftMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getGiftMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetGiftMastersResponse> GetGiftMastersAsync(GetGiftMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetGiftMastersRequest, GetGiftMastersResponse>("GetGiftMasters", "/Master/getGiftMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetHelpMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetHelpMastersMock( Func<GetHelpMastersRequest, Task<GetHelpMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetHelpMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetHelpMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getHelpMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetHelpMastersResponse> GetHelpMastersAsync(GetHelpMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetHelpMastersRequest, GetHelpMastersResponse>("GetHelpMasters", "/Master/getHelpMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetItemGuideMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetItemGuideMastersMock( Func<GetItemGuideMastersRequest, Task<GetItemGuideMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetItemGuideMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetItemGuideMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getItemGuideMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(GetItemGuideMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetItemGuideMastersRequest, GetItemGuideMastersResponse>("GetItemGuideMasters", "/Master/getItemGuideMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetItemMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetItemMastersMock( Func<GetItemMastersRequest, Task<GetItemMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetItemMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetItemMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getItemMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetItemMastersResponse> GetItemMastersAsync(GetItemMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetItemMastersRequest, GetItemMastersResponse>("GetItemMasters", "/Master/getItemMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetLanguageMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetLanguageMastersMock( Func<GetLanguageMastersRequest, Task<GetLanguageMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetLanguageMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetLanguageMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getLanguageMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetLanguageMastersResponse> GetLanguageMastersAsync(GetLanguageMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetLanguageMastersRequest, GetLanguageMastersResponse>("GetLanguageMasters", "/Master/getLanguageMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetPlayerExpMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetPlayerExpMastersMock( Func<GetPlayerExpMastersRequest, Task<GetPlayerExpMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetPlayerExpMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetPlayerExpMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getPlayerExpMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(GetPlayerExpMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetPlayerExpMastersRequest, GetPlayerExpMastersResponse>("GetPlayerExpMasters", "/Master/getPlayerExpMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetProductMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetProductMastersMock( Func<GetProductMastersRequest, Task<GetProductMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetProductMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetProductMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getProductMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetProductMastersResponse> GetProductMastersAsync(GetProductMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetProductMastersRequest, GetProductMastersResponse>("GetProductMasters", "/Master/getProductMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetShopMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetShopMastersMock( Func<GetShopMastersRequest, Task<GetShopMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetShopMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetShopMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getShopMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetShopMastersResponse> GetShopMastersAsync(GetShopMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetShopMastersRequest, GetShopMastersResponse>("GetShopMasters", "/Master/getShopMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetTermDefinitionMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetTermDefinitionMastersMock( Func<GetTermDefinitionMastersRequest, Task<GetTermDefinitionMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetTermDefinitionMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetTermDefinitionMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getTermDefinitionMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(GetTermDefinitionMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetTermDefinitionMastersRequest, GetTermDefinitionMastersResponse>("GetTermDefinitionMasters", "/Master/getTermDefinitionMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetTipsMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetTipsMastersMock( Func<GetTipsMastersRequest, Task<GetTipsMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetTipsMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetTipsMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getTipsMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetTipsMastersResponse> GetTipsMastersAsync(GetTipsMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetTipsMastersRequest, GetTipsMastersResponse>("GetTipsMasters", "/Master/getTipsMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetTrapMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetTrapMastersMock( Func<GetTrapMastersRequest, Task<GetTrapMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetTrapMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetTrapMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getTrapMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetTrapMastersResponse> GetTrapMastersAsync(GetTrapMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetTrapMastersRequest, GetTrapMastersResponse>("GetTrapMasters", "/Master/getTrapMasters", arg, false, ct);
    }

    /// <summary>
    /// Installs the "GetGalleryMasters" mock; no-op on a non-dummy client.
    /// </summary>
    public void RegisterGetGalleryMastersMock( Func<GetGalleryMastersRequest, Task<GetGalleryMastersResponse>> f)
    {
        DummyApiClient client = _client as DummyApiClient;
        if (client == null) return;

        client.AddDummyLogic("GetGalleryMasters", new DummyLogin(async (req, tReq, tRes) =>
        {
            var res = await f((GetGalleryMastersRequest)req);
            return res == null ? null : res.DeepClone();
        }));
    }
    /// <summary>
    /// Posts to /Master/getGalleryMasters via the shared non-exclusive path.
    /// </summary>
    public Task<GetGalleryMastersResponse> GetGalleryMastersAsync(GetGalleryMastersRequest arg, CancellationToken ct = default(CancellationToken))
    {
        return Post<GetGalleryMastersRequest, GetGalleryMastersResponse>("GetGalleryMasters", "/Master/getGalleryMasters", arg, false, ct);
    }


        /// <summary>
        /// Emits one message before each call, carrying the argument and a null response, and only
        /// while it has observers.
        /// </summary>
        private Subject<ApiClientMessage> _Requesting = new Subject<ApiClientMessage>();
        /// <summary>
        /// Emits one message after each call, including calls that threw or were cancelled. A
        /// failed call carries the default response.
        /// </summary>
        private Subject<ApiClientMessage> _Responded = new Subject<ApiClientMessage>();

        /// <summary>
        /// With no semaphore given, a fresh one-slot semaphore is created, so exclusive calls on
        /// this instance run one at a time.
        /// </summary>
        public InitApi(ApiClientBase client, SemaphoreSlim semaphoreSlim = null, bool usesAsyncEvent = false)
        {
            _client = client;
            _lock = semaphoreSlim ?? new SemaphoreSlim(1);
            _usesAsyncEvent = usesAsyncEvent;
        }

        /// <summary>
        /// Returns the same client instance the constructor received, so callers can reach it
        /// directly, for example to cast it to DummyApiClient.
        /// </summary>
        public ApiClientBase Client
        {
            get
            {
                return _client;
            }
        }

        /// <summary>
        /// Exposed only as IObservable so subscribers cannot push their own messages into the
        /// subject.
        /// </summary>
        public IObservable<ApiClientMessage> Requesting
        {
            get
            {
                return _Requesting;
            }
        }

        /// <summary>
        /// Exposed only as IObservable so subscribers cannot push their own messages into the
        /// subject.
        /// </summary>
        public IObservable<ApiClientMessage> Responded
        {
            get
            {
                return _Responded;
            }
        }

        /// <summary>
        /// Acts only when the client is a GeneratedCommon.Api.ApiClient and the response implements
        /// IBaseUrlResponse with a non-null BaseUrl. Any other response, including null, leaves the
        /// base URL untouched.
        /// </summary>
        private void UpdateBaseUrl(object res)
        {
            var impl = _client as GeneratedCommon.Api.ApiClient;
            if (impl != null)
            {
                {
                    var resWithBaseUrl = res as IBaseUrlResponse;
                    if (resWithBaseUrl != null && resWithBaseUrl.BaseUrl != null)
                    {
                        impl.SetBaseUrl(resWithBaseUrl.BaseUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the client as well, so a client passed in must not be reused after this
        /// instance is disposed. The semaphore is not disposed here, even when this instance
        /// created it.
        /// </summary>
        public void Dispose()
        {
            _Requesting.Dispose();
            _Responded.Dispose();
            _client.Dispose();
        }
        /// <summary>
        /// The order is Requesting, yield, cancellation check, optional lock, server call, base-URL
        /// update, then Responded and lock release in finally. Because the yield is awaited with
        /// ConfigureAwait(false), the code after it, including the server call and Responded, may
        /// continue on a thread-pool thread rather than the caller's.
        /// </summary>
        private async Task<TRes> PostInternal<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, bool isExclusive, CancellationToken ct)
        {
            // Starts at default and is set only after the call succeeds, so the finally block
            // reports default (null for reference types) when anything earlier throws.
            TRes tRes = default(TRes);
            // Set only when Requesting runs on the thread pool. It lets the awaits below wait for
            // those observers as well as the call.
            Task requesting = null;
            try
            {
                // Skips building the message entirely when nobody is subscribed.
                if (_Requesting.HasObservers)
                {
                    // The response slot is null because no response exists yet.
                    var message = new ApiClientMessage(methodName, relativeUrl, arg, null);

                    // Bundles the message and this instance into one object that the thread-pool
                    // lambda reads from.
                    var input = new { message = message, me = this };
                    if (_usesAsyncEvent)
                        requesting = Task.Run(() => input.me._Requesting.OnNext(input.message));
                    else
                        _Requesting.OnNext(message);
                }

                // Yield to avoid locking up the thread that filled out parameters
                await Task.Run(GeneratedCommon.Common.CommonDelegates.Empty).ConfigureAwait(false);

                // A token cancelled before this point stops the call before the lock is taken or
                // any request is sent.
                ct.ThrowIfCancellationRequested();

                // Only PostExclusive sets this. Non-exclusive calls never touch _lock.
                if (isExclusive)
                {
                    // Passing ct lets a cancelled token abandon the wait for the lock instead of
                    // blocking behind another exclusive call.
                    await _lock.WaitAsync(ct);
                }

                // Starting the call before awaiting lets it overlap with asynchronous Requesting
                // observers.
                var innerTask = _client.Post<TReq, TRes>(methodName, relativeUrl, arg, isSecure, ct);

                // With async events, WhenAll waits for both the observers and the call. An
                // exception from either surfaces here, so a throwing observer also fails the call.
                if (requesting == null)
                    await innerTask.ConfigureAwait(false);
                else
                    await Task.WhenAll(new[] { requesting, innerTask }).ConfigureAwait(false);

                // The task has already completed, so Result returns without blocking. The base URL
                // is updated before tRes is set and before Responded fires.
                UpdateBaseUrl(innerTask.Result);
                tRes = innerTask.Result;
                requesting = null;
                innerTask = null;
            }
            finally
            {
                // Runs synchronously on the current thread even when _usesAsyncEvent is true, and
                // also after exceptions and cancellation.
                if (_Responded.HasObservers)
                _Responded.OnNext(new ApiClientMessage(methodName, relativeUrl, arg, tRes));

                // For exclusive calls, releases one slot only while the semaphore's count is zero,
                // so this path never raises the count above one.
                if (isExclusive && _lock.CurrentCount == 0) _lock.Release();
            }
            return tRes;
        }

        /// <summary>
        /// Every endpoint method in this class calls this non-exclusive variant.
        /// </summary>
        private Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, CancellationToken ct)
        {
            return PostInternal<TReq, TRes>(methodName, relativeUrl, arg, isSecure, false, ct);
        }

        /// <summary>
        /// Same as Post but sets isExclusive, so the call waits on _lock before sending and
        /// releases it in PostInternal's finally block.
        /// </summary>
        private Task<TRes> PostExclusive<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, CancellationToken ct)
        {
            return PostInternal<TReq, TRes>(methodName, relativeUrl, arg, isSecure, true, ct);
        }
    
    
    
    
    
    
    
    
    
    
    
    
    
    
    
    
    
    
    



        /// <summary>
        /// Installs the "GetServerUrl" mock; no-op on a non-dummy client.
        /// </summary>
        public void RegisterGetServerUrlMock( Func<GetServerUrlRequest, Task<GetServerUrlResponse>> f)
        {
            DummyApiClient client = _client as DummyApiClient;
            if (client == null) return;

            client.AddDummyLogic("GetServerUrl", new DummyLogin(async (req, tReq, tRes) =>
            {
                var res = await f((GetServerUrlRequest)req);
                return res == null ? null : res.DeepClone();
            }));
        }


        /// <summary>
        /// Get server URL.
        /// 
        /// Description: Get server URL.
        /// </summary>
        public Task<GetServerUrlResponse> GetServerUrlAsync(GetServerUrlRequest arg, CancellationToken ct = default(CancellationToken))
        {
            // Startup endpoint under /Startup. Its response reaches UpdateBaseUrl like every other
            // response.
            return Post<GetServerUrlRequest, GetServerUrlResponse>("GetServerUrl", "/Startup/getServerUrl", arg, false, ct);
        }



        /// <summary>
        /// The mock receives a Null-typed request, which is null here because GetDateTimeNowAsync
        /// posts no argument.
        /// </summary>
        public void RegisterGetDateTimeNowMock( Func<Null, Task<GetDateTimeNowResponse>> f)
        {
            DummyApiClient client = _client as DummyApiClient;
            if (client == null) return;

            client.AddDummyLogic("GetDateTimeNow", new DummyLogin(async (req, tReq, tRes) =>
            {
                var res = await f((Null)req);
                return res == null ? null : res.DeepClone();
            }));
        }


        /// <summary>
        /// Get date time now.
        /// 
        /// Description: Get date time now.
        /// </summary>
        public Task<GetDateTimeNowResponse> GetDateTimeNowAsync(CancellationToken ct = default(CancellationToken))
        {
            // Takes no request object and posts null as the argument, typed as Null.
            return Post<Null, GetDateTimeNowResponse>("GetDateTimeNow", "/Startup/getDateTimeNow", null, false, ct);
        }



        /// <summary>
        /// Installs the "GetResourceSetting" mock; no-op on a non-dummy client.
        /// </summary>
        public void RegisterGetResourceSettingMock( Func<GetResourceSettingRequest, Task<GetResourceSettingResponse>> f)
        {
            DummyApiClient client = _client as DummyApiClient;
            if (client == null) return;

            client.AddDummyLogic("GetResourceSetting", new DummyLogin(async (req, tReq, tRes) =>
            {
                var res = await f((GetResourceSettingRequest)req);
                return res == null ? null : res.DeepClone();
            }));
        }


        /// <summary>
        /// Get resource setting.
        /// </summary>
        public Task<GetResourceSettingResponse> GetResourceSettingAsync(GetResourceSettingRequest arg, CancellationToken ct = default(CancellationToken))
        {
            // Posts to /Startup/getResourceSetting via the shared non-exclusive path.
            return Post<GetResourceSettingRequest, GetResourceSettingResponse>("GetResourceSetting", "/Startup/getResourceSetting", arg, false, ct);
        }



        /// <summary>
        /// Like the GetDateTimeNow mock, the handler receives a null request typed as Null.
        /// </summary>
        public void RegisterGetMasterVersionMock( Func<Null, Task<GetMasterVersionResponse>> f)
        {
            DummyApiClient client = _client as DummyApiClient;
            if (client == null) return;

            client.AddDummyLogic("GetMasterVersion", new DummyLogin(async (req, tReq, tRes) =>
            {
                var res = await f((Null)req);
                return res == null ? null : res.DeepClone();
            }));
        }


        /// <summary>
        /// Get master version.
        /// </summary>
        public Task<GetMasterVersionResponse> GetMasterVersionAsync(CancellationToken ct = default(CancellationToken))
        {
            // Posts a null Null-typed argument to /Startup/getMasterVersion via the shared
            // non-exclusive path.
            return Post<Null, GetMasterVersionResponse>("GetMasterVersion", "/Startup/getMasterVersion", null, false, ct);
        }

    

    }
}
