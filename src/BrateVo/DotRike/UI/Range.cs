/*
 * Axis-aligned bounds of a vertex list's x and y, used to turn a coordinate into a fraction across
 * the graphic for gradient blending. The callers in this code build it only after checking that
 * the list is non-empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    public struct Range
    {
        float _minX;
        float _minY;
        float _maxX;
        float _maxY;
        float _width;
        float _height;

        public Range(List<UIVertex> verts)
        {
            _minX = float.MaxValue;
            _minY = float.MaxValue;
            _maxX = float.MinValue;
            _maxY = float.MinValue;

            for (int i = 0; i < verts.Count; i++)
            {
                var pos = verts[i].position;
                var x = pos.x;
                var y = pos.y;
                if (_minX > x)
                {
                    _minX = x;
                }
                if (_minY > y)
                {
                    _minY = y;
                }
                if (_maxX < x)
                {
                    _maxX = x;
                }
                if (_maxY < y)
                {
                    _maxY = y;
                }
            }

            _width = _maxX - _minX;
            _height = _maxY - _minY;
        }

        /// <summary>
        /// Not clamped: with x spanning 10..110, 60 gives 0.5 and 120 gives 1.2.
        /// </summary>
        public float GetWidthRate(float x)
        {
            return ((float)(x - _minX)) / _width;
        }
        public float GetHeightRate(float y)
        {
            return ((float)(y - _minY)) / _height;
        }
    }
}
