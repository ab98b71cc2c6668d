/*
 * Turns a held direction into repeated pulses, like a key repeat. The caller passes the pressed
 * state once per frame. The first pressed frame emits on On, the next emission comes after 0.5 s
 * held and then every 0.1 s, and releasing resets the cycle.
 */
using System;
using System.Reactive.Subjects;
using WelneLio;
using UnityEngine;

namespace BrateVo.DotRike
{
    public class Cursor
    {
        private const float DefaultFirstRepeatSec = 0.5f;
        private const float DefaultRepeatSec = 0.1f;

        private Subject<Null> _on = new Subject<Null>();
        public IObservable<Null> On { get { return _on; } }
        /// <summary>
        /// Seconds since the last emission while held; null means not held, which makes the next
        /// pressed frame a fresh press.
        /// </summary>
        private float? _onSec = null;
        private float _repeatSec = 0.5f;

        public void Update(bool pressed)
        {
            if (pressed)
            {
                if (!_onSec.HasValue)
                {
                    _on.OnNext(null);
                    _onSec = 0;
                    _repeatSec = DefaultFirstRepeatSec;
                }
                else
                {
                    if (_onSec.Value > _repeatSec)
                    {
                        _on.OnNext(null);
                        _onSec = 0;
                        _repeatSec = DefaultRepeatSec;
                    }
                }
                // Time is added after the check, so the frame that emits also counts toward the
                // next interval.
                _onSec += Time.deltaTime;
            }
            else
            {
                _onSec = null;
            }
        }
    }
}
