// Stand-in for the ad service (banner and rewarded movie ads; the game reaches it only through AdManager, which no
// file of the tree holds): no ad network is here, so no banner is drawn and a rewarded movie is never watched. Only a
// test may make the next rewarded movie count as watched (MovieRewardWatched).
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.DotRike
{
	/// <summary>広告: バナーの表示と、見ると報酬のもらえる動画。</summary>
	public class AdManager
	{
		/// <summary>バナーを出すように言われているか (何も描きません)。</summary>
		public bool IsBannerShown { get; private set; }

		/// <summary>動画を見終わったことにするか (テストだけが設定します)。</summary>
		public bool MovieRewardWatched { get; set; }

		public void ShowAdBanner() => IsBannerShown = true;

		public void HideAdBanner() => IsBannerShown = false;

		/// <summary>報酬動画を見せ、見終わったら true。広告がない (売り切れ) ときのメッセージは messageFormat です。</summary>
		public Task<bool> ShowMovieRewardAsync(string messageFormat, CancellationToken ct)
		{
			if (ct.IsCancellationRequested)
				return Task.FromCanceled<bool>(ct);
			return Task.FromResult(MovieRewardWatched);
		}
	}
}
