/*
 * Renders a character, driven by a view model, through a camera view taken from the data bag and
 * shows it in a raw image. When the view starts, and on each data context change, it recreates the
 * character, applies its initial state and sets its weapon and shield. Later changes to those two
 * properties only re-equip. Equipment changes run as coroutines that wait one frame. Destroying
 * the view hides and disposes the current character.
 */
using System;
using System.Collections;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike
{
	[DataContextType (typeof(RenderCharacterViewModel))]
	public class RenderCharacterView : CommonView, IDataContextType
	{
		[SerializeField]
		RawImage _characterRenderRawImage;

		Transform _spriteStudioView;

		InGame.SSCharacter _character;

		Type IDataContextType.DataContextType { get { return typeof(RenderCharacterViewModel); } }

		public RenderCharacterViewModel ViewModel { get { return (RenderCharacterViewModel) DataContext; } }

		protected override void StartInternal ()
		{
			base.StartInternal ();

			// This transform must be fetched before OnStart, because SetBindingThis uses it both
			// as the parent and as the position of the new character.
			_spriteStudioView = this.GetDataBagValue<Transform> ("SpriteStudioRenderTextureCameraView");
			OnStart ();
		}

		void OnStart()
		{
			DataContextChanged.Subscribe (dc => {
				if (ViewModel == null)
					return;

				SetBindingThis(ViewModel);
				SetEquipedWeapon(ViewModel == null ? null : ViewModel.EquipedWeapon);
				SetEquipedShield(ViewModel == null ? null : ViewModel.EquipedShield);
			});

			// Only the two equipment property names are handled; any other property change is
			// ignored and does not rebuild the character.
			SourcePropertyChangedEvent.Subscribe (value => {
				switch (value.EventArgs.PropertyName) {
				case "EquipedWeapon":
					SetEquipedWeapon(ViewModel == null ? null : ViewModel.EquipedWeapon);
					break;
				case "EquipedShield":
					SetEquipedShield(ViewModel == null ? null : ViewModel.EquipedShield);
					break;
				}
			});

			// Binds a view model that is already present when the view starts.
			if (ViewModel != null) {
				SetBindingThis(ViewModel);
				SetEquipedWeapon(ViewModel == null ? null : ViewModel.EquipedWeapon);
				SetEquipedShield(ViewModel == null ? null : ViewModel.EquipedShield);
			}
		}

		void SetBindingThis(RenderCharacterViewModel value)
		{
			// Disposes any previous character first, so each view keeps at most one live
			// character.
			HideCharacter ();
			_character = InGame.SSCharacter.Create (InGame.CharacterType.HomePlayer, value.CharacterImageId, _spriteStudioView);
			_character.UpdatePosition (_spriteStudioView.position); //CreateでZ値がおかしくなるんだって
			_character.UpdateScale (Vector3.one); //スケールを1に変更（原因不明）
			SetCharacterState (value);

			_characterRenderRawImage.gameObject.SetActive (true);
		}

		void SetCharacterState (RenderCharacterViewModel value)
		{
			// None leaves the character as created; Die runs as a coroutine because it chains two
			// animations.
			switch (value.CharacterState) {
			case RenderCharacterViewModel.InitialRenderCharacterState.None:
				break;
			case RenderCharacterViewModel.InitialRenderCharacterState.Joy:
				_character.PlayJoy1 ();
				break;
			case RenderCharacterViewModel.InitialRenderCharacterState.Die:
				TaskHelper.StartCoroutine(DieIterator (), gameObject).FireAndForget ();
				break;
			}
		}

		void SetEquipedWeapon(RewardItem value)
		{
			TaskHelper.StartCoroutine(SetEquipedWeaponIterator(value), gameObject).FireAndForget();
		}

		void SetEquipedShield(RewardItem value)
		{
			TaskHelper.StartCoroutine(SetEquipedShieldIterator(value), gameObject).FireAndForget();
		}

		IEnumerator SetEquipedWeaponIterator(RewardItem value)
		{
			// Waits one frame before touching the character; a null item removes the piece,
			// otherwise it equips by the item master's image id.
			yield return null;
			if (value == null) {
				_character.RemoveWeapon ();
			}
			else {
				_character.EquipWeapon (value.ItemMaster.ImageId);
			}
		}

		IEnumerator SetEquipedShieldIterator(RewardItem value)
		{
			yield return null;
			if (value == null) {
				_character.RemoveShield ();
			}
			else {
				_character.EquipShield (value.ItemMaster.ImageId);
			}
		}

		IEnumerator DieIterator()
		{
			_character.PlayDie0 ();
			// Polls each frame until the first die animation stops running, then starts the second
			// one.
			while(_character.IsAnimarionRunning) {yield return null;}
			_character.PlayDie1 ();
		}

		#region 破棄
		protected override void OnDestroyInternal ()
		{
			HideCharacter ();

			base.OnDestroyInternal ();
		}

		void HideCharacter()
		{
			// The null check covers a view destroyed before any view model was bound.
			if (_character != null) {
				_character.Visible = false;
				_character.Dispose ();
			}
		}


		#endregion

	}

}
