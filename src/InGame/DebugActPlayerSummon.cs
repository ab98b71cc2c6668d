/*
 * Plays a scripted summon scene inside Run as one sequence of awaited steps. The camera eases near
 * the enemy, the enemy summons, a dark mask fades in, a devil character appears, the enemy starts
 * walking, the mask fades out, and the camera returns. The devil and the mask are then removed.
 * Fixed waits between steps set the timing.
 */
using System.Collections;
using UnityEngine;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// デバッグ用Act
	/// 　プレイヤーが敵を召喚
	/// </summary>
	public class DebugActPlayerSummon : ActPlayerBase
	{
		Enemy _enemy;

		public DebugActPlayerSummon(Player player, Enemy enemy) : base(player)
		{
			_enemy = enemy;
		}

		IEnumerator Wait(float seconds)
		{
			yield return new WaitForSeconds(seconds);
		}

		IEnumerator CameraMove(Camera camera, float time, Vector3 pos)
		{
			var fm = camera.transform.position;
			// The camera keeps its own z, so only x and y pan.
			var to = new Vector3(pos.x, pos.y, fm.z);
			yield return CAction.Ease(EaseType.OutQuad, time, fm, to, p => camera.transform.position = p);
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			// The starting position is saved so the camera can return there and the mask can be
			// centred on it.
			var cameraOriginalPosition = Camera.main.transform.position;

			// プレイヤーの右斜め前にカメラを移動
			yield return CameraMove(Camera.main, 0.8f, (_enemy.Loc + new Loc(1, 0)).ToPosition());
			yield return Wait(0.5f);
			// 召喚
			yield return _enemy.ActionSummon();
			yield return Wait(1);

			// フェードを作る
			var mask = UnityUtils.Create(BundlePath.GetBlack40x40(), LayerManager.GetLayer("Map Layer"));
			mask.transform.position = cameraOriginalPosition;
			// The 40x40 black sprite is scaled 100 times, then faded to 0.63 alpha over 0.8
			// seconds.
			mask.ScaleBy(100);
			yield return CAction.EaseFade(mask, EaseType.InQuad, 0, 0.63f, 0.8f);

			// 闇をつくる
			yield return Wait(3);

			// 悪魔を出現させる
			var devil = SSCharacter.Create(CharacterType.Enemy, 18);

			var pos = (_enemy.Loc + new Loc(-2, 0)).ToPosition();
			// The devil is placed two tiles left of the enemy, then shifted half a chip left and
			// 0.8 chip up.
			pos += new Vector3(-Config.ActualMapChipSize/2, Config.ActualMapChipSize * 0.8f);
			devil.UpdatePosition(pos);
			yield return devil.DevilAppear();

			yield return Wait(0.3f);

			// 召喚した敵はプレイヤーの前にゆっくり歩く
			_enemy.PlayWalk();

			// 闇を消す
			yield return CAction.EaseFade(mask, EaseType.InQuad, 0.63f, 0, 0.8f);
			yield return Wait(0.9f);

			// カメラを戻す
			yield return CameraMove(Camera.main, 0.7f, cameraOriginalPosition);
			yield return Wait(0.5f);

			// 悪魔消す
			devil.Dispose();
			// The mask's alpha is already back at 0 here. It is destroyed along with the disposed
			// devil.
			Object.Destroy(mask);
		}
	}
}
