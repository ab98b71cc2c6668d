/*
 * Wraps a Unity Toggle with a click sound, a label, on/off and group access, and a stream of value
 * changes. The Toggle and the label Text are found lazily and cached. At start, pointer clicks are
 * hooked to play Sound, and the toggle joins the nearest ToggleGroup on itself or a parent if none
 * is assigned.
 */
using System;
using System.Linq;
using WelneLio.UI.Controls;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    public class CommonToggle : CommonTangibleView, IAudioConsumer, IToggleContent
    {
        Toggle _uIToggle;

        WelneLio.Audio.IPlayList _sound = ResourceModel.SoundEffects.SystemOk;
        public WelneLio.Audio.IPlayList Sound
        {
            get
            {
                return _sound;
            }

            set
            {
                _sound = value;
            }
        }
        public Toggle UIToggle
        {
            get
            {
                // The ?? assignment looks the Toggle up once and reuses it afterward.
                return _uIToggle ?? (_uIToggle = GetComponent<Toggle>());
            }
        }

        public bool IsOn
        {
            get
            {
                return UIToggle.isOn;
            }
            set
            {
                UIToggle.isOn = value;
            }
        }

        public ToggleGroup Group
        {
            get
            {
                return UIToggle.group;
            }

            set
            {
                UIToggle.group = value;
            }
        }

        System.IObservable<bool> _isOnChanged;
        public System.IObservable<bool> IsOnChanged
        {
            get
            {
                // The observable is built once, but each subscriber opens its own listener on
                // onValueChanged, and disposing a subscriber's handle removes only that listener.
                return _isOnChanged ?? (_isOnChanged = System.Reactive.Linq.Observable.Create<bool>(e =>
                {
                    return UIToggle.onValueChanged.AsObservable().Subscribe(isOn =>
                    {
                        e.OnNext(isOn);
                    });
                }));
            }
        }

        UnityEngine.UI.Text _text;
        public UnityEngine.UI.Text Text
        {
            get
            {
                if(_text == null)
                {
                    // Inactive children count too; the first Text wins, and with none the lookup
                    // repeats on every access.
                    var texts = GetComponentsInChildren<Text>(true);
                    if(texts.Any())
                    {
                        _text = texts[0];
                    }
                }

                return _text;
            }
        }

        public string Label
        {
            get
            {
                return Text != null ? Text.text : null;
            }
            
            set
            {
                // With no Text child Label is null, so the assignment is skipped.
                if(Label != null)
                {
                    Text.text = value;
                }
            }
        }

        public bool Interactable
        {
            get
            {
                return UIToggle.interactable;
            }

            set
            {
                UIToggle.interactable = value;
            }    
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            // Only pointer clicks play the sound; changing IsOn from code stays silent.
            UIToggle.OnPointerClickAsObservable().Subscribe(_ =>
            {
                this.Play(Sound);
            });

            // An assigned group is kept; otherwise the nearest ToggleGroup on this object or a
            // parent is used, so toggles placed under a group behave as one choice without manual
            // wiring.
            if (Group == null)
            {
                var group = GetComponentInParent<ToggleGroup>();
                if (group != null)
                    Group = group;
            }
        }
    }
}
