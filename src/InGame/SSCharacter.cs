/*
 * Wraps one SpriteStudio character model as a sprite on the map, with a separate shadow object,
 * status icons, swappable weapon, shield and arrow textures, and one method per animation. Create
 * loads the asset for the character type and builds the instance; the constructor picks a
 * per-character layout setting and starts a south-facing walk. Each Play method records an
 * SSCharacterState and starts the matching animation. Eat, drink, read, shoot, throw, wand and the
 * enemy-crystal effect change the weapon parts and leave a restore state, which the next PlayWalk
 * undoes. The IEnumerator methods are coroutines for fades, tints and staged effects, and Dispose
 * releases the status view and shadow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using Library_SpriteStudio.Utility;
using Library_SpriteStudio.Control;
using UnityEngine;
using Color = UnityEngine.Color;

namespace InGame
{
    /// <summary>
    /// Root, GameObject, IsDisposed and SetPositionZ come from SpriteStudioObject. Every method
    /// here that touches Root or the shadow expects the object not to be disposed yet.
    /// </summary>
    public class SSCharacter : SpriteStudioObject
    {
        /// <summary>
        /// Passed as the play-count argument of Root.AnimationPlay for the looping animations
        /// (sleep, second death, second summon). The other animations pass 1.
        /// </summary>
        private const int Infinity = 0;

        // キャラクターパラメータ
        private SSCharacterParam _param;
        // 向き
        private Dir _dir;
        // 状態
        private SSCharacterState _state;
        // 歩行速度
        private float _walkingSpeed = 1.0f;
        // 状態異常ビュー
        private CharacterStatusView _statusView;
        // CharacterType
        private CharacterType _characterType;
        // ImageId
        private int _imageId;
        // 装備武器を装備中なのか否か
        private bool _isEquipWeapon;
        // 装備武器の画像ID
        private int _equipWeaponImageId;
        // 装備武器の復元状態
        private SSPlayerEquipmentWeaponRestoreState _equipmentWeaponRestoreState;
        // 自分の影
        private GameObject _shadow;
        // 自分の影のルート
        private Script_SpriteStudio_Root _shadowRoot;
        // 影のX座標に加算するオフセット
        private float _customShadowOffsetX;
        // 表示の有無
        private bool _visible;
        // 玉ねぎ 武器用オブジェクトのパーツID
        private readonly int _weaponId;
        // 玉ねぎ シールド用オブジェクトのパーツID
        private readonly int _shieldId;
        // 玉ねぎ 武器エフェクト用オブジェクトのパーツID
        private readonly int _effectId;
        // SSの設定
        private SSCharacterSetting _setting;
        // Bomberの爆発モード
        private BlastMode _blastMode;
        // モーフのフェード
        private float? _morphAlpha;

        /// <summary>
        /// Owns the status view and the shadow-destroying action, so that Dispose releases both
        /// together.
        /// </summary>
        CompositeDisposable _disposables = new CompositeDisposable();

        /// <summary>
        /// The order of steps matters. _param is read from Root before PlayWalk looks up the walk
        /// animation index. The shadow is created after PlayWalk, which only stores a shadow offset
        /// and does not touch _shadow. SetAlpha comes last because it writes to _shadowRoot.
        /// </summary>
        SSCharacter(GameObject gameObject, CharacterType characterType, int imageId, Transform parent)
            : base(gameObject)
        {
            _characterType = characterType;
            _imageId = imageId;
            _setting = GetCharacterSetting(characterType, imageId);
            _state = SSCharacterState.None;
            _visible = true;
            _dir = Dir.S;
            _isEquipWeapon = true;
            _statusView = new CharacterStatusView(gameObject);
            _disposables.Add(_statusView);
            // SSCharacterParam reads its animation indexes from Root. PlayWalk and every other
            // Play method depend on these indexes.
            _param = new SSCharacterParam(Root);

            // Part IDs are looked up once by name. HideSetForce later uses them to show or hide
            // the weapon, shield and weapon-effect parts.
            _weaponId = Root.IDGetParts("weapon");
            _shieldId = Root.IDGetParts("shield");
            _effectId = Root.IDGetParts("effect");

            // Starts at Dir.S with speed 1. _equipmentWeaponRestoreState is still its default
            // None, so no equipment is restored here.
            PlayWalk(_dir, 1.0f);

            // 影
            _shadow = UnityUtils.Create(BundlePath.GetMapobjCharShadow());
            // The shadow is a separate GameObject under the same parent, not a child of the
            // character. It would outlive the character unless this action destroys it on Dispose.
            _disposables.Add(Disposable.Create(delegate
            {
                UnityEngine.Object.Destroy(_shadow);
            }));
            _shadow.transform.SetParent(parent);
            // The shadow uses the SpriteStudio base scale multiplied by the setting's ShadowScale.
            // For example, a ShadowScale of 1.45 gives a shadow 1.45 times the base size.
            _shadow.transform.localScale = Utils.GetSpriteStudioScale() * _setting.ShadowScale;
            // Stored so that SetAlpha can fade the shadow's opacity together with the character's.
            _shadowRoot = _shadow.RootGetChild();

            // 敵のイチゴは初回はアニメーションでα値を上げているので、フェードインで開始する
            if (characterType != CharacterType.HomeEnemy)
            {
                // Image ids 42 and 43 start fully transparent for every type except HomeEnemy. The
                // caller is then expected to fade them in.
                if (imageId == 42 || imageId == 43)
                {
                    SetAlpha(0.0f);
                }
            }
        }

        /// <summary>
        /// Derived only from the CharacterType passed to Create, so HomePlayer, HomeEnemy and
        /// HomeNpc all count as false in these checks.
        /// </summary>
        bool IsPlayer
        {
            get { return _characterType == CharacterType.Player; }
        }

        public bool IsEnemy
        {
            get { return _characterType == CharacterType.Enemy; }
        }

        public bool IsNpc
        {
            get { return _characterType == CharacterType.Npc; }
        }

        public float PositionZ
        {
            get { return Root.transform.position.z; }
        }

        public override bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                // The active flags are set only when the value changes. Hiding the character also
                // hides the shadow, and hidden characters report no running animation.
                if (_visible != value)
                {
                    // キャラクターと影のオン・オフを切り替え。
                    Root.gameObject.SetActive(value);
                    _shadow.gameObject.SetActive(value);

                    _visible = value;
                }
            }
        }

        // ワールド座標での位置
        public Vector3 Position
        {
            get { return Root.transform.position; }
        }

        // 位置情報が存在している場合は位置を返し、それ以外は null を返す
        public Vector3? PositionIfPresent
        {
            // The check is on Root, not on the GameObject. When Root is null, the position is
            // reported as absent instead of being read.
            get
            {
                if (Root == null)
                {
                    return null;
                }
                return Position;
            }
        }

        // ゲームオブジェクトを取得
        public GameObject GetGameObject()
        {
            return GameObject;
        }

        // 実行中のアニメーションフレームNo取得
        public int FrameNoNow
        {
            get
            {
                return Root.FrameNoNow;
            }
        }

        public bool IsAnimarionRunning
        {
            get
            {
                // Returns false whenever the character is hidden, so WaitAnimation and
                // WaitAttackAnimation end at once for a hidden character.
                return Visible && Root.AnimationCheckPlay();
            }
        }

        // 影のローカルスケール
        Vector3 ShadowScale
        {
            get { return _shadow.transform.localScale; }

            set { _shadow.transform.localScale = value; }
        }

        /// <summary>
        /// The two image ids used here match the child paths that ChangeBlastMode looks for.
        /// </summary>
        bool IsBomberSeries
        {
            get { return _characterType == CharacterType.Enemy && (_imageId == 15 || _imageId == 34); }
        }

        SSCharacterSetting GetCharacterSettingDefault()
        {
            var height = Config.ActualMapChipSize / 4f;
            return new SSCharacterSetting(1.0f, new Vector3(0, height), false, null, 0.9999f);
        }

        /// <summary>
        /// Returns the layout setting for a type and image id. The constructor stores it in
        /// _setting, and UpdatePosition, SyncShadowPosition and the shadow scale read from it. The
        /// normal lambda builds the same setting as GetCharacterSettingDefault: scale 1, a vertical
        /// offset of a quarter map chip, not a quad, no shadow offset, and 0.9999 as the last
        /// argument.
        /// </summary>
        SSCharacterSetting GetCharacterSetting(CharacterType characterType, int imageId)
        {
            Func<SSCharacterSetting> normal = () =>
            {
                var height = Config.ActualMapChipSize / 4f;
                return new SSCharacterSetting(1.0f, new Vector3(0, height), false, null, 0.9999f);
            };

            // Every listed type returns inside this switch. The NPC switch has a default, so only
            // Enemy and any unlisted type fall through to the image-id switch below.
            switch (characterType)
            {
                case CharacterType.HomePlayer:
                    return new SSCharacterSetting(1.0f, new Vector3(0, 0.25f), false, null, 10000.0f);

                case CharacterType.Player:
                {
                    return normal();
                }

                case CharacterType.HomeNpc:
                case CharacterType.Npc:
                {
                    // Home NPCs are raised by 0.25, while dungeon NPCs use no vertical offset.
                    // Each NPC image id case then adds its own values on top of that base.
                    var height = characterType == CharacterType.HomeNpc ? new Vector3(0, 0.25f) : Vector3.zero;
                    switch ((NpcImageId)imageId)
                    {
                        case NpcImageId.Witch:
                        default:
                            return new SSCharacterSetting(1.0f, height, false, null, 0.9999f);

                        case NpcImageId.FairyQueen:
                            return new SSCharacterSetting(1.0f, height + new Vector3(0.0f, Utils.Dot2Size(5)), false, height, 0.9999f);

                        case NpcImageId.FairyRed:
                        case NpcImageId.FairyBlue:
                            return new SSCharacterSetting(0.68f, height, false, new Vector3(0.0f, Utils.Dot2Size(5)), 0.9999f);

                        case NpcImageId.Cat:
                            return new SSCharacterSetting(0.8f, height, false, new Vector3(0.0f, -8.0f), 10000.0f);
                    }
                } break;
                case CharacterType.HomeEnemy:
                {
                    return new SSCharacterSetting(1.45f, new Vector3(0, 0f), false, null, 0.9999f);
                }
            }

            // These image ids get a larger scale and a non-null fourth argument. Most of them also
            // pass true as the third argument, the flag that UpdatePosition reads as IsQuad. Any
            // other image id gets the default setting.
            switch (imageId)
            {
                case 18:
                {
                    return new SSCharacterSetting(1.45f, new Vector3(0, Utils.Dot2Size(10)), true, new Vector3(0.0f, Utils.Dot2Size(8)), 0.9999f);
                }
                case 19:
                {
                    return new SSCharacterSetting(2.5f, new Vector3(0, Utils.Dot2Size(10)), true, new Vector3(0.0f, Utils.Dot2Size(22)), 0.9999f);
                }
                case 26:
                {
                    return new SSCharacterSetting(2.0f, new Vector3(0, Utils.Dot2Size(8)), true, new Vector3(0.0f, Utils.Dot2Size(21)), 0.9999f);
                }
                case 40:
                {
                    // Ids 40 and 58 reuse the PositionOffset that normal() produces, instead of
                    // giving their own vertical offset.
                    return new SSCharacterSetting(1.45f, normal().PositionOffset, false, new Vector3(0.0f, Utils.Dot2Size(18)), 0.9999f);
                }
                case 58:
                {
                    return new SSCharacterSetting(1.4f, normal().PositionOffset, true, new Vector3(0.0f, Utils.Dot2Size(11)), 0.9999f);
                }
                default:
                    return GetCharacterSettingDefault();
            }
        }

        /// <summary>
        /// Chooses the player, enemy or NPC asset bundle by type, with the Home variants sharing
        /// the bundle of their counterpart. Any other type throws ArgumentException before anything
        /// is created.
        /// </summary>
        public static SSCharacter Create(CharacterType characterType, int imageId, Transform parent = null)
        {
            Func<CharacterType, int, string> getBundlePath = (type, id) =>
            {
                switch (type)
                {
                    case CharacterType.Player:
                    case CharacterType.HomePlayer:
                        return BundlePath.GetPlayerCharacter(id);
                    case CharacterType.Enemy:
                    case CharacterType.HomeEnemy:
                        return BundlePath.GetEnemyCharacter(id);
                    case CharacterType.Npc:
                    case CharacterType.HomeNpc:
                        return BundlePath.GetNpcCharacter(id);
                    default:
                        throw new ArgumentException();
                }
            };

            var path = getBundlePath.Invoke(characterType, imageId);

            // Without a parent, both the character and its shadow go under
            // Global.SpriteStudioView.
            if (parent == null)
            {
                parent = Global.SpriteStudioView;
            }
            var gameObject = Utils.CreateSpriteStudioGameObject(parent, path);
            return new SSCharacter(gameObject, characterType, imageId, parent);
        }

        /// <summary>
        /// The IsDisposed check makes a second Dispose call do nothing. The status view and shadow
        /// are released before the base class disposes the model.
        /// </summary>
        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            _disposables.Dispose();
            base.Dispose();
        }

        // 武器を非表示
        public void HideWeapon()
        {
            // Sets the restore state to Visible, so the next PlayWalk without dontRestoreEquipment
            // shows or hides the weapon again according to _isEquipWeapon.
            Root.HideSetForce(_weaponId, true);
            _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.Visible;
        }

        // 影を表示する。
        public void ShowShadow()
        {
            _shadow.SetActive(true);
        }
        // 影を非表示にする。
        public void HideShadow()
        {
            _shadow.SetActive(false);
        }

        // 武器の画像を変更する
        void ChangeEquipWeaponTexture(int imageId)
        {
            // The weapon texture name uses a two-digit, zero-padded image id. For example, id 7
            // loads sword_07.
            var texture = AssetBundleAssetLoader.Load<Texture2D>(string.Format("Images/SpriteStudio/Equipment/sword_{0:D2}", imageId));
            // When no texture exists for the id, the method retries with id 1 so that some sword
            // texture is applied.
            if (texture == null)
            {
                ChangeEquipWeaponTexture(1);
                return;
            }
            Assert.IsNotNull(texture);
            // TextureIdにはテーブル番号を指定
            var chengeResult = Root.TextureChangeTableMaterial(4, texture);
            Assert.IsTrue(chengeResult);
        }

        /// <summary>
        /// Opacity is applied to both the character and its shadow, so fades keep the two in step.
        /// </summary>
        public void SetAlpha(float a)
        {
            Root.RateOpacity = a;
            _shadowRoot.RateOpacity = a;
        }

        // 影の座標を同期させる
        public void SyncShadowPosition(Vector3 position)
        {
            // Unlike UpdatePosition, this applies neither the quad shift nor _customShadowOffsetX.
            // Only the setting's shadow offset and the fixed ShadowZ depth are used.
            _shadow.transform.position = Utils.SubstituteZ(position + _setting.ShadowPositionOffset, _setting.ShadowZ);
        }

        // 武器を装備する
        public void EquipWeapon(DungeonItem item)
        {
            // Only weapon items are accepted. The item's ImageId selects the sword texture.
            Assert.IsTrue(item.IsWeapon);
            EquipWeapon(item.ImageId);
        }

        // 武器を装備する
        public void EquipWeapon(int imageId)
        {
            // 画像を差し替える
            ChangeEquipWeaponTexture(imageId);
            // The id is remembered so that RestoreEquipmentWeapon can reapply this texture after
            // PlayWand replaces it with the rod.
            _equipWeaponImageId = imageId;

            // Equipping shows both the weapon part and its effect part. RemoveWeapon hides both.
            Root.HideSetForce(_weaponId, false);
            Root.HideSetForce(_effectId, false);

            _isEquipWeapon = true;
        }

        // 武器を装備をはずす
        public void RemoveWeapon()
        {
            // Also clears _isEquipWeapon. Eat, drink, read and shoot test that flag to decide
            // whether to show the weapon temporarily.
            Root.HideSetForce(_weaponId, true);
            Root.HideSetForce(_effectId, true);
            _isEquipWeapon = false;
        }

        // 盾の画像を変更する
        void ChangeEquipShieldTexture(int imageId)
        {
            // Works like ChangeEquipWeaponTexture but loads shield_NN into texture table 3, and
            // falls back to shield id 1 when the texture is missing.
            var texture = AssetBundleAssetLoader.Load<Texture2D>(string.Format("Images/SpriteStudio/Equipment/shield_{0:D2}", imageId));
            if (texture == null)
            {
                ChangeEquipShieldTexture(1);
                return;
            }
            Assert.IsNotNull(texture);
            // TextureIdにはテーブル番号を指定
            var chengeResult = Root.TextureChangeTableMaterial(3, texture);
            Assert.IsTrue(chengeResult);
        }

        public void EquipShield(DungeonItem item)
        {
            Assert.IsTrue(item.IsShield);
            EquipShield(item.ImageId);
        }

        /// <summary>
        /// The shield state is tracked only by the part's visibility. No flag or restore state is
        /// kept, unlike the weapon.
        /// </summary>
        public void EquipShield(int imageId)
        {
            ChangeEquipShieldTexture(imageId);
            Root.HideSetForce(_shieldId, false);
        }

        public void RemoveShield()
        {
            Root.HideSetForce(_shieldId, true);
        }

        public void UpdatePosition(Vector3 pos)
        {
            // Quad characters are shifted by half a map chip right and half a chip down. For
            // example, with a 64-unit chip, a pos of (0,0) becomes (32,-32) before the offsets are
            // added.
            var position = _setting.IsQuad ? pos + new Vector3(Config.ActualMapChipSize / 2f, -Config.ActualMapChipSize / 2f) : pos;
            Root.transform.position = position + _setting.StandPositionOffset;
            var shadowPos = Utils.SubstituteZ(position + _setting.ShadowPositionOffset, _setting.ShadowZ);
            // The per-direction shadow shift from CorrectionShadowOffsetX takes effect only here,
            // so a change of direction moves the shadow on the next UpdatePosition call.
            shadowPos.x += _customShadowOffsetX;
            _shadow.transform.position = shadowPos;
        }

        public void UpdateScale(Vector3 scale)
        {
            // Writes the same scale to the character and the shadow, which replaces the
            // ShadowScale-based scale set in the constructor.
            GameObject.transform.localScale = scale;
            _shadow.transform.localScale = scale;
        }

        /// <summary>
        /// Turns a grid location into a depth. Each row lowers z by 100 column steps, so within 100
        /// columns the row decides the order. For example, Row 2, Col 3 gives 1 - (0.008*2 -
        /// 0.00008*3) = 0.98424.
        /// </summary>
        public static float CalcZ(Loc loc)
        {
            float deltaZ = GetDeltaZ();

            float intervalZ = deltaZ * 100;

            // Rows reduce z and columns add it back. A later row is therefore always lower than an
            // earlier one, and among cells in the same row a later column is higher.
            return 1.0f - (intervalZ * loc.Row - deltaZ * loc.Col);
        }

        /// <summary>
        /// Spreads the range 0.2 to 1.0 over 100×100 steps, giving 0.8/10000 = 0.00008 per column
        /// step and 0.008 per row step in CalcZ.
        /// </summary>
        public static float GetDeltaZ()
        {
            float minZ = 0.2f;
            float maxZ = 1.0f;
            return ((maxZ - minZ) / 100) / 100;
        }

        public static float GetThresholdZ()
        {
            return GetDeltaZ() * 2f;
        }

        /// <summary>
        /// When the move goes to a different row, it returns the z of the cell with the smaller row
        /// (src or dst) less two column steps (0.00016). A move within the same row keeps the
        /// source z.
        /// </summary>
        public static float GetMovingPositionZ(Loc src, Loc dst)
        {
            if (src.Row < dst.Row)
            {
                return src.ToPosition().z - GetThresholdZ();
            }
            else if (src.Row > dst.Row)
            {
                return dst.ToPosition().z - GetThresholdZ();
            }
            else
            {
                return src.ToPosition().z;
            }
        }

        // 指定した方角に対応するアニメーションのインデックスを取得する
        int GetDirectionNo(Dir dir, int south)
        {
            // -1 means the model has no such animation. The method throws instead of passing an
            // invalid index to Root.
            if (south == -1)
            {
                throw new ArgumentException("アニメーションが定義されていません");
            }

            int directionNo = south;

            // Directional animations are stored as eight consecutive indexes starting at south.
            // For example, if south is 16, NE gives 21. A Dir value not listed leaves the south
            // index.
            switch (dir)
            {
                case Dir.S: directionNo += 0; break;
                case Dir.SW: directionNo += 1; break;
                case Dir.W: directionNo += 2; break;
                case Dir.NW: directionNo += 3; break;
                case Dir.N: directionNo += 4; break;
                case Dir.NE: directionNo += 5; break;
                case Dir.E: directionNo += 6; break;
                case Dir.SE: directionNo += 7; break;
            }
            return directionNo;
        }

        // アニメーションを停止
        public void StopAnimation()
        {
            _state = SSCharacterState.Stop;
            Root.AnimationStop();
        }

        // 指定のアニメーションが終了するまで待機する
        public IEnumerator WaitAnimation(int frameCount = -1)
        {
            // Ends when the animation stops, when frameCount (if not -1) is reached, or after 5
            // seconds of accumulated deltaTime, whichever comes first.
            var elapsedTime = 0.0f;
            while (IsAnimarionRunning)
            {
                // With the default -1, only the stop and the timeout end the wait.
                if (frameCount != -1 && FrameNoNow >= frameCount)
                {
                    break;
                }

                elapsedTime += Time.deltaTime;
                if (elapsedTime > 5.0f)
                {
                    break;
                }

                yield return null;
            }
        }

        // IsAttacking条件のアニメーションが終了するまで待機する
        public IEnumerator WaitAttackAnimation()
        {
            // Only the Attack state is waited on. After SlashAttack, Skill or any other state,
            // this returns at once, even though IsAttacking covers them.
            if (_state != SSCharacterState.Attack) {
                yield break;
            }
            while (IsAnimarionRunning && _state == SSCharacterState.Attack)
            {
                yield return null;
            }
        }

        // 任意のキャラのを除く影のX座標の補正
        void CorrectionShadowOffsetX(Dir dir)
        {
            // Image ids 37, 38, 39 and 44 shift their shadow 3 dots toward the facing side when
            // facing E or W. Every other case resets the shift to 0.
            switch (_imageId)
            {
                // 遊輪救在
                case 37:
                case 38:
                case 39:
                case 44:
                {
                    if(dir == Dir.E)
                    {
                        _customShadowOffsetX = Utils.Dot2Size(3);
                    }
                    else if(dir == Dir.W)
                    {
                        _customShadowOffsetX = -Utils.Dot2Size(3);
                    }
                    else
                    {
                        _customShadowOffsetX = 0.0f;
                    }
                } break;
                default:
                {
                    _customShadowOffsetX = 0.0f;
                } break;
            }
        }

        public void ActivateStatusIcon()
        {
            _statusView.Activate();
        }

        public void DeactivateStatusIcon()
        {
            _statusView.Deactivate();
        }

        //----------------
        // アニメーション
        //----------------

        // 歩行
        public void PlayWalk(Dir dir, float speed = 1, bool dontRestoreEquipment = false)
        {
            // The weapon changes made by eat, throw, wand and similar methods are undone at the
            // start of the next walk. Callers that want the change kept pass dontRestoreEquipment.
            if (_equipmentWeaponRestoreState != SSPlayerEquipmentWeaponRestoreState.None && !dontRestoreEquipment)
            {
                RestoreEquipmentWeapon();
            }

            // Restoring equipment happens before this early return, so a repeated call with the
            // same direction and speed can still restore the weapon.
            if (_state == SSCharacterState.Walk)
            {
                if (_dir == dir && _walkingSpeed == speed)
                {
                    // 状態が変っていなければ、何もしないで終了する
                    return;
                }

                // 状態が変っているので、アニメーションを差し替える
                _dir = dir;
                // The current frame is passed as the start frame, so turning while walking
                // continues the step cycle instead of restarting it.
                var animNo = GetDirectionNo(dir, _param.Walk);
                var nowFrame = Root.FrameNoNow;
                var result = Root.AnimationPlay(animNo, 0, nowFrame, speed, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
                Assert.IsTrue(result);
                CorrectionShadowOffsetX(dir);
            }
            else
            {
                _dir = dir;
                var animNo = GetDirectionNo(dir, _param.Walk);
                // The play count is 0, the same value as Infinity, so the walk loops. It starts
                // from frame 0 because a different animation was playing.
                var result = Root.AnimationPlay(animNo, 0, 0, speed, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
                Assert.IsTrue(result);
                CorrectionShadowOffsetX(dir);
            }
            _state = SSCharacterState.Walk;
            _walkingSpeed = speed;
        }

        // 跳躍
        public void PlayStepping(Dir dir)
        {
            PlayWalk(dir, 2.0f);
        }

        /// <summary>
        /// Any of these three states counts, but only PlayAttack also updates the shadow's
        /// direction offset.
        /// </summary>
        public bool IsAttacking
        {
            get { return _state == SSCharacterState.Attack || _state == SSCharacterState.SlashAttack || _state == SSCharacterState.Skill; }
        }

        // 攻撃
        public void PlayAttack(Dir dir)
        {
            // Each one-shot Play method sets _state before starting the animation.
            // WaitAttackAnimation and IsAttacking read this state, not the animation itself.
            _state = SSCharacterState.Attack;
            var animNo = GetDirectionNo(dir, _param.Attack);
            var result = Root.AnimationPlay(animNo, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
            CorrectionShadowOffsetX(dir);
        }

        // 攻撃
        public void PlaySlashAttack(Dir dir)
        {
            // Unlike PlayAttack, this leaves _customShadowOffsetX as it was.
            _state = SSCharacterState.SlashAttack;
            var animNo = GetDirectionNo(dir, _param.SlashAttack);
            var result = Root.AnimationPlay(animNo, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // スキル
        public void PlaySkill(Dir dir)
        {
            _state = SSCharacterState.Skill;
            var animNo = GetDirectionNo(dir, _param.Skill);
            var result = Root.AnimationPlay(animNo, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // ダメージ
        public void PlayDamage(Dir dir)
        {
            _state = SSCharacterState.Damage;
            var animNo = GetDirectionNo(dir, _param.Damage);
            var result = Root.AnimationPlay(animNo, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 食事
        public void PlayEat()
        {
            // An unequipped character briefly shows the weapon part and marks it for restore. The
            // effect part is left untouched.
            if (!_isEquipWeapon)
            {
                Root.HideSetForce(_weaponId, false);
                _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.Visible;
            }
            _state = SSCharacterState.Eat;
            var result = Root.AnimationPlay(_param.Eat, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 飲む
        public void PlayDrink()
        {
            if (!_isEquipWeapon)
            {
                Root.HideSetForce(_weaponId, false);
                _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.Visible;
            }
            _state = SSCharacterState.Drink;
            var result = Root.AnimationPlay(_param.Drink, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 読む
        public void PlayRead()
        {
            if (!_isEquipWeapon)
            {
                Root.HideSetForce(_weaponId, false);
                _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.Visible;
            }
            _state = SSCharacterState.Read;
            var result = Root.AnimationPlay(_param.Read, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 杖
        public void PlayWand(Dir dir)
        {
            // The weapon texture table is overwritten with the rod texture, so VisibleAndImage
            // makes the next restore reload the sword texture as well as reset visibility.
            _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.VisibleAndImage;
            var texture = AssetBundleAssetLoader.Load<Texture2D>(string.Format("Images/SpriteStudio/Equipment/rod_{0:D2}", 1));
            Assert.IsNotNull(texture);
            // TextureIdにはテーブル番号を指定
            var chengeResult = Root.TextureChangeTableMaterial(4, texture);
            Assert.IsTrue(chengeResult);

            Root.HideSetForce(_weaponId, false);
            Root.HideSetForce(_effectId, false);
            _state = SSCharacterState.Wand;
            var animNo = GetDirectionNo(dir, _param.Attack);
            var result = Root.AnimationPlay(animNo, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 投げる
        public void PlayThrow(Dir dir)
        {
            // The weapon and its effect are hidden only while a weapon is equipped. The
            // directional attack animation is reused for the throw.
            if (_isEquipWeapon)
            {
                Root.HideSetForce(_weaponId, true);
                Root.HideSetForce(_effectId, true);
                _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.Visible;
            }
            _state = SSCharacterState.Throw;
            var animNo = GetDirectionNo(dir, _param.Attack);
            var result = Root.AnimationPlay(animNo, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 睡眠
        public void PlaySleep()
        {
            _state = SSCharacterState.Sleep;
            // The looping sleep also removes the current direction shadow shift from the shadow's
            // present position and sets the stored shift to 0. Without this, the shadow would stay
            // offset while asleep.
            var result = Root.AnimationPlay(_param.Sleep, Infinity, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);

            // For example, if the shift was +3 dots facing E, the shadow moves 3 dots left and
            // later UpdatePosition calls add nothing.
            var x = _customShadowOffsetX;
            _customShadowOffsetX = 0.0f;

            var pos = _shadow.transform.position;
            pos.x -= x;

            _shadow.transform.position = pos;
        }

        // 睡眠 ループしない
        public void PlaySleepJustOnce()
        {
            // Same animation as PlaySleep but played once, and the shadow offset is left as it is.
            _state = SSCharacterState.Sleep;
            var result = Root.AnimationPlay(_param.Sleep, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 寝返り
        public void PlayDie0()
        {
            _state = SSCharacterState.Die0;
            var result = Root.AnimationPlay(_param.Die0, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 死亡
        public void PlayDie1()
        {
            _state = SSCharacterState.Die1;
            // The second death animation loops indefinitely (play count Infinity), unlike the
            // first.
            var result = Root.AnimationPlay(_param.Die1, Infinity, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 召喚
        public void PlaySummon0()
        {
            _state = SSCharacterState.Summon0;
            var result = Root.AnimationPlay(_param.Summon0, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 追加 シールドを掲げる
        public void PlaySummon1()
        {
            _state = SSCharacterState.Summon1;
            var result = Root.AnimationPlay(_param.Summon1, Infinity, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 喜び、手を挙げる
        public void PlayJoy0()
        {
            _state = SSCharacterState.Joy0;
            var result = Root.AnimationPlay(_param.Joy0, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 喜び、手を下げる
        public void PlayJoy1()
        {
            _state = SSCharacterState.Joy1;
            var result = Root.AnimationPlay(_param.Joy1, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 立ち去る
        public void PlayExit(bool isHideShadow = true)
        {
            // The shadow is hidden by default. Pass false to keep it for the exit animation.
            _state = SSCharacterState.Exit;
            var result = Root.AnimationPlay(_param.Exit, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);

            if (isHideShadow)
            {
                HideShadow();
            }
        }

        // 転ぶ
        public void PlayTrip()
        {
            _state = SSCharacterState.Trip;
            var result = Root.AnimationPlay(_param.Trip, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // かまえ
        public void PlayKamae(Dir dir)
        {
            _state = SSCharacterState.Kamae;
            var animNo = GetDirectionNo(dir, _param.Kamae);
            var result = Root.AnimationPlay(animNo, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // 射撃
        public void PlayShoot(Dir dir, int arrowImageId)
        {
            // 幸運の弓の時だけ何故か武器が非表示になるので特別に表示する
            if (!_isEquipWeapon)
            {
                Root.HideSetForce(_weaponId, false);
                _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.Visible;
            }

            // Arrow textures go into texture table 1, chosen by the arrow image id. Unlike the
            // sword and shield loaders, there is no fallback to id 1 here.
            var texture = AssetBundleAssetLoader.Load<Texture2D>(string.Format("Images/SpriteStudio/Equipment/arrow_{0:D2}", arrowImageId));
            Assert.IsNotNull(texture);
            // TextureIdにはテーブル番号を指定
            var chengeResult = Root.TextureChangeTableMaterial(1, texture);
            Assert.IsTrue(chengeResult);

            _state = SSCharacterState.Shoot;
            var animNo = GetDirectionNo(dir, _param.Shoot);
            var result = Root.AnimationPlay(animNo, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // ひっかかれた
        public void PlayScratch()
        {
            _state = SSCharacterState.Scratch;
            var result = Root.AnimationPlay(_param.Scratch, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // あくび
        public void PlayYawn()
        {
            _state = SSCharacterState.Yawn;
            var result = Root.AnimationPlay(_param.Yawn, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        // アニメと直接
        public void Play(string animationName, int playTimes = 1)
        {
            // Plays an animation by name without changing _state or checking the result, so
            // IsAttacking and WaitAttackAnimation do not see it.
            var animNo = Root.IndexGetAnimation(animationName);
            Root.AnimationPlay(animNo, playTimes);
        }

        public void FreezeFalldownLast()
        {
            _state = SSCharacterState.FreezeFalldownLast;
            // Plays the trip animation from frame 39 at speed 0, which holds that single frame.
            var result = Root.AnimationPlay(_param.Trip, 1, 39, 0, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
            Assert.IsTrue(result);
        }

        /// <summary>
        /// Undoes temporary weapon changes. Both parts go back to shown or hidden according to
        /// _isEquipWeapon. The sword texture is reloaded only after a wand use while equipped. The
        /// state then returns to None, so repeated calls do nothing.
        /// </summary>
        void RestoreEquipmentWeapon()
        {
            if (_equipmentWeaponRestoreState == SSPlayerEquipmentWeaponRestoreState.None)
            {
                return;
            }

            // Both parts follow the equip flag, even when only the effect part was changed, as in
            // EnemyCrystal.
            Root.HideSetForce(_weaponId, !_isEquipWeapon);
            Root.HideSetForce(_effectId, !_isEquipWeapon);

            // When nothing is equipped, the rod texture stays in the table, but the weapon part is
            // hidden, so it is not visible.
            if (_equipmentWeaponRestoreState == SSPlayerEquipmentWeaponRestoreState.VisibleAndImage && _isEquipWeapon)
            {
                ChangeEquipWeaponTexture(_equipWeaponImageId);
            }

            _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.None;
        }

        // 爆弾 爆発モード変更
        public void ChangeBlastMode(BlastMode blastMode)
        {
            // Only the two bomber enemy image ids have the fuse child. For every other character
            // this does nothing.
            if (!IsBomberSeries)
            {
                return;
            }

            if (_blastMode == blastMode)
            {
                return;
            }
            // 爆発警告中に状態が他に変わった場合
            if (_blastMode == BlastMode.Alert && blastMode == BlastMode.Active)
            {
                return;
            }
            // The fuse root is searched under either bomber's child path. If neither exists,
            // _blastMode is left unchanged, so a later call can try again.
            var bombTransform = GameObject.transform.Find("position/doukasen/enemy_15_enemy_15_sub") ?? GameObject.transform.Find("position/doukasen/enemy_34_enemy_34_sub");
            if (bombTransform != null)
            {
                var bombRoot = bombTransform.gameObject.RootGetChild();
                bombRoot.ChangeBlastMode(blastMode);
                // The mode is recorded only after the child accepts it, which keeps the same-mode
                // check above accurate.
                _blastMode = blastMode;
            }
        }

        public void OnStatusAdded(StatusType statusType)
        {
            _statusView.Add(statusType);
        }

        public void OnStatusRemoved(StatusType statusType)
        {
            // For bombers, losing sleep, talk or freeze requests the Active blast mode before the
            // icon is removed.
            if (IsBomberSeries)
            {
                switch (statusType)
                {
                    case StatusType.Sleep:
                    case StatusType.Talk:
                    case StatusType.Freeze:
                    {
                        this.ChangeBlastMode(BlastMode.Active);
                    } break;
                }
            }
            _statusView.Remove(statusType);
        }

        /// <summary>
        /// Used as the divisor inside the sine in Morph. A larger value slows the pulse. It can be
        /// changed while Morph is running.
        /// </summary>
        float _morphSpeed = 30;

        public void SetMorphSpeed(float speed)
        {
            _morphSpeed = speed;
        }

        // モーフ掛け続ける
        public IEnumerator Morph()
        {
            // Runs forever and never breaks, so the caller must stop the coroutine. It steps about
            // every 0.017 seconds and reapplies a MIX tint whose alpha pulses with the sine of the
            // frame count.
            var ow = Root.DataGetColorBlendOverwrite();

            var wait = new WaitForSeconds(0.017f);

            var frameCount = 0;

            var isOverMinAlpha = false;
            while (true)
            {
                // Alpha is 0.66 × |sin(frame / _morphSpeed)|. With speed 30, frame 0 gives 0,
                // frame 47 gives about 0.66, and the pulse repeats every π×30 ≈ 94 steps.
                var sin = (float)Math.Abs(Math.Sin(frameCount / _morphSpeed));
                var alpha = 0.66f * sin;
                if (_morphAlpha.HasValue)
                {
                    if (_morphAlpha.Value > 0.26f)
                    {
                        isOverMinAlpha = true;
                    }
                }
                // Once the stored alpha has exceeded 0.26, it is clamped to at least 0.26 from
                // then on. _morphAlpha is a field, so a later Morph run starts with that floor
                // already in force.
                _morphAlpha = Math.Max(isOverMinAlpha ? 0.26f : 0.0f, alpha);
                var c = new Color((float)101 / 255, (float)18 / 255, (float)39 / 255, _morphAlpha.Value);

                ow.SetOverall(KindColorOperation.MIX, ref c);
                frameCount++;

                yield return wait;
            }
        }

        // デビル登場
        public IEnumerator DevilAppear()
        {
            // The sequence is: tint with a fixed MIX color, fade opacity from 0 to 1 over 0.8
            // seconds, hold for 1.3 seconds, then tint white with alpha falling from 1 to 0 over 2
            // seconds.
            var ow = Root.DataGetColorBlendOverwrite();
            {
                var c = new Color((float) 170 / 255, (float) 116 / 255, (float) 223 / 255);
                ow.SetOverall(KindColorOperation.MIX, ref c);
            }

            // CAction.Lerp is called as (duration, from, to, callback), and its result is yielded
            // so that each stage finishes before the next.
            yield return CAction.Lerp(0.8f, 0.0f, 1.0f, a =>
            {
                SetAlpha(a);
            });

            yield return new WaitForSeconds(1.3f);

            // The tint fades out by ending on white at alpha 0, not by releasing the overwrite.
            // ReleaseColorBlendOverwrite does that separately.
            yield return CAction.Lerp(2.0f, 1.0f, 0.0f, a =>
            {
                var c = new Color(1, 1, 1, a);
                ow.SetOverall(KindColorOperation.MIX, ref c);
            });
        }

        public IEnumerator FadeAlpha(float duration, float fromAlpha, float toAlpha)
        {
            return CAction.Lerp(duration, fromAlpha, toAlpha, a =>
            {
                SetAlpha(a);
            });
        }

        public IEnumerator FadeAlpha(EaseType easeType, float duration, float fromAlpha, float toAlpha)
        {
            return CAction.Ease(easeType, duration, fromAlpha, toAlpha, a =>
            {
                SetAlpha(a);
            });
        }

        public IEnumerator FadeWhite(float duration, float fromAlpha = 0.0f, float toAlpha = 1.0f)
        {
            return Fade(duration, Color.white, fromAlpha, toAlpha);
        }

        public IEnumerator Fade(float duration, Color color, float fromAlpha = 0.0f, float toAlpha = 1.0f)
        {
            // The overwrite handle is fetched once and updated every step with the given color's
            // RGB and the interpolated alpha.
            var ow = Root.DataGetColorBlendOverwrite();

            yield return CAction.Lerp(duration, fromAlpha, toAlpha, a =>
            {
                var c = new Color(color.r, color.g, color.b, a);
                ow.SetOverall(KindColorOperation.MIX, ref c);
            });
        }

        public IEnumerator FadeEase(
            EaseType easeType,
            float duration,
            Color color,
            float fromAlpha = 0.0f,
            float toAlpha = 1.0f)
        {
            var ow = Root.DataGetColorBlendOverwrite();

            yield return CAction.Ease(easeType, duration, fromAlpha, toAlpha, a =>
            {
                var c = new Color(color.r, color.g, color.b, a);
                ow.SetOverall(KindColorOperation.MIX, ref c);
            });
        }

        /// <summary>
        /// Status icons are cleared and the depth is set to 0 before the tint and the exit effect
        /// at the current position run side by side.
        /// </summary>
        public IEnumerator EffectExit(MainSystem sys)
        {
            // 状態異常をクリア
            _statusView.Clear();
            // Z is set before Root.transform.position is read for the exit effect, so the effect
            // gets the new z.
            SetPositionZ(0.0f);

            yield return sys.Parallel(
                EffectEscapeSub(),
                SSEffect.Exit(Root.transform.position, 0.01f));
        }

        public IEnumerator EffectEscapeSub()
        {
            var ow = Root.DataGetColorBlendOverwrite();

            var elapsed = 0.0f;
            var duration = 0.1667f;

            // The first phase lasts about 0.1667 seconds, with alpha rising linearly from 0 to
            // 0xC4 on the 0-255 scale while the color stays fixed.
            while (elapsed <= duration)
            {
                var lerpA = 0xC4 * (elapsed / duration);

                var c = new Color(0x80/255f, 0xC4/255f, 1.0f, lerpA/255f);
                ow.SetOverall(KindColorOperation.MIX, ref c);

                elapsed += Time.deltaTime;
                yield return null;
            }

            elapsed = 0.0f;

            // The second phase lasts just as long. Red and green move to 0xFF, and alpha follows
            // green, so it rises from 0xC4 to 0xFF.
            while (elapsed <= duration)
            {
                var t = elapsed / duration;

                var lerpR = Mathf.Lerp(0x80, 0xFF, t);
                var lerpG = Mathf.Lerp(0xC4, 0xFF, t);
                // At t = 0.5, for example, green and alpha are both about 225.5 out of 255.
                var lerpA = lerpG;

                var c = new Color(lerpR / 255f, lerpG / 255f, 1.0f, lerpA / 255f);
                ow.SetOverall(KindColorOperation.MIX, ref c);

                elapsed += Time.deltaTime;
                yield return null;
            }

            // The character ends fully transparent, and so does its shadow.
            SetAlpha(0.0f);
        }

        public IEnumerator EffectRevive(MainSystem sys)
        {
            // A temporary second player model with the same image id is used as the falling ghost.
            // It is moved only through its own Root, so this character is left untouched until the
            // end.
            var c = Create(CharacterType.Player, _imageId);
            yield return null;
            c.RemoveWeapon();
            c.RemoveShield();
            c.HideShadow();
            // After one frame, the copy's weapon, shield and shadow are hidden and its animation
            // is stopped, so it shows as a still body.
            c.StopAnimation();

            var pos = Root.transform.position;
            // The copy starts one map chip above the current position and eases down to it.
            var src = new Vector3(pos.x, pos.y + Config.ActualMapChipSize, pos.z);
            var dst = new Vector3(pos.x, pos.y, pos.z);
            c.Root.transform.position = src;

            sys.Play(SoundEffects.PlayerRevive);

            var elapsed = 0.0f;
            var d = 1.1f;
            // Over 1.1 seconds, y follows an OutCubic curve while the copy's opacity rises
            // linearly from 0.2 to 0.9.
            while (elapsed <= d)
            {
                var t = elapsed / d;
                var y = UTween.Ease(EaseType.OutCubic, src.y, dst.y, t);
                var p = c.Root.transform.position;
                p.y = y;
                c.Root.transform.position = p;
                c.SetAlpha(Mathf.Lerp(0.2f, 0.9f, t));

                elapsed += Time.deltaTime;
                yield return null;
            }

            // The real character resumes a south-facing walk, the copy is disposed, and then a
            // white flash runs: in over 0.3 seconds, hold for 0.08 seconds, out over 0.2 seconds.
            PlayWalk(Dir.S, 1.0f);
            c.Dispose();

            yield return FadeWhite(0.3f, 0.0f ,1.0f);
            yield return new WaitForSeconds(0.08f);
            yield return FadeWhite(0.2f, 1.0f, 0.0f);
        }

        public void ReleaseColorBlendOverwrite()
        {
            Root.DataReleaseColorBlendOverwrite();
        }

        /// <summary>
        /// A temporary enemy model fades in, rises and fades out, timed to the frames of the
        /// crystal effect. Both the enemy and the effect object are destroyed when the effect stops
        /// playing.
        /// </summary>
        public IEnumerator EnemyCrystal(
            int enemyImageId,
            Dir playerDir,
            Vector3 enemyCrystalPosition,
            bool isHideWeaponTrail)
        {
            // Only the effect part is hidden. The Visible restore state makes the next PlayWalk
            // set both parts back by _isEquipWeapon.
            if (isHideWeaponTrail && _isEquipWeapon)
            {
                Root.HideSetForce(_effectId, true);
                _equipmentWeaponRestoreState = SSPlayerEquipmentWeaponRestoreState.Visible;
            }

            var enemy = SSCharacter.Create(CharacterType.Enemy, enemyImageId);

            // The enemy is placed 40 dots above the crystal position, less a quarter map chip,
            // with no shadow and at zero opacity.
            var enemyImageHeight = -(Config.ActualMapChipSize / 4.0f);
            var enemyPositionDefault = enemyCrystalPosition + new Vector3(0.0f, Utils.Dot2Size(40) + enemyImageHeight);
            enemy.UpdatePosition(enemyPositionDefault);
            enemy.HideShadow();
            enemy.PlayWalk(playerDir, 1.0f);
            enemy.SetAlpha(0.0f);

            yield return null;
            // The enemy's walk starts facing playerDir and is stopped after one frame, so it holds
            // a single pose in that direction.
            enemy.StopAnimation();

            var effectGameObject = SSEffect.GetEnemyCrystalGameObject(enemyCrystalPosition);
            var root = effectGameObject.RootGetChild();
            root.AnimationPlay(-1, 1, -1, 0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);

            int offsetY = 0;
            while (root.AnimationCheckPlay())
            {
                var frameCount = root.FrameNoNow;

                // Frames 30 to 40 fade the enemy in from 0 to 1, and frames 80 to 90 fade it out
                // again. For example, frame 35 gives 0.5, and frame 85 gives 0.5.
                if (30 <= frameCount && frameCount <= 40)
                {
                    var alpha = (frameCount - 30.0f) / (40.0f - 30.0f);
                    enemy.SetAlpha(alpha);
                }

                if (80 <= frameCount && frameCount <= 90)
                {
                    var alpha = 1.0f - (frameCount - 80.0f) / (90.0f - 80.0f);
                    enemy.SetAlpha(alpha);
                }

                if (30 <= frameCount && frameCount <= 90)
                {
                    // Over frames 30 to 90, the rise grows in whole dots from 0 to 6. For example,
                    // frame 45 gives (15×6/60) = 1.5, truncated to 1. The position is only
                    // rewritten when that integer changes.
                    var a = (int)((frameCount - 30) * 6.0f / 60.0f);
                    if (offsetY != a)
                    {
                        offsetY = a;
                        enemy.UpdatePosition(enemyPositionDefault + new Vector3(0.0f, Utils.Dot2Size(offsetY)));
                    }
                }

                yield return null;
            }

            // Runs once the effect stops playing. The enemy's Dispose also destroys its shadow.
            enemy.Dispose();
            UnityEngine.Object.Destroy(effectGameObject);
        }

        /// <summary>
        /// Records which Play method ran last. Only Walk (for the repeat check in PlayWalk) and
        /// Attack, SlashAttack and Skill (for IsAttacking and WaitAttackAnimation) are read back.
        /// </summary>
        enum SSCharacterState
        {
            None,
            Walk,
            Attack,
            Skill,
            Damage,
            Eat,
            Sleep,
            Shoot,
            Drink,
            Read,
            Wand,
            Throw,
            Die0,
            Die1,
            Joy0,
            Joy1,
            Exit,
            Trip,
            FreezeFalldownLast,
            Kamae,
            Summon0,
            Summon1,
            Stop,
            SlashAttack,
            Scratch,
            Yawn
        }
    }
}
