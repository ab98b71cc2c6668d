/*
 * Sets up the dungeon minimap's legend and placement. StartInternal fills the six legend labels
 * and hides the info panel. UpdateLayout finds the minimap layer by name and pins it to the
 * top-left corner; it must run before ShowMinimapInfo or HideMinimapInfo, which use the layer it
 * stores. Showing the info panel also enlarges the minimap 1.5 times and sets the dungeon name,
 * and hiding it restores scale 1.
 */
using System.Collections.Generic;
using WelneLio.UI.Controls;
using UnityEngine.UI;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonMiniMapView : CommonView
    {
        [SerializeField]
        private GameObject _minimapInfoLayer;
        [SerializeField]
        private RectTransform _iconGroup;
        /// <summary>
        /// Legend labels by position: player, enemy, item, trap, stairs, water; the list needs at
        /// least six entries.
        /// </summary>
        [SerializeField]
        private List<Text> _iconTexts;
        [SerializeField]
        private Text _dungeonNameText;

        /// <summary>
        /// Assigned only by UpdateLayout.
        /// </summary>
        private GameObject _minimapLayer;

        private Text PlayerText
        {
            get { return _iconTexts[0]; }
        }

        private Text EnemyText
        {
            get { return _iconTexts[1]; }
        }

        private Text ItemText
        {
            get { return _iconTexts[2]; }
        }

        private Text TrapText
        {
            get { return _iconTexts[3]; }
        }

        private Text StairsText
        {
            get { return _iconTexts[4]; }
        }

        private Text WaterText
        {
            get { return _iconTexts[5]; }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            PlayerText.text = TermDefinition.DungeonPage.MiniMap_Player;
            EnemyText.text = TermDefinition.DungeonPage.MiniMap_Enemy;
            ItemText.text = TermDefinition.DungeonPage.MiniMap_Item;
            TrapText.text = TermDefinition.DungeonPage.MiniMap_Trap;
            StairsText.text = TermDefinition.DungeonPage.MiniMap_Stairs;
            WaterText.text = TermDefinition.DungeonPage.MiniMap_Water;

            _minimapInfoLayer.SetActive(false);
        }

        public void UpdateLayout()
        {
            _minimapLayer = InGame.LayerManager.GetLayer("Minimap Layer");
            var minimapRectTransform = _minimapLayer.GetComponent<RectTransform>();
            minimapRectTransform.transform.localPosition = Vector3.zero;
            // Vector2.up is (0, 1), so both anchors sit at the parent's top-left corner and the
            // anchored position (0, -160) puts the minimap 160 units below it.
            minimapRectTransform.anchorMin = Vector2.up;
            minimapRectTransform.anchorMax = Vector2.up;
            minimapRectTransform.anchoredPosition = (Vector2)new Vector3(0, -160);
        }

        public void ShowMinimapInfo(string dungeonName)
        {
            _minimapInfoLayer.SetActive(true);
            // Only x and y are scaled, by 1.5; z stays 1.
            _minimapLayer.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            _dungeonNameText.text = dungeonName;
        }

        public void HideMinimapInfo()
        {
            _minimapInfoLayer.SetActive(false);
            _minimapLayer.transform.localScale = Vector3.one;
        }
    }
}
