/*
 * Carries what the character preview needs: the image id, looked up once from the character
 * master, a fixed initial pose, and the equipped weapon and shield, which raise change
 * notifications.
 */
using System.ComponentModel;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike
{
	public class RenderCharacterViewModel : DisposeOnDetachingBindableBase
	{
		public enum InitialRenderCharacterState
		{
			None = 0,
			Joy = 1,
			Die = 2,
		}

		/// <summary>
		/// Weapon and shield live in this struct so SetProperty can take them by ref. The
		/// notification names match the strings the view switches on.
		/// </summary>
		struct NotifyRecord
		{
			public RewardItem EquipedWeapon;
			public RewardItem EquipedShield;
		}

		NotifyRecord _value = new NotifyRecord();

		public RenderCharacterViewModel(int characterMasterId, MasterRepository masters, RewardItem equipedWeapon, RewardItem equipedShield, InitialRenderCharacterState state = InitialRenderCharacterState.None)
		{
			var master = masters.GetCharacter(characterMasterId);
			CharacterImageId = master.ImageId;
			CharacterState = state;
			EquipedWeapon = equipedWeapon;
			EquipedShield = equipedShield;
		}

		/// <summary>
		/// One shared args instance per property is reused for every change notification.
		/// </summary>
		static readonly PropertyChangedEventArgs EquipedWeaponProperty = new PropertyChangedEventArgs ("EquipedWeapon");
		public RewardItem EquipedWeapon
		{
			get{ return _value.EquipedWeapon; }
			set{ SetProperty (ref _value.EquipedWeapon, value, EquipedWeaponProperty); }
		}

		static readonly PropertyChangedEventArgs EquipedShieldProperty = new PropertyChangedEventArgs ("EquipedShield");
		public RewardItem EquipedShield
		{
			get{ return _value.EquipedShield; }
			set{ SetProperty (ref _value.EquipedShield, value, EquipedShieldProperty); }
		}

		public int CharacterImageId { get; private set; }

		public InitialRenderCharacterState CharacterState { get; private set; }
	}
}
