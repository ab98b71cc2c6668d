/*
 * Holds the serialized UI references for the result detail dialog: title and description texts,
 * the character preview, and a label/value pair for each result stat. Initialize plays the
 * dialog-open sound and sets the title; the derived dialog calls it while starting.
 */
using System;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike
{
	public partial class AdventureResultDetailDialogBase : ResultDialogBase<AdventureResultDetailDialogResult>, IAudioConsumer
	{
		[SerializeField]
		Text _titleText;

		[SerializeField]
		Text _descriptionText;

		[SerializeField]
		protected RenderCharacterView _characterRenderView;

		[SerializeField]
		ResultProperty _level;

		[SerializeField]
		ResultProperty _hp;

		[SerializeField]
		ResultProperty _power;

		[SerializeField]
		ResultProperty _exp;

		[SerializeField]
		ResultProperty _gold;

		[SerializeField]
		ResultProperty _weapon;

		[SerializeField]
		ResultProperty _shield;

		[SerializeField]
		ResultProperty _accessory;

		[SerializeField]
		ResultProperty _turn;

		[SerializeField]
		ResultProperty _time;

		[SerializeField]
		ResultProperty _score;

		[SerializeField]
		protected ResultProperty _floor;

		/// <summary>
		/// A value type, so a copy taken from a field shares its Text references, but assigning
		/// Label or Value on the copy leaves the field itself unchanged.
		/// </summary>
		[Serializable]
		protected struct ResultProperty
		{
			[SerializeField]
			Text _label;

			[SerializeField]
			Text _value;

			public Text Label {
				get {
					return _label;
				}
				set {
					_label = value;
				}
			}

			public Text Value {
				get {
					return _value;
				}
				set {
					_value = value;
				}
			}
		}

		protected void Initialize ()
		{
			this.Play (SoundEffects.SystemOpenDialog);
			_titleText.text = TermDefinition.AdventureResultDetailDialog.Title;
		}
	}
}
