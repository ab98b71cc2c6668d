/*
 * Shows dungeon log messages in a window that holds two lines and animates each overflow as a
 * scroll. Callers push entries of one or two lines with Enqueue. Update drives a three-state
 * machine, advancing its timer by Time.deltaTime. Hidden waits for the first entry and makes the
 * window visible. ScrollFinished adds further entries at least 0.18 s apart. Scrolling slides the
 * scrollbar from top to bottom and then trims to the last two lines. After 3.6 s with nothing new
 * queued, Clear hides the window and empties the lines.
 */
using System.Collections.Generic;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using InGame;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonMessageView : CommonView
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Text _messageText;
        [SerializeField] private ScrollRect _messageWindow;

        /// <summary>
        /// Entries waiting to be displayed; each holds one or two lines and moves into _messages as
        /// a unit.
        /// </summary>
        private readonly Queue<string[]> _queue = new Queue<string[]>();
        /// <summary>
        /// Lines currently in the window, oldest first; may briefly hold three or four lines while
        /// a scroll runs.
        /// </summary>
        private readonly Messages _messages = new Messages();
        private ScrollState _scrollState;
        /// <summary>
        /// Seconds spent in the current state; reset on every state change and whenever a line is
        /// added.
        /// </summary>
        private float _scrollElapsed;

        // ReSharper disable once InconsistentNaming
        private enum ScrollState
        {
            // ReSharper disable once InconsistentNaming
            Hidden,
            // ReSharper disable once InconsistentNaming
            Scrolling,
            // ReSharper disable once InconsistentNaming
            ScrollFinished
        }

        /// <summary>
        /// FIFO of displayed lines; Compact keeps only the newest two, matching the window height.
        /// </summary>
        private class Messages
        {
            private readonly Queue<string> _stringQueue = new Queue<string>();

            public int Count
            {
                get { return _stringQueue.Count; }
            }

            public void Add(string[] ss)
            {
                // The assertion rejects entries longer than two lines.
                Assert.IsTrue(ss.Length <= 2);
                foreach (var s in ss)
                {
                    _stringQueue.Enqueue(s);
                }
            }

            public string ToText()
            {
                var text = string.Empty;
                foreach (var s in _stringQueue)
                {
                    text += s + "\n";
                }
                // Each line is followed by a newline and trailing newlines are trimmed, so lines A
                // and B become "A\nB".
                return text.TrimEnd('\n');
            }

            public void Compact()
            {
                // Drops the oldest lines first: with A, B and C displayed, A is removed, leaving B
                // and C.
                while (_stringQueue.Count > 2)
                {
                    _stringQueue.Dequeue();
                }
            }

            public void Clear()
            {
                _stringQueue.Clear();
            }
        }

        public bool HasNextMessage
        {
            get { return _queue.Count > 0; }
        }

        public void Enqueue(string[] message)
        {
            _queue.Enqueue(message);
        }

        private void SetText(string text)
        {
            _messageText.text = text;
        }

        private void SetScrollValue(float value)
        {
            _messageWindow.verticalScrollbar.value = value;
        }

        private void Clear()
        {
            _canvasGroup.alpha = 0f;
            _messageText.text = string.Empty;
            // Scrollbar value 1 is the top of the ScrollRect, the resting position between
            // scrolls.
            _messageWindow.verticalScrollbar.value = 1f;

            _scrollElapsed = 0f;
            _scrollState = ScrollState.Hidden;
            _messages.Clear();
        }

        public void Update()
        {
            switch (_scrollState)
            {
                case ScrollState.Hidden:
                    // The first entry after hiding is shown at once without a scroll, since it
                    // fits in two lines.
                    if (_queue.Count > 0)
                    {
                        _canvasGroup.alpha = 1f;

                        _scrollElapsed = 0f;
                        _scrollState = ScrollState.ScrollFinished;

                        _messages.Add(_queue.Dequeue());
                        SetText(_messages.ToText());
                        SetScrollValue(1f);
                    }
                    break;
                case ScrollState.Scrolling:
                    _scrollElapsed += Time.deltaTime;

                    // The scroll is slightly faster, 0.30 s instead of 0.35 s, when more than two
                    // entries are still waiting.
                    var baseTime = _queue.Count > 2 ? 0.30f : 0.35f;
                    // Mathf.Lerp clamps t, so the value runs from 1 to 0 and holds at 0 once the
                    // elapsed time reaches baseTime; for example, 0.175 s into a 0.35 s scroll
                    // gives 0.5.
                    var value = Mathf.Lerp(1f, 0f, _scrollElapsed / baseTime);
                    SetScrollValue(value);

                    if (_scrollElapsed >= baseTime)
                    {
                        _scrollElapsed = 0f;
                        _scrollState = ScrollState.ScrollFinished;

                        // After the scroll, the oldest lines are dropped and the scrollbar jumps
                        // back to the top, so the window shows the last two lines with no
                        // overflow.
                        _messages.Compact();
                        SetText(_messages.ToText());
                        SetScrollValue(1f);
                    }
                    break;
                case ScrollState.ScrollFinished:
                    _scrollElapsed += Time.deltaTime;

                    if (_queue.Count > 0)
                    {
                        // New entries are spaced at least 0.18 s apart.
                        if (_scrollElapsed >= 0.18f)
                        {
                            _scrollElapsed = 0f;
                            var message = _queue.Dequeue();
                            _messages.Add(message);
                            SetText(_messages.ToText());
                            // Only overflow past two lines needs a scroll; one line shown plus a
                            // one-line entry gives two lines and stays in this state.
                            if (_messages.Count > 2)
                            {
                                _scrollState = ScrollState.Scrolling;
                            }
                            else
                            {
                                _scrollState = ScrollState.ScrollFinished;
                            }
                        }
                    }
                    else
                    {
                        // The window hides 3.6 s after the last line was added or the last scroll
                        // finished.
                        if (_scrollElapsed >= 3.6f)
                        {
                            Clear();
                        }
                    }
                    break;
                default:
                    Assert.Fail();
                    break;
            }
        }
    }
}
