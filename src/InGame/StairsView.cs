/*
 * Switches one map cell between a stairs object and a plain floor object, and on the bottom floor
 * also controls a separate crystal. Show and Hide act only when IsVisible actually changes, so
 * repeated calls do nothing. The crystal and plate methods set objects directly without touching
 * IsVisible. Dispose releases only the crystal.
 */
using BrateVo.DotRike;
using System;
using UnityEngine;

namespace InGame
{
    public class StairsView : IDisposable
    {
        private GameObject _stairsObject;
        private GameObject _floorObject;
        private FieldStairs _fieldStairsCrystal;

        
        public StairsView(Loc stairsLoc, bool isBottomFloor, GameObject stairsObject, GameObject floorObject)
        {
            _stairsObject = stairsObject;
            _floorObject = floorObject;
            // The floor object starts hidden to match the initial visible state.
            _floorObject.SetActive(false);
            if (isBottomFloor)
            {
                _fieldStairsCrystal = FieldStairsFactory.Create(stairsLoc);
            }
            IsVisible = true;
        }

        public bool IsVisible { get; private set; }

        public void Dispose()
        {
            if (_fieldStairsCrystal != null)
            {
                _fieldStairsCrystal.Dispose();
            }
        }

        public void Show()
        {
            if (!IsVisible)
            {
                IsVisible = true;
                _stairsObject.SetActive(true);
                _floorObject.SetActive(false);
                if (_fieldStairsCrystal != null)
                {
                    _fieldStairsCrystal.Visible = true;
                }
            }
        }

        public void Hide()
        {
            if (IsVisible)
            {
                IsVisible = false;
                _stairsObject.SetActive(false);
                _floorObject.SetActive(true);
                if (_fieldStairsCrystal != null)
                {
                    _fieldStairsCrystal.Visible = false;
                }
            }
        }

        public void ShowCrystal()
        {
            if (_fieldStairsCrystal != null)
            {
                _fieldStairsCrystal.Visible = true;
            }
        }

        public void HideCrystal()
        {
            if (_fieldStairsCrystal != null)
            {
                _fieldStairsCrystal.Visible = false;
            }
        }

        /// <summary>
        /// Shows the stairs object and hides the floor without updating IsVisible or the crystal.
        /// If IsVisible is still true, a later Show does nothing.
        /// </summary>
        public void ShowCrystalPlate()
        {
            _stairsObject.SetActive(true);
            _floorObject.SetActive(false);
        }
    }
}
