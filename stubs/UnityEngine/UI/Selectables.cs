// Stand-in for Unity UI (UnityEngine.UI): selectables (Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar,
// InputField) with their colour blocks and animation triggers. They hold their values and raise their events; the
// host clicks a button or a toggle by sending it OnPointerClick (or OnSubmit). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }
	}

	/// <summary>The Animator trigger names that a selectable sets for each state.</summary>
	[Serializable]
	public class AnimationTriggers
	{
		public string normalTrigger { get; set; } = "Normal";
		public string highlightedTrigger { get; set; } = "Highlighted";
		public string pressedTrigger { get; set; } = "Pressed";
		public string disabledTrigger { get; set; } = "Disabled";
	}

	/// <summary>
	/// A UI control that can be interacted with: follows pointer and selection events to a state (normal,
	/// highlighted, pressed, disabled) and shows it by tinting its target graphic.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition
		{
			None,
			ColorTint,
		}

		protected enum SelectionState
		{
			Normal,
			Highlighted,
			Pressed,
			Disabled,
		}

		bool _interactable = true;
		bool _pointerDown;
		bool _pointerInside;
		bool _selected;

		public ColorBlock colors { get; set; } = new ColorBlock
		{
			normalColor = Color.white,
			highlightedColor = new Color(0.96f, 0.96f, 0.96f),
			pressedColor = new Color(0.78f, 0.78f, 0.78f),
			disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
			colorMultiplier = 1,
			fadeDuration = 0.1f,
		};

		public Transition transition { get; set; } = Transition.ColorTint;
		Graphic _targetGraphic;

		/// <summary>The graphic the transitions tint: unless set, a Graphic on the same object (as the editor's Selectable.Reset assigns it).</summary>
		public Graphic targetGraphic { get => _targetGraphic ?? (_targetGraphic = GetComponent<Graphic>()); set => _targetGraphic = value; }
		public AnimationTriggers animationTriggers { get; set; } = new AnimationTriggers();
		public Animator animator => GetComponent<Animator>();

		public bool interactable
		{
			get => _interactable;
			set
			{
				if (_interactable == value)
					return;
				_interactable = value;
				if (!value && _selected && EventSystem.current.currentSelectedGameObject == gameObject)
					EventSystem.current.SetSelectedGameObject(null);
				Transit(false);
			}
		}

		/// <summary>Interactable, and no CanvasGroup above it forbids interaction.</summary>
		public virtual bool IsInteractable()
		{
			if (!_interactable)
				return false;
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponents<CanvasGroup>().Any(x => x.enabled && !x.interactable))
					return false;
			return true;
		}

		public virtual void Select() => EventSystem.current.SetSelectedGameObject(gameObject);

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsInteractable())
				Select();
			_pointerDown = true;
			Transit(false);
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			_pointerDown = false;
			Transit(false);
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			_pointerInside = true;
			Transit(false);
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			_pointerInside = false;
			Transit(false);
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			_selected = true;
			Transit(false);
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			_selected = false;
			Transit(false);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Transit(true);
		}

		protected override void OnDisable()
		{
			_pointerDown = _pointerInside = false;
			base.OnDisable();
		}

		SelectionState currentSelectionState =>
			!IsInteractable() ? SelectionState.Disabled
			: _pointerDown && _pointerInside ? SelectionState.Pressed
			: _selected || _pointerInside ? SelectionState.Highlighted
			: SelectionState.Normal;

		void Transit(bool instant)
		{
			if (isActiveAndEnabled)
				DoStateTransition(currentSelectionState, instant);
		}

		/// <summary>Shows a state: with a colour tint, fades the target graphic to the state's colour.</summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			if (!gameObject.activeInHierarchy || transition != Transition.ColorTint || targetGraphic == null)
				return;
			var block = colors;
			var tint = state switch
			{
				SelectionState.Highlighted => block.highlightedColor,
				SelectionState.Pressed => block.pressedColor,
				SelectionState.Disabled => block.disabledColor,
				_ => block.normalColor,
			};
			targetGraphic.CrossFadeColor(tint * block.colorMultiplier, instant ? 0 : block.fadeDuration, true, true);
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		/// <summary>A click: raises <see cref="onClick"/> when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData) => Press();

		public virtual void OnSubmit(BaseEventData eventData) => Press();

		void Press()
		{
			if (IsActive() && IsInteractable())
				onClick.Invoke();
		}
	}

	/// <summary>A switch; in a <see cref="ToggleGroup"/> at most one is on, and one stays on.</summary>
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool _isOn;
		ToggleGroup _group;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn
		{
			get => _isOn;
			set
			{
				var before = _isOn;
				_isOn = value;
				if (_group != null && IsActive() && (_isOn || !_group.AnyTogglesOn()))
				{
					_isOn = true;
					_group.NotifyToggleOn(this);
				}
				if (_isOn != before)
					onValueChanged.Invoke(_isOn);
			}
		}

		public ToggleGroup group
		{
			get => _group;
			set
			{
				if (_group != null)
					_group.UnregisterToggle(this);
				_group = value;
				if (value != null && IsActive())
				{
					value.RegisterToggle(this);
					if (_isOn)
						value.NotifyToggleOn(this);
				}
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData) => InternalToggle();

		public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();

		void InternalToggle()
		{
			if (IsActive() && IsInteractable())
				isOn = !isOn;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (_group != null)
				_group.RegisterToggle(this);
		}

		protected override void OnDisable()
		{
			if (_group != null)
				_group.UnregisterToggle(this);
			base.OnDisable();
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		/// <summary>The toggles enabled in this group (not copied by Instantiate: a copy's toggles register when enabled).</summary>
		sealed class Members
		{
			public readonly List<Toggle> toggles = new List<Toggle>();
		}

		readonly Members _members = new Members();

		internal void RegisterToggle(Toggle toggle)
		{
			if (!_members.toggles.Contains(toggle))
				_members.toggles.Add(toggle);
		}

		internal void UnregisterToggle(Toggle toggle) => _members.toggles.Remove(toggle);

		internal bool AnyTogglesOn() => _members.toggles.Any(x => x.isOn);

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (var other in _members.toggles.ToArray())
				if (other != toggle)
					other.isOn = false;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float _value;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public RectTransform fillRect { get; set; }

		/// <summary>The value, kept between 0 and 1; a change raises <see cref="onValueChanged"/>.</summary>
		public float value
		{
			get => _value;
			set
			{
				var clamped = Mathf.Clamp01(value);
				if (_value == clamped)
					return;
				_value = clamped;
				onValueChanged.Invoke(clamped);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		public enum Direction
		{
			LeftToRight,
			RightToLeft,
			BottomToTop,
			TopToBottom,
		}

		float _value;

		public Direction direction { get; set; }

		public float value
		{
			get => _value;
			set => _value = Mathf.Clamp01(value);
		}
	}

	public class InputField : Selectable
	{
		Graphic _placeholder;

		public string text { get; set; } = "";

		/// <summary>The hint shown while the field is empty: as in Unity's default input field, a Text child "Placeholder".</summary>
		public Graphic placeholder
		{
			get
			{
				if (_placeholder == null)
				{
					var child = new GameObject("Placeholder");
					child.transform.SetParent(transform, false);
					_placeholder = child.AddComponent<Text>();
				}
				return _placeholder;
			}
			set => _placeholder = value;
		}
	}
}
