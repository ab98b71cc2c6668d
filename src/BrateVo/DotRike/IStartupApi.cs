/*
 * Adds convenience overloads to IStartupApi that wrap loose arguments into a request object and
 * forward it, with the cancellation token, to the interface's request-taking method.
 */
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;

namespace BrateVo.DotRike
{
    public static class IStartupApiExtensions
    {
        /// <summary>
        /// Omitted arguments go through as null and as the platform enum's zero value.
        /// </summary>
        public static Task<GetServerUrlResponse> GetServerUrlAsync(this IStartupApi api, string? clientVersion = null, ClientPlatformType clientPlatform = default, CancellationToken ct = default) => api.GetServerUrlAsync(new GetServerUrlRequest(clientVersion,clientPlatform),ct);
        
        public static Task<GetResourceSettingResponse> GetResourceSettingAsync(this IStartupApi api, ClientPlatformType clientPlatform = default, CancellationToken ct = default) => api.GetResourceSettingAsync(new GetResourceSettingRequest(clientPlatform),ct);
        
    }
}
