/*
 * Ease returns the end values for t outside 0 to 1 and otherwise interpolates from → to through
 * Curve. Curve builds each Out curve as 1 − In(1 − t) and each InOut curve with the InOut helper.
 * Bounce works the other way: OutBounce is the base and the In form is derived from it. An unknown
 * ease type gives linear t.
 */
using System;

namespace InGame
{
	/// <summary>イージング (<see cref="EaseType"/> の 30 種類の曲線)。</summary>
	public static class UTween
	{
		/// <summary>from から to へ、進み具合 t (0～1) のときの値。</summary>
		public static float Ease(EaseType easeType, float from, float to, float t)
		{
			if (t <= 0f)
				return from;
			if (t >= 1f)
				return to;
			// For example, Ease(InQuad, 10, 20, 0.5) = 10 + 10 × 0.25 = 12.5.
			return from + (to - from) * Curve(easeType, t);
		}

		/// <summary>0～1 の進み具合を曲線で変えた値 (0 で 0、1 で 1)。</summary>
		public static float Curve(EaseType easeType, float t)
		{
			switch (easeType)
			{
				case EaseType.InQuad: return t * t;
				// OutQuad at t = 0.5 is 1 − 0.5² = 0.75, the mirror of InQuad.
				case EaseType.OutQuad: return 1f - InQuad(1f - t);
				case EaseType.InOutQuad: return InOut(InQuad, t);
				case EaseType.InCubic: return t * t * t;
				case EaseType.OutCubic: return 1f - InCubic(1f - t);
				case EaseType.InOutCubic: return InOut(InCubic, t);
				case EaseType.InQuart: return t * t * t * t;
				case EaseType.OutQuart: return 1f - InQuart(1f - t);
				case EaseType.InOutQuart: return InOut(InQuart, t);
				case EaseType.InQuint: return t * t * t * t * t;
				case EaseType.OutQuint: return 1f - InQuint(1f - t);
				case EaseType.InOutQuint: return InOut(InQuint, t);
				case EaseType.InSine: return InSine(t);
				case EaseType.OutSine: return 1f - InSine(1f - t);
				case EaseType.InOutSine: return InOut(InSine, t);
				case EaseType.InExpo: return InExpo(t);
				case EaseType.OutExpo: return 1f - InExpo(1f - t);
				case EaseType.InOutExpo: return InOut(InExpo, t);
				case EaseType.InCirc: return InCirc(t);
				case EaseType.OutCirc: return 1f - InCirc(1f - t);
				case EaseType.InOutCirc: return InOut(InCirc, t);
				case EaseType.InElastic: return InElastic(t);
				case EaseType.OutElastic: return 1f - InElastic(1f - t);
				case EaseType.InOutElastic: return InOut(InElastic, t);
				case EaseType.InBack: return InBack(t);
				case EaseType.OutBack: return 1f - InBack(1f - t);
				case EaseType.InOutBack: return InOut(InBack, t);
				// Bounce reverses the usual pattern: In is derived from OutBounce.
				case EaseType.InBounce: return 1f - OutBounce(1f - t);
				case EaseType.OutBounce: return OutBounce(t);
				// The lambda is the InBounce curve, since no InBounce helper exists to pass to
				// InOut.
				case EaseType.InOutBounce: return InOut(x => 1f - OutBounce(1f - x), t);
				default: return t;
			}
		}

		static float InQuad(float t) => t * t;
		static float InCubic(float t) => t * t * t;
		static float InQuart(float t) => t * t * t * t;
		static float InQuint(float t) => t * t * t * t * t;
		static float InSine(float t) => 1f - (float)Math.Cos(t * Math.PI / 2);
		/// <summary>
		/// t = 0 is special-cased because 2^(−10) is about 0.001, not 0.
		/// </summary>
		static float InExpo(float t) => t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
		/// <summary>
		/// Math.Max stops a negative value from rounding reaching Math.Sqrt.
		/// </summary>
		static float InCirc(float t) => 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));

		static float InElastic(float t)
		{
			// Both ends are returned exactly, so the curve starts at 0 and ends at 1.
			if (t <= 0f || t >= 1f)
				return t <= 0f ? 0f : 1f;
			const float period = 0.3f;
			const float shift = period / 4f;
			var p = t - 1f;
			// p runs from −1 to 0, so the 2^(10p) envelope grows toward t = 1 while the sine wave
			// repeats every 0.3.
			return -(float)(Math.Pow(2, 10 * p) * Math.Sin((p - shift) * (2 * Math.PI) / period));
		}

		static float InBack(float t)
		{
			const float overshoot = 1.70158f;
			// The curve dips below 0 before rising; at t = 0.5 it is 0.25 × (2.70158 × 0.5 −
			// 1.70158) ≈ −0.088.
			return t * t * ((overshoot + 1f) * t - overshoot);
		}

		static float OutBounce(float t)
		{
			// Four parabolas with scale 7.5625 (= 2.75²). At t = 1 the last one gives 7.5625 ×
			// (0.375/2.75)² + 0.984375 = 1.
			if (t < 1f / 2.75f)
				return 7.5625f * t * t;
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}

		/// <summary>前半を in の曲線、後半をその逆 (out) にします。</summary>
		static float InOut(Func<float, float> easeIn, float t) =>
			t < 0.5f ? easeIn(t * 2f) / 2f : 1f - easeIn((1f - t) * 2f) / 2f;
	}
}
