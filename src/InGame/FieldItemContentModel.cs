/*
 * View model for one floor item, exposing item, position, discovery, visibility and sorting layer
 * as notifying properties for FieldItemContent. Setting Loc also sets Position. Discovery becomes
 * visibility only when the player can see, and ResetVisible re-syncs the two later. The model can
 * also save the item together with its location and discovery for a later restore.
 */
using System.ComponentModel;
using GeneratedCommon.Data;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
  public class FieldItemContentModel : BindableBase
  {
    /// <summary>
    /// Cached event args reused for every notification; their names must match the cases
    /// FieldItemContent switches on.
    /// </summary>
    static readonly PropertyChangedEventArgs ItemProperty =
      new PropertyChangedEventArgs("Item");

    static readonly PropertyChangedEventArgs PositionProperty =
      new PropertyChangedEventArgs("Position");

    static readonly PropertyChangedEventArgs IsDiscoveredProperty =
      new PropertyChangedEventArgs("IsDiscovered");

    static readonly PropertyChangedEventArgs VisibleProperty =
      new PropertyChangedEventArgs("Visible");

    static readonly PropertyChangedEventArgs SortingLayerNameProperty =
      new PropertyChangedEventArgs("SortingLayerName");

    /// <summary>
    /// Groups the backing fields so each setter can pass its field by reference to SetProperty.
    /// </summary>
    struct NotifyRecord
    {
      public DungeonItem Item;
      public Vector3 Position;
      public bool IsDiscovered;
      public bool Visible;
      public string SortingLayerName;
    }

    NotifyRecord _value;

    Loc _loc;

    /// <summary>
    /// A new item starts undiscovered and invisible, at the position of its Loc and on the item
    /// sorting layer.
    /// </summary>
    public FieldItemContentModel(DungeonItem item, Loc loc)
    {
      Item = item;
      Loc = loc;
      ResetZOrder();
    }

    public DungeonItem Item
    {
      get { return _value.Item; }
      set { SetProperty(ref _value.Item, value, ItemProperty); }
    }

    public Vector3 Position
    {
      get { return _value.Position; }
      set { SetProperty(ref _value.Position, value, PositionProperty); }
    }

    /// <summary>
    /// true: プレイヤーに見つかっている
    /// </summary>
    public bool IsDiscovered
    {
      get { return _value.IsDiscovered; }
      set { SetProperty(ref _value.IsDiscovered, value, IsDiscoveredProperty); }
    }

    public bool Visible
    {
      get { return _value.Visible; }
      set { SetProperty(ref _value.Visible, value, VisibleProperty); }
    }

    public string SortingLayerName
    {
      get { return _value.SortingLayerName; }
      set { SetProperty(ref _value.SortingLayerName, value, SortingLayerNameProperty); }
    }

    public Loc Loc
    {
      get { return _loc; }
      // Loc itself raises no event; listeners learn of a move through the Position change.
      set { _loc = value; Position = _loc.ToPosition(); }
    }

    /// <summary>
    /// プレイヤーに見つかったときに呼ばれる
    /// </summary>
    public void OnDiscovered(bool isPlayerBlind)
    {
      // A blind player still discovers the item, but it stays hidden until ResetVisible runs while
      // IsDiscovered is true.
      IsDiscovered = true;
      if (!isPlayerBlind)
      {
        Visible = true;
      }
    }

    /// <summary>
    /// 見つかった状態の管理をリセットする
    /// </summary>
    public void ResetDiscovered()
    {
      IsDiscovered = false;
      Visible = false;
    }

    public void Curse()
    {
      // The guard is needed because SetCurse asserts the item is not already cursed.
      if (Item.IsCursed)
      {
        return;
      }

      Item.SetCurse();
    }

    public void BringToFront()
    {
      // BringToFront and ResetZOrder switch between two fixed sorting layer names, and the view
      // applies them through the SortingLayerName change.
      SortingLayerName = "Front Base";
    }

    public void ResetZOrder()
    {
      SortingLayerName = "Item Base";
    }

    public void ResetVisible()
    {
      Visible = IsDiscovered;
    }

    public ItemInterruptionData ToInterruptionData()
    {
      return Item.ToInterruptionData(Loc.Row, Loc.Col, IsDiscovered);
    }
  }
}
