/*
 * Looks up the DramaManager stored in the consumer's data bag and forwards the call to its Play.
 * The short overload passes no character and no cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using WelneLio;

/// <summary>ドラマを再生するビュー (IDramaConsumer) の拡張です。データバッグの DramaManager で再生します。</summary>
public static class DramaConsumerExtensions
{
	public static Task PlayDrama(this IDramaConsumer consumer, DramaCategory category, int dramaId) =>
		consumer.PlayDrama(category, dramaId, null, CancellationToken.None);

	public static Task PlayDrama(this IDramaConsumer consumer, DramaCategory category, int dramaId, int? characterMasterId, CancellationToken ct)
	{
		var manager = consumer.GetDataBagValue<DramaManager>();
		// A missing manager throws instead of quietly skipping the drama.
		if (manager == null)
		{
			throw new InvalidOperationException("DramaManager is not in the data bag.");
		}
		return manager.Play(category, dramaId, characterMasterId, ct);
	}
}
