/*
 * Footer entry for the dungeon page that pairs a gamepad button icon with a caption. Initialize
 * fills both parts, and SetColor tints the icon and the caption together so they stay matched.
 */
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonFooterContent : AsyncFrameworkElement
    {
        [SerializeField]
        private Image _iconImage;

        [SerializeField]
        private Text _text;

        public DungeonFooterContent()
        {
        }

        public void Initialize(GamePadController.Button btnNo, string text)
        {
            _iconImage.SetGamePadIconImage(btnNo);
            _text.text = text;
        }

        public void SetColor(Color color)
        {
            _iconImage.color = color;
            _text.color = color;
        }
    }

}
