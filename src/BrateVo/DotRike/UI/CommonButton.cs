/*
 * Wraps a Unity Button so each click first plays a sound and then emits through the inherited
 * click stream, and exposes the button's label text and interactable flag. The Button and the
 * label Text are looked up lazily on first use and cached.
 */
using WelneLio.UI.Controls;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// 基本コンポーネント（CommonButton）
    /// ボタンにサウンドつけただけ
    /// </summary>
    public class CommonButton : CommonView, IAudioConsumer, IComposite
    {
        UnityEngine.UI.Button _uiButton;

        UnityEngine.UI.Text _text;

        /// <summary>
        /// Defaults to the confirm sound; callers may swap it, as the input dialog does for its
        /// cancel button.
        /// </summary>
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

        public Button UIButton
        {
            get
            {
                if(_uiButton == null)
                {
                    _uiButton = GetComponent<Button>();
                }

                return _uiButton;
            }
        }

        protected override void AwakeInternal()
        {
            base.AwakeInternal();

            // The sound plays before subscribers receive the click.
            UIButton.onClick.AddListener(() =>
            {   
                this.Play(Sound);
                _Click.OnNext(this);
            });
        }
        public Text Text
        {
            get
            {
                if(_text == null)
                {
                    // Inactive children are included and the first Text found wins; if there is
                    // none, null is returned and the search runs again on the next access.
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
                // Setting a label does nothing when the button has no Text child, because Label
                // reads null then.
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
                return UIButton.interactable;
            }

            set
            {
                UIButton.interactable = value;
            }    
        }
    }
}
