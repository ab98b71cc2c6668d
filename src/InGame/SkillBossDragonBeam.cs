/*
 * A boss enemy fires a straight beam in the direction it faces, damaging everything in the rows
 * ahead until a wall. Apply walks the front cells forward to measure the beam length and collect
 * targets. It then runs the charge effect, the beam visuals and the damage side by side. Beam
 * picks a per-direction method that places the ball, bar and hit sprites and stretches the bar to
 * the length; BeamInternal then animates, hides and destroys them. All of these timings follow the
 * sender's animation frame number, so DamageTargets at frame 70 lands while the beam is held at
 * full size (frames 56–80).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	public class SkillBossDragonBeam : SkillBase
	{
		public SkillBossDragonBeam(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		/// <summary>
		/// Z used for every beam sprite and for the charge effect, so they all share one depth.
		/// </summary>
		private const float EffectPositionZ = 0.000001f;

		/// <summary>
		/// Multiplies component by component; the Beam* methods pass only a Y factor, to stretch
		/// the bar along its own length.
		/// </summary>
		private Vector3 ScaleBy(Vector3 scale, float scaleX, float scaleY, float scaleZ)
		{
			return new Vector3(scale.x * scaleX, scale.y * scaleY, scale.z * scaleZ);
		}

		/// <summary>
		/// Spawns the beam effect at the origin and plays the named animation on its root child. It
		/// places that child at the given x and y with the shared Z, and returns it. Callers own
		/// the returned object and destroy it when the beam ends.
		/// </summary>
		private Script_SpriteStudio_Root GetBeamEffect(string animationName, Vector3 position)
		{
			var root = SSEffect.GetEffectGameObject("maoubeam_beam", Vector3.zero);
			var beamRoot = Library_SpriteStudio.Utility.Parts.RootGetChild(root);
			var animationNumber = beamRoot.IndexGetAnimation(animationName);
			beamRoot.AnimationPlay(animationNumber, 0, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
			beamRoot.transform.position = new Vector3(position.x, position.y, EffectPositionZ);
			return beamRoot;
		}

		// 竜の火ビームを命中させる
		// Param1: ダメージの最小値
		// Param2: ダメージの最大値
		private IEnumerator DamageTargets(CharacterBase sender, CharacterBase[] targets, WelneLio.Randoms.RandomBase random, MainSystem sys)
		{
			// Waits for frame 70 of the sender's animation, which falls inside the window where
			// BeamInternal holds the beam at full size.
			yield return sender.WaitAnimation(70);

			// Each target gets its own roll between Value1 and Value2, then DarknessReduction
			// scales it; a roll of 40 against a 0.5 factor deals 20.
			Func<CharacterBase, int> calcDamage = target => SkillBossSkillAttack.DarknessReduction(target, RandomRangeDamage(Value1, Value2, random));

			// Select is lazy; ToArray on the next line creates every damage routine at once, and
			// Parallel runs them together.
			var procs = targets.Select(e => DamageFixed(e, calcDamage(e), sender, sys, true));
			yield return sys.Parallel(procs.ToArray());
		}

		// ビームを放つ
		// sender: スキルを放つ方
		// beamLength: ビームの長さ
		// chargePosition: チャージが終了したときの位置
		private IEnumerator Beam(CharacterBase sender, CharacterBase target, int beamLength, Vector3 chargePosition, Dir dir, MainSystem sys)
		{
			// North and any unlisted direction share BeamNorth, and both northern diagonals share
			// BeamNorthDiagonal, with the sign taken from dir. Only the north and south beams
			// ignore chargePosition.
			switch (dir)
			{
				case Dir.North:
				default:
					yield return BeamNorth(sender, target, beamLength, sys);
					break;
				case Dir.NorthEast:
					yield return BeamNorthDiagonal(sender, target, beamLength, chargePosition, dir, sys);
					break;
				case Dir.East:
				case Dir.West:
					yield return BeamHorizontal(sender, target, beamLength, chargePosition, dir, sys);
					break;
				case Dir.SouthEast:
				case Dir.SouthWest:
					yield return BeamSouthDiagonal(sender, target, beamLength, chargePosition, dir, sys);
					break;
				case Dir.NorthWest:
					yield return BeamNorthDiagonal(sender, target, beamLength, chargePosition, dir, sys);
					break;
				case Dir.South:
					yield return BeamSouth(sender, target, beamLength, sys);
					break;
			}

			// Re-applies the sender's current cell once the beam routine has returned.
			sender.UpdateLoc(sender.Loc);
		}

		private IEnumerator BeamSouth(CharacterBase sender, CharacterBase target, int beamLength, MainSystem sys)
		{
			yield return sender.WaitAnimation(50);

			// 27 dots below the sender, the same offset GetChargePositionOffset gives for South,
			// so the ball sits on the charge effect.
			var ballPos = sender.ActualPosition + new Vector3(0, -Utils.Dot2Size(27));
			var barPos = ballPos + new Vector3(0, -Utils.Dot2Size(14));
			var hitPos = ballPos;
			// The hit sprite moves beamLength map chips down from the ball, then 13 dots back
			// toward it.
			hitPos.y = hitPos.y - (Config.ActualMapChipSize * beamLength) + Utils.Dot2Size(13);

			var ball = GetBeamEffect("ball", ballPos);
			var bar = GetBeamEffect("bar", barPos);
			var hit = GetBeamEffect("hit", hitPos);

			// The bar is scaled along its local Y; beamLength 3 gives 2.4.
			float scaleY = beamLength - 1 + 0.4f;

			bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);

			yield return BeamInternal(sender, ball, bar, hit, sys);
		}

		private IEnumerator BeamNorth(CharacterBase sender, CharacterBase target, int beamLength, MainSystem sys)
		{
			yield return sender.WaitAnimation(50);

			var ballPos = sender.ActualPosition + new Vector3(0, Utils.Dot2Size(27));
			var barPos = ballPos + new Vector3(0, Utils.Dot2Size(14));
			var hitPos = ballPos;
			// Mirrors BeamSouth, but pulls the hit back by 18 dots instead of 13.
			hitPos.y = hitPos.y + (Config.ActualMapChipSize * beamLength) - Utils.Dot2Size(18);

			var ball = GetBeamEffect("ball", ballPos);
			var bar = GetBeamEffect("bar", barPos);
			var hit = GetBeamEffect("hit", hitPos);

			// With beamLength 3 this gives 2.3.
			float scaleY = beamLength - 1 + 0.3f;

			bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);
			// The 180° turn makes all three sprites point up, so the bar's local Y stretch runs
			// north.
			ball.transform.rotation = Quaternion.Euler(0, 0, 180);
			bar.transform.rotation = Quaternion.Euler(0, 0, 180);
			hit.transform.rotation = Quaternion.Euler(0, 0, 180);

			yield return BeamInternal(sender, ball, bar, hit, sys);
		}

		private IEnumerator BeamHorizontal(CharacterBase sender, CharacterBase target, int beamLength, Vector3 basePosition, Dir dir, MainSystem sys)
		{
			Assert.IsTrue(dir == Dir.East || dir == Dir.West);
			yield return sender.WaitAnimation(50);

			// East gives +1 and West -1; the sign flips the bar offset, the hit offset and the
			// rotation together.
			int sign = dir == Dir.East ? 1 : -1;
			var ballPos = basePosition;
			var barPos = ballPos + new Vector3(sign * Utils.Dot2Size(14), 0);
			var hitPos = ballPos;
			// The hit moves beamLength chips along x and is pulled back 28 dots toward the sender.
			hitPos.x = hitPos.x + sign * Config.ActualMapChipSize * beamLength - sign * Utils.Dot2Size(28);

			var ball = GetBeamEffect("ball", ballPos);
			var bar = GetBeamEffect("bar", barPos);
			var hit = GetBeamEffect("hit", hitPos);

			// With beamLength 4 this gives 2.9.
			float scaleY = beamLength - 1 - 0.1f;

			bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);
			// +90° or -90° turns the vertical sprites so the bar lies along x.
			int angle = sign * 90;
			ball.transform.rotation = Quaternion.Euler(0, 0, angle);
			bar.transform.rotation = Quaternion.Euler(0, 0, angle);
			hit.transform.rotation = Quaternion.Euler(0, 0, angle);

			yield return BeamInternal(sender, ball, bar, hit, sys);
		}

		private IEnumerator BeamSouthDiagonal(CharacterBase sender, CharacterBase target, int beamLength, Vector3 basePosition, Dir dir, MainSystem sys)
		{
			Assert.IsTrue(dir == Dir.SouthEast || dir == Dir.SouthWest);
			yield return sender.WaitAnimation(50);

			int sign = dir == Dir.SouthEast ? 1 : -1;
			var ballPos = basePosition;
			var barPos = ballPos + new Vector3(sign * Utils.Dot2Size(14), -Utils.Dot2Size(14));
			var hitPos = ballPos;
			// The hit moves beamLength chips along both axes and is pulled back 2 dots on each.
			hitPos.x = hitPos.x + sign * Config.ActualMapChipSize * beamLength - sign * Utils.Dot2Size(2);
			hitPos.y = hitPos.y - (Config.ActualMapChipSize * beamLength) + Utils.Dot2Size(2);

			var ball = GetBeamEffect("ball", ballPos);
			var bar = GetBeamEffect("bar", barPos);
			var hit = GetBeamEffect("hit", hitPos);

			// One diagonal step is √2 chips long, so beamLength 3 gives 2 × 1.414 + 0.8 ≈ 3.63.
			float scaleY = ((beamLength - 1) * Mathf.Sqrt(2)) + 0.8f;

			bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);

			// +45° for SouthEast and -45° for SouthWest tilts the bar onto the diagonal.
			int angle = sign * 45;
			ball.transform.rotation = Quaternion.Euler(0, 0, angle);
			bar.transform.rotation = Quaternion.Euler(0, 0, angle);
			hit.transform.rotation = Quaternion.Euler(0, 0, angle);

			yield return BeamInternal(sender, ball, bar, hit, sys);
		}

		private IEnumerator BeamNorthDiagonal(CharacterBase sender, CharacterBase target, int beamLength, Vector3 basePosition, Dir dir, MainSystem sys)
		{
			Assert.IsTrue(dir == Dir.NorthEast || dir == Dir.NorthWest);
			yield return sender.WaitAnimation(50);

			int sign = dir == Dir.NorthEast ? 1 : -1;
			var ballPos = basePosition;
			var barPos = ballPos + new Vector3(sign * Utils.Dot2Size(14), Utils.Dot2Size(14));
			var hitPos = ballPos;
			hitPos.x = hitPos.x + sign * Config.ActualMapChipSize * beamLength - sign * Utils.Dot2Size(2);
			hitPos.y = hitPos.y + (Config.ActualMapChipSize * beamLength) - Utils.Dot2Size(2);

			var ball = GetBeamEffect("ball", ballPos);
			var bar = GetBeamEffect("bar", barPos);
			var hit = GetBeamEffect("hit", hitPos);

			float scaleY = ((beamLength - 1) * Mathf.Sqrt(2)) + 0.8f;

			bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);

			// ±135° points the sprites to the upper diagonals, the opposite half from the south
			// diagonals' ±45°.
			int angle = sign * 135;
			ball.transform.rotation = Quaternion.Euler(0, 0, angle);
			bar.transform.rotation = Quaternion.Euler(0, 0, angle);
			hit.transform.rotation = Quaternion.Euler(0, 0, angle);

			yield return BeamInternal(sender, ball, bar, hit, sys);
		}

		private IEnumerator BeamInternal(CharacterBase sender, Script_SpriteStudio_Root ball, Script_SpriteStudio_Root bar, Script_SpriteStudio_Root hit, MainSystem sys)
		{
			// Stops any sound effect still playing, so the charge sound cut over to the beam
			// sound.
			sys.Stop(AudioCategories.SoundEffect);
			sys.Play(SoundEffects.EnemyBeamAttack2);

			// The base scales are captured after the Beam* caller stretched the bar, so each phase
			// below scales relative to the stretched length.
			Vector3 ballScale = ball.transform.localScale;
			Vector3 barScale = bar.transform.localScale;
			Vector3 hitScale = hit.transform.localScale;

			// 撃つまでの演出
			while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 52)
			{
				int frame = sender.AnimationFrameNoNow;

				// The Beam* callers waited for frame 50 first: frame 50 gives 1.0, 51 gives 1.1
				// and 52 gives 1.2. The ball grows in x and y, but the bar only widens.
				float s = ((frame - 50) * 0.1f) + 1.0f;

				ball.transform.localScale = new Vector3(s * ballScale.x, s * ballScale.y, ballScale.z);
				bar.transform.localScale = new Vector3(s * barScale.x, barScale.y, barScale.z);

				yield return null;
			}

			while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 56)
			{
				int frame = sender.AnimationFrameNoNow;

				// Eases back from 1.2 to 1.0 over frames 52–56; frame 54 gives 1.1.
				float s = Mathf.Lerp(1.2f, 1.0f, (frame - 52) / 4.0f);

				ball.transform.localScale = new Vector3(s * ballScale.x, s * ballScale.y, ballScale.z);
				bar.transform.localScale = new Vector3(s * barScale.x, barScale.y, barScale.z);

				yield return null;
			}


			// Holds the beam at full size until frame 80, covering the damage at frame 70.
			while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 80)
			{
				yield return null;
			}

			while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 90)
			{
				int frame = sender.AnimationFrameNoNow;

				// Narrows from 1.0 toward 0.1 over eleven frames; frame 90 gives about 0.18. Here
				// the ball shrinks only in x, while the hit shrinks in x and y.
				float s = Mathf.Lerp(1f, 0.1f, (frame - 80) / 11f);

				ball.transform.localScale = new Vector3(s * ballScale.x, ballScale.y, ballScale.z);
				bar.transform.localScale = new Vector3(s * barScale.x, barScale.y, barScale.z);
				hit.transform.localScale = new Vector3(s * hitScale.x, s * hitScale.y, hitScale.z);

				yield return null;
			}

			while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 93)
			{
				yield return null;
			}

			// The sprites are hidden at frame 94 but kept until the animation passes frame 99.
			ball.gameObject.SetActive(false);
			bar.gameObject.SetActive(false);
			hit.gameObject.SetActive(false);

			while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 99)
			{
				yield return null;
			}
			// Walk is restored before the sprites are destroyed, at the end of the routine.
			sender.PlayWalk();

			UnityEngine.Object.Destroy(ball.gameObject);
			UnityEngine.Object.Destroy(bar.gameObject);
			UnityEngine.Object.Destroy(hit.gameObject);
		}

		/// <summary>
		/// Offsets in dots from the sender's ActualPosition to the charge point; mirrored
		/// directions differ only in the sign of x, and unlisted directions fall back to North.
		/// </summary>
		private Vector3 GetChargePositionOffset(Dir dir)
		{
			switch (dir)
			{
				case Dir.North:
				default:
					return new Vector3(Utils.Dot2Size(0), Utils.Dot2Size(27));
				case Dir.South:
					return new Vector3(Utils.Dot2Size(0), Utils.Dot2Size(-27));
				case Dir.East:
					return new Vector3(Utils.Dot2Size(45), Utils.Dot2Size(-6));
				case Dir.West:
					return new Vector3(Utils.Dot2Size(-45), Utils.Dot2Size(-6));
				case Dir.SouthEast:
					return new Vector3(Utils.Dot2Size(30), Utils.Dot2Size(-23));
				case Dir.SouthWest:
					return new Vector3(Utils.Dot2Size(-30), Utils.Dot2Size(-23));
				case Dir.NorthEast:
					return new Vector3(Utils.Dot2Size(30), Utils.Dot2Size(23));
				case Dir.NorthWest:
					return new Vector3(Utils.Dot2Size(-30), Utils.Dot2Size(23));
			}
		}

		public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
		{
			// Only a sender whose IsQuad is true is accepted.
			Assert.IsTrue(sender.IsQuad);
			sender.PlaySkill(sender.Dir);
			yield return sender.WaitAnimation(10);

			var targets = new List<CharacterBase>() { target };
			var enemyFinder = sys.CreateEnemyFinder();
			// CalcFrontQuad gives the starting front cells and the direction to step them in.
			var tuple = Utils.CalcFrontQuad(sender.Loc, target.Loc);
			var front = tuple.Item2;
			var locs = tuple.Item1;

			int beamLength = 0;
			// The wall test runs on the cells before they advance, so beamLength counts the
			// wall-free rows from the first front row onward. A wall in that first row gives
			// length 0, and only the original target is hit. The first row itself is never
			// searched; each lookup runs on the row just stepped into.
			while (locs.All(e => !sys.IsWallCell(e)))
			{
				for (int i = 0; i < locs.Length; i++)
				{
					locs[i] = locs[i].Forward(front);
					var enemy = enemyFinder.Find(locs[i]);
					if (enemy != null)
					{
						targets.Add(enemy);
					}
				}
				++beamLength;
			}


			var chargePos = sender.ActualPosition + GetChargePositionOffset(sender.Dir);

			// Only the three north-facing directions call BringToFront.
			if (sender.Dir == Dir.NorthWest || sender.Dir == Dir.North || sender.Dir == Dir.NorthEast)
			{
				sender.BringToFront();
			}

			// BeamInternal stops this sound when the beam itself starts.
			sys.Play(SoundEffects.EnemyBeamAttack1);

			// The three routines run together and each keys its own timing to the sender's
			// animation frames.
			yield return sys.Parallel(
				SSEffect.MaoubeamCharge(chargePos, EffectPositionZ),
				Beam(sender, target, beamLength, chargePos, sender.Dir, sys),
				DamageTargets(sender, targets.ToArray(), sys.Random, sys)
			);
		}

		/// <summary>
		/// Eases the camera's x and y to pos over the given time with OutQuad, and keeps its z.
		/// </summary>
		private IEnumerator CameraMove(Camera camera, float time, Vector3 pos)
		{
			var fm = camera.transform.position;
			var to = new Vector3(pos.x, pos.y, fm.z);
			EaseType easeType = EaseType.OutQuad;
			yield return CAction.Ease(easeType, time, fm, to, p =>
			{
				camera.transform.position = p;
			});
		}
	}
}
