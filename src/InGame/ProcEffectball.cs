/*
 * Animates a projectile thrown by the player and applies its hit. Shoot plays the subclass's sound
 * and the throw pose, then finds the first enemy in the effect direction with unlimited range. It
 * builds a start and end point offset by the player's facing and moves a subclass-created object
 * along that line while the walk pose is restored. If a target was found, it calls the subclass
 * Hit. Each subclass supplies the sound, the flying object and a hit animation that ends by
 * running the caller's procDamage. The fireball also has a variant that only flies to the front
 * wall.
 */
using System;
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public abstract class ProcEffectball
	{
		protected abstract IPlayList SeShoot();
		protected abstract GameObject CreateEffectball(Dir dir);

		public abstract IEnumerator Hit(Player player, CharacterBase target, Func<CharacterBase, IEnumerator> procDamage, MainSystem sys);

		protected ProcEffectball()
		{
		}

		/// <summary>
		/// Z rotation in 45-degree steps starting from Lower at 0 and increasing through
		/// LowerRight, Right and Upper; any value not listed falls back to 0, the same as Lower.
		/// </summary>
		protected float GetEffectAngle(Dir dir)
		{
			switch (dir)
			{
				case Dir.LowerRight:
					return 45.0f;

				case Dir.Right:
					return 90.0f;

				case Dir.UpperRight:
					return 135.0f;

				case Dir.Upper:
					return 180.0f;

				case Dir.UpperLeft:
					return 225.0f;

				case Dir.Left:
					return 270.0f;

				case Dir.LowerLeft:
					return 315.0f;

				case Dir.Lower:
					return 0.0f;
			}
			return 0.0f;
		}

		/// <summary>
		/// Offsets scale with the map chip size; vs shifts the start and vd shifts the end. For
		/// example, with size 100 facing Right, the start moves by (70, 20) and the end by (0, 20).
		/// Upper and Lower shift only the start, and an unlisted direction shifts neither.
		/// </summary>
		protected static Line GetEndPositions(Vector3 src, Vector3 dst, Dir dir)
		{
			var vs = Vector3.zero;
			var vd = Vector3.zero;
			var size = Config.ActualMapChipSize;

			switch (dir)
			{
				case Dir.Upper:
					vs = new Vector3(0.0f, size * 0.8f);
					break;

				case Dir.UpperRight:
					vs = new Vector3(size * 0.3f, size * 0.3f);
					vd = new Vector3(0.0f, size * 0.3f);
					break;

				case Dir.Right:
					vs = new Vector3(size * 0.7f, size * 0.2f);
					vd = new Vector3(0.0f, size * 0.2f);
					break;

				case Dir.LowerRight:
					vs = new Vector3(size * 0.4f, -size * 0.3f);
					vd = new Vector3(0.0f, size * 0.1f);
					break;

				case Dir.Lower:
					vs = new Vector3(0.0f, -size * 0.4f);
					break;

				case Dir.LowerLeft:
					vs = new Vector3(-size * 0.4f, -size * 0.3f);
					vd = new Vector3(0.0f, size * 0.1f);
					break;

				case Dir.Left:
					vs = new Vector3(-size * 0.7f, size * 0.2f);
					vd = new Vector3(0.0f, size * 0.2f);
					break;

				case Dir.UpperLeft:
					vs = new Vector3(-size * 0.3f, size * 0.3f);
					vd = new Vector3(0.0f, size * 0.3f);
					break;
			}
			return new Line(src + vs, dst + vd);
		}

		protected IEnumerator ShootAnimation(Vector3 start, Vector3 end, Dir dir)
		{
			// Travel speed is a constant 650 units per second, so a 325-unit flight lasts 0.5
			// seconds.
			var duration = Utils.Distance2D(start, end) / 650.0f;
			var effectball = CreateEffectball(dir);
			yield return CAction.Lerp(duration, start, end, pos => { effectball.transform.position = pos; });
			// The flying object is destroyed as soon as the move ends, before any hit effect
			// plays.
			UnityEngine.Object.Destroy(effectball);
		}

		public IEnumerator Shoot(Player player, Dir effectDir, Func<CharacterBase, IEnumerator> procDamage, MainSystem sys)
		{
			sys.Play(SeShoot());
			player.PlayThrow(player.Dir);
            yield return player.WaitAnimation(7);
			// Without a target the ball flies to the found location. Quad targets are also aimed
			// at their location's position rather than the character's own position.
			Func<Loc, CharacterBase, Vector3> calcDestPosition = (aTargetLoc, aTarget) =>
			{
				if (aTarget == null)
				{
					return aTargetLoc.ToPosition();
				}
				else
				{
					return aTarget.IsQuad ? aTargetLoc.ToPosition() : aTarget.Position;
				}
			};

			var findResult = sys.FindFrontEnemy(player.Loc, effectDir, int.MaxValue);
			var destPosition = calcDestPosition(findResult.DestinationLoc, findResult.Target);

			// End offsets use the player's facing, while the rotation of the flying object uses
			// effectDir.
			var endPositions = GetEndPositions(player.Position, destPosition, player.Dir);

			var start = endPositions.Start;
			// Only the end point is clamped into the screen; the start is used as computed.
			var end = Utils.ClampInScreen(start, endPositions.End);
			yield return sys.Parallel(
				player.RestoreWalkAnimation(16),	//攻撃モーションから時間を合わせる
				ShootAnimation(start, end, effectDir)
			);
			if (findResult.Target != null)
			{
				yield return Hit(player, findResult.Target, procDamage, sys);
			}
		}
	}

    public class ProcFireball : ProcEffectball
    {
        public ProcFireball()
        {
        }

        protected override IPlayList SeShoot()
        {
            return SoundEffects.EnemyFireBreath;
        }

        protected override GameObject CreateEffectball(Dir dir)
        {
            var effect = SSEffect.GetFireGameObject(Vector3.zero);
            effect.transform.rotation = Quaternion.Euler(0.0f, 0.0f, GetEffectAngle(dir));
            var effectRoot = Library_SpriteStudio.Utility.Parts.RootGetChild(effect);
            effectRoot.AnimationPlay(effectRoot.IndexGetAnimation("fireball"));
            return effect;
        }

        public override IEnumerator Hit(Player player, CharacterBase target, Func<CharacterBase, IEnumerator> procDamage, MainSystem sys)
        {
            // The using block disposes the hit effect only after procDamage has finished.
            using (var effect = SSEffect.GetFire(target))
            {
                effect.Play();
				sys.Play(SoundEffects.EffectFire);
                yield return effect.WaitAnimation(20);
                yield return procDamage(target);
            }
        }

        /// <summary>
        /// Fires along the player's facing up to the front wall, with no target search and no Hit.
        /// Unlike Shoot, the sound plays after the throw wait.
        /// </summary>
        public IEnumerator ShootThroughAnimation(Player player, MainSystem sys)
		{
			player.PlayThrow(player.Dir);
            yield return player.WaitAnimation(7);

            var wallLoc = sys.FindFrontWall(player.Loc, player.Dir);
            var track = GetEndPositions(player.Position, wallLoc.ToPosition(), player.Dir);

			var start = track.Start;
            var end = Utils.ClampInScreen(start, track.End);

            sys.Play(SoundEffects.EnemyFireBreath);
            yield return sys.Parallel(
                player.RestoreWalkAnimation(16),	//攻撃モーションから時間を合わせる
                ShootAnimation(start, end, player.Dir)
            );
        }
    }

    public class ProcIceball : ProcEffectball
    {
        public ProcIceball()
        {
        }

        protected override IPlayList SeShoot()
        {
            return SoundEffects.EffectIceballThrow;
        }

        protected override GameObject CreateEffectball(Dir dir)
        {
            var obj = SSEffect.GetIceballGameObject(Vector3.zero);
            obj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, GetEffectAngle(dir));
            return obj;
        }

        public override IEnumerator Hit(Player player, CharacterBase target, Func<CharacterBase, IEnumerator> procDamage, MainSystem sys)
        {
            // Unlike the fireball, the hit sound plays before the effect starts, and the wait
            // before damage is 30 instead of 20.
            using (var effect = SSEffect.GetIce(target))
            {
                sys.Play(SoundEffects.EffectIceballHit);
                effect.Play();
                yield return effect.WaitAnimation(30);
                yield return procDamage(target);
            }
        }
    }
}
