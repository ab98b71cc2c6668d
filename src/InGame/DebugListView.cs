/*
 * Builds a scrolling list of buttons, each an instance of _prefab placed under _contentRoot with a
 * title and a callback. Each click runs the callback and publishes its bool through
 * ObserveItemClick, so one subscriber sees every item's result.
 */
using BrateVo.DotRike.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Reactive.Subjects;

namespace InGame
{
    public class DebugListView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _contentRoot;

        [SerializeField]
        private RectTransform _prefab;

        Subject<bool> _subjectItemClick = new Subject<bool>();

        public IObservable<bool> ObserveItemClick
        {
            get { return _subjectItemClick; }
        }

        /// <summary>
        /// Unity's Destroy takes effect at the end of the frame, so old items are still children
        /// until then, and a vertical normalized position of 1 scrolls to the top.
        /// </summary>
        public void Clear(bool resetScrollPosition = true)
        {
            foreach (Transform elem in _contentRoot.transform)
            {
                Destroy(elem.gameObject);
            }

            if (resetScrollPosition)
            {
                var scrollView = GetComponentInChildren<ScrollRect>();
                scrollView.verticalNormalizedPosition = 1f;
            }
        }

        public void AddContent(string title, Func<bool> clickCallback)
        {

            RectTransform rect = Instantiate(_prefab);

            rect.SetParent(_contentRoot.transform, false);

            var button = rect.GetComponent<CommonButton>();

            button.Label = title;

            button.Click.Subscribe((e) =>
            {
                bool ret = clickCallback();

                _subjectItemClick.OnNext(ret);
            });
        }
    }
}
