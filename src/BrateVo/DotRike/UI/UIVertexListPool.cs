/*
 * Reuses vertex lists between mesh rebuilds through a stack: Get pops a free list or creates one,
 * and Release clears it and pushes it back. Cleared lists keep their capacity, so pre-sized
 * buffers stay large. CountAll counts lists ever created; CountInactive is how many wait in the
 * stack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    static class UIVertexListPool
    {
        static readonly Stack<List<UIVertex>> _stack = new Stack<List<UIVertex>>();

        public static int CountAll { get; private set; }
        public static int CountActive { get { return CountAll - CountInactive; } }
        public static int CountInactive { get { return _stack.Count; } }

        public static List<UIVertex> Get()
        {
            List<UIVertex> element;
            if (_stack.Count == 0)
            {
                element = new List<UIVertex>();
                CountAll++;
            }
            else
            {
                element = _stack.Pop();
            }

            return element;
        }

        public static void Release(List<UIVertex> element)
        {
            element.Clear();
            _stack.Push(element);
        }
    }
}
