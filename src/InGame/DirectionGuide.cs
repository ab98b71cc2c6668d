/*
 * Displays a direction guide around a character: arrow sprites at the edges and corners of the
 * character's cell, plus up to eight marks laid on the cells ahead in one direction, stopping at
 * the first wall cell. Both sets of sprites are created on the first ShowArrow or Show call, while
 * the arrow list is still empty. After that they are reused, and later calls only move them and
 * turn them on or off. Arrow i always pairs with entry i of the direction table, because
 * SetupArrows walks that table in order.
 */
using BrateVo.DotRike;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
    public class DirectionGuideView
    {
        struct Direction
        {
            public Dir dir;
            public Vector3 offset;
        }

        private List<Direction> _directions;
        private List<GameObject> _arrows;
        private List<GameObject> _marks;

        /// <summary>
        /// Each offset is half a map chip from the character's position, so a straight direction
        /// lands on an edge midpoint and a diagonal on a corner. With a chip size of 64, UpRight
        /// sits at (32, 32, 0).
        /// </summary>
        public DirectionGuideView()
        {
            float half = Config.ActualMapChipSize / 2f;
            _directions = new List<Direction>
            {
                new Direction { dir = Dir.Up, offset = new Vector3(0, half, 0) },
                new Direction { dir = Dir.UpRight, offset = new Vector3(half, half, 0) },
                new Direction { dir = Dir.Right, offset = new Vector3(half, 0, 0) },
                new Direction { dir = Dir.DownRight, offset = new Vector3(half, -half, 0) },
                new Direction { dir = Dir.Down, offset = new Vector3(0, -half, 0) },
                new Direction{ dir = Dir.DownLeft, offset = new Vector3(-half, -half, 0) },
                new Direction { dir = Dir.Left, offset = new Vector3(-half, 0, 0) },
                new Direction { dir = Dir.UpLeft, offset = new Vector3(-half, half, 0) },
            };
            _arrows = new List<GameObject>();
            _marks = new List<GameObject>();
        }
        /// <summary>
        /// Creates eight hidden marks that play the "box" animation, one for each step Show walks
        /// ahead. The assert stops a second setup from doubling the list.
        /// </summary>
        private void SetupMarks()
        {
            Assert.IsTrue(_marks.Count == 0);
            Transform spriteStudioRoot = Global.SpriteStudioView;
            for (int i = 0; i < 8; i++)
            {
                var view = UnityUtils.Create(BundlePath.GetMapobjCursorTurn(), null);
                view.transform.SetParent(spriteStudioRoot);
                view.transform.localScale = Utils.GetSpriteStudioScale();

                var uiRoot = Library_SpriteStudio.Utility.Parts.RootGetChild(view);
                var index = uiRoot.IndexGetAnimation("box");
                uiRoot.AnimationPlay(index, -1, -1, 0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);

                view.SetActive(false);
                _marks.Add(view);
            }
        }
        /// <summary>
        /// Maps a direction to the number used in its arrow animation name through a fixed table.
        /// For example, Dir.Up is at position 4 and produces "arrow_4". A direction missing from
        /// the table gets -1 from Array.IndexOf.
        /// </summary>
        private int GetArrowIndex(Dir dir)
        {
            // 画像はダンジョンアニメで同じものを使用しているため、キャラクタの向きと画像のindexが合っていません
            var table = new Dir[] { Dir.Down, Dir.DownLeft, Dir.Left, Dir.UpLeft, Dir.Up, Dir.UpRight, Dir.Right, Dir.DownRight };
            return Array.IndexOf(table, dir);
        }
        /// <summary>
        /// Arrows start at the given center, but ShowArrow and Show reposition them on every call.
        /// </summary>
        private void SetupArrows(Vector3 center)
        {
            Assert.IsTrue(_arrows.Count == 0);
            foreach (var direction in _directions)
            {
                var view = UnityUtils.Create(BundlePath.GetMapobjCursorTurn(), null);
                view.transform.SetParent(Global.SpriteStudioView);
                view.transform.localScale = Utils.GetSpriteStudioScale();

                var uiRoot = Library_SpriteStudio.Utility.Parts.RootGetChild(view);
                var index = uiRoot.IndexGetAnimation(string.Format("arrow_{0}", GetArrowIndex(direction.dir)));
                uiRoot.AnimationPlay(index, -1, -1, 0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);

                view.transform.position = center + direction.offset;
                _arrows.Add(view);
            }
        }

        private void Setup(Vector3 center)
        {
            SetupArrows(center);
            SetupMarks();
        }
        public void ShowArrow(Vector3 characterPosition, Transform parent)
        {
            if (_arrows.Count == 0)
            {
                Setup(characterPosition);
            }

            for (int i = 0; i < _arrows.Count; i++)
            {
                // Only directions whose underlying enum value is odd are shown here. Each arrow is
                // also moved under the caller's transform, which Show does not do.
                _arrows[i].SetActive((int)_directions[i].dir % 2 == 1);
                _arrows[i].transform.position = characterPosition + _directions[i].offset;
                _arrows[i].transform.SetParent(parent);
            }
        }

        public void Show(Vector3 characterPosition, Dir dir, Loc loc, Floor floor)
        {
            if (_arrows.Count == 0)
            {
                Setup(characterPosition);
            }
            for (int i = 0; i < _arrows.Count; i++)
            {
                _arrows[i].SetActive(_directions[i].dir == dir);
                _arrows[i].transform.position = characterPosition + _directions[i].offset;
            }

            // Set at the first wall cell, this makes every later mark stay hidden even if cells
            // beyond the wall are open.
            var isWallStopped = false;
            Loc current = loc;
            for (int i = 0; i < _marks.Count; i++)
            {
                // Mark i sits i+1 cells ahead of loc. If the third cell ahead is a wall, marks 0
                // and 1 are shown and marks 2 to 7 are hidden.
                current = current.Forward(dir);
                if (floor.IsWallCell(current) || isWallStopped)
                {
                    _marks[i].SetActive(false);
                    isWallStopped = true;
                }
                else
                {
                    // The mark keeps the cell's x and y, but its z is replaced by a fixed value.
                    var position = Utils.SubstituteZ(current.ToPosition(), 0.9998f);
                    _marks[i].transform.position = position;
                    _marks[i].SetActive(true);
                }
            }
        }

        /// <summary>
        /// Before the first Show or ShowArrow both lists are empty, so this does nothing.
        /// </summary>
        public void Hide()
        {
            for (int i = 0; i < _arrows.Count; i++)
            {
                _arrows[i].SetActive(false);
            }
            for (int i = 0; i < _marks.Count; i++)
            {
                _marks[i].SetActive(false);
            }
        }
    }
}
