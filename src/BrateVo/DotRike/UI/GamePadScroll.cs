/*
 * Drives a ScrollRect-backed ListView with a gamepad: Up and Down move a cursor over the active
 * items, the item under the cursor receives UI selection and is scrolled into view, and pressing A
 * reports the cursor index through the selected callback. When no gamepad is connected at
 * construction time, it only sets each item's highlight color equal to its normal color whenever
 * the list data changes, and wires no input. Every subscription goes into one CompositeDisposable,
 * so Dispose ends them all. The scroll math treats the content as one column of nodes that all
 * share the height of the selected item plus the grid's vertical spacing.
 */
using WelneLio;
using WelneLio.UI.Controls;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// ゲームパッドでスクロールバーをいい感じに操作するクラス
    /// </summary>
    public class GamePadScroll : IDisposable
    {
        GridLayoutGroup _gridLayoutGroup;
        ScrollRect _scrollRect;
        RectTransform _viewportRectransform;
        WelneLio.UI.Controls.ListView _listView;

        /// <summary>
        /// Indexes the active items only, so hidden items are skipped.
        /// </summary>
        private int _cursorIndex = 0;

        System.Reactive.Disposables.CompositeDisposable _disposables = new System.Reactive.Disposables.CompositeDisposable();

        public GamePadScroll(GamePadController gamePad, ScrollRect scrollRect, Action<int> selected)
        {
            _scrollRect = scrollRect;
            var content = scrollRect.content;
            _listView = content.GetComponent<WelneLio.UI.Controls.ListView>();

            // The connection check runs once here; a pad connected later does not switch this
            // instance into cursor mode.
            if (GamePadController.IsConnected == false)
            {
                //ゲームパッド未接続時はカーソル操作をせず、ハイライト色だけ調整する
                _disposables.Add(_listView.DataContextChanged.Subscribe(_ =>
                {
                    //これが無いと一度でもパッド交換するとおかしくなる
                    foreach (var item in Items)
                    {
                        var selectable = item.GetComponent<Selectable>();
                        if (selectable == null)
                            continue;

                        //ハイライト時に色が変わらないようにする
                        var colors = selectable.colors;
                        colors.highlightedColor = colors.normalColor;
                        selectable.colors = colors;
                    }
                }));

                return;
            }

            _gridLayoutGroup = content.GetComponent<GridLayoutGroup>();
            _viewportRectransform = scrollRect.viewport;

            // Captured by the lambdas below so the A-button handler is registered at most once, on
            // the first data change that brings items.
            bool initialized = false;

            _disposables.Add(gamePad.Up.On.Subscribe(_ =>
            {
                UpdateCursor(-1);
            }));

            _disposables.Add(gamePad.Down.On.Subscribe(_ =>
            {
                UpdateCursor(1);
            }));

            _disposables.Add(_listView.DataContextChanged.Subscribe(_ =>
            {
                // Each new data set moves the cursor back to the first item and selects it.
                _cursorIndex = 0;
                UpdateCursor(0);

                if (initialized == false
                    && ItemsCount > 0)
                {
                    initialized = true;
                    _disposables.Add(gamePad.ButtonDown(GamePadController.Button.A, () =>
                    {
                        // The Button is looked up at press time on the item under the cursor,
                        // falling back to the first Button among its children.
                        var button = Item.gameObject.GetComponent<Button>();
                        if (button == null)
                        {
                            button = Item.gameObject.GetComponentInChildren<Button>();
                        }
                        return button;
                    }, () =>
                    {
                        selected(_cursorIndex);
                    }));
                }

            }));
        }

        private System.Collections.Generic.IEnumerable<GameObject> Items
        {
            get
            {
                // Filtered anew on every access, so items shown or hidden later are counted
                // without a refresh.
                return _listView.Items.Where(x => x.activeInHierarchy);
            }
        }

        private int ItemsCount
        {
            get
            {
                return Items.Count();
            }
        }

        RectTransform Item
        {
            get
            {
                if (ItemsCount > 0)
                {
                    // Relies on _cursorIndex being within the active items, which UpdateCursor
                    // keeps by clamping.
                    return Items.ElementAt(_cursorIndex).GetComponent<RectTransform>();
                }

                return null;
            }
        }

        void UpdateCursor(int addIndex)
        {
            _cursorIndex += addIndex;

            // Clamped at both ends instead of wrapping, so Up on the first item or Down on the
            // last stays put; with no items the index ends at -1 and the method returns below.
            if (_cursorIndex < 0)
            {
                _cursorIndex = 0;
            }
            else
            {
                if (_cursorIndex >= ItemsCount)
                {
                    _cursorIndex = ItemsCount - 1;
                }
            }

            if (ItemsCount == 0)
            {
                return;
            }

			Scroll(_cursorIndex);

            var view = Items.ElementAt(_cursorIndex);
            var selectable = view.GetComponent<Selectable>();
            if(selectable == null)
            {
                selectable = view.GetComponentInChildren<Selectable>();
            }

            // Clearing the selection first makes Select take effect even when the target is
            // already selected, since the EventSystem ignores selecting the current object again.
            var selected = EventSystem.current.currentSelectedGameObject;
            if (selected != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }

            selectable.Select();
        }

        /// <summary>
        /// Ends every subscription, including the A-button handler.
        /// </summary>
        public void Dispose()
        {
            _disposables.Dispose();
        }

        /// <summary>
        /// Keeps the node at nodeIndex inside the viewport with the least movement, measuring
        /// distances from the content top; verticalNormalizedPosition is 1 at the top, hence the 1
        /// - conversions. Example: height 90 plus spacing 10 gives nodes of 100; with 10 nodes and
        /// a 300 viewport the scrollable length is 700; at the top the view covers 0 to 300, so
        /// node 3 (center 350) takes the lower branch with scrollTo (400 + 10 - 300) / 700 ≈ 0.157,
        /// giving a position of about 0.843.
        /// </summary>
        private void Scroll(int nodeIndex)
        {
            // ノード間のスペース
            var spaceY = _gridLayoutGroup.spacing.y;

            // スクロールバーの現在の位置
            var current = 1 - _scrollRect.verticalNormalizedPosition;

            // ノードの数
            var nodeCount = ItemsCount;

            // 表示領域の長さ
            var viewportHeight = _viewportRectransform.rect.size.y;

            // 表示領域の長さの半分
            var halfViewportHeight = viewportHeight * 0.5f;

            // ノードの長さ
            var nodeHeight = Item.sizeDelta.y + spaceY;

            // 現在の表示位置の中心
            var currentViewportCenter = (nodeHeight * nodeCount - viewportHeight) * current + halfViewportHeight;

            // 現在の表示範囲
            var viewportTop = currentViewportCenter - halfViewportHeight;
            var viewportBottom = currentViewportCenter + halfViewportHeight;

            float nodeCenterPosition = nodeHeight * nodeIndex + nodeHeight / 2;

            // 現在の表示範囲内にいない場合、スクロールバーの位置調整を行う
            if (viewportTop > nodeCenterPosition)
            {
                // 現在表示されている一番上の位置に表示されるように移動
                var scrollTo = (nodeHeight * nodeIndex) / (nodeHeight * nodeCount - viewportHeight);
                // Puts the node's top edge at the viewport's top; e.g. node 0 gives scrollTo 0 and
                // a position of 1.
                _scrollRect.verticalNormalizedPosition = 1 - scrollTo;
            }
            else if (nodeCenterPosition > viewportBottom)
            {
                // 現在表示されている一番下の位置に表示されるように移動
                var scrollTo = (nodeHeight * (nodeIndex + 1) + spaceY - viewportHeight) / (nodeHeight * nodeCount - viewportHeight);
                // Puts the node's bottom edge plus one spacing at the viewport's bottom.
                _scrollRect.verticalNormalizedPosition = 1 - scrollTo;
            }
        }
    }
}
