/*
 * Renders one item lying on the dungeon floor as a sprite, driven by a FieldItemContentModel bound
 * as its data context. On start it subscribes to data-context replacement and to per-property
 * change events. It also applies the current model once, so a context set before start is still
 * shown. Each change maps to one setter that updates the sprite, position, active state or sorting
 * layer.
 */
using System;
using WelneLio;
using WelneLio.Randoms;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using UniRx;
using UnityEngine;

namespace InGame
{
  [DataContextType(typeof(FieldItemContentModel))]
  public class FieldItemContent : CommonView, IDataContextType
  {
    [SerializeField] SpriteRenderer _itemIconSpriteRenderer;

    Type IDataContextType.DataContextType => typeof(FieldItemContentModel);

    public FieldItemContentModel ViewModel => (FieldItemContentModel)DataContext;

    void OnStart()
    {
      // A new data context reapplies all four properties; a null context leaves the view
      // untouched.
      DataContextChanged.Subscribe(dc =>
      {
        if (ViewModel == null)
        {
          return;
        }

        SetItem(ViewModel?.Item);
        SetPosition(ViewModel?.Position ?? default(Vector3));
        SetVisible(ViewModel?.Visible ?? false);
        SetSortingLayerName(ViewModel?.SortingLayerName);
      });
      SourcePropertyChangedEvent.Subscribe(value =>
      {
        switch (value.EventArgs.PropertyName)
        {
          case "Item":
            SetItem(ViewModel?.Item);
            break;
          case "Position":
            SetPosition(ViewModel?.Position ?? default(Vector3));
            break;
          case "IsDiscovered":
            // Visible変更イベントを通じて反映させる
            break;
          case "Visible":
            SetVisible(ViewModel?.Visible ?? false);
            break;
          case "SortingLayerName":
            SetSortingLayerName(ViewModel?.SortingLayerName);
            break;
          case "Loc":
            // Position変更イベントを通じて反映させる
            break;
        }
      });

      if (ViewModel != null)
      {
        SetItem(ViewModel?.Item);
        SetPosition(ViewModel?.Position ?? default(Vector3));
        SetVisible(ViewModel?.Visible ?? false);
        SetSortingLayerName(ViewModel?.SortingLayerName);
      }
    }

    protected override void StartInternal()
    {
      base.StartInternal();
      OnStart();
      // Scales the object to one map chip first, then halves it.
      transform.localScale = Utils.GetMapChipScale();
      gameObject.ScaleBy(0.5f);
    }

    void SetItem(DungeonItem value)
    {
      // The sheet is loaded on every item change. The item must not be null, because its category
      // is read. If no sprite name matches, Array.Find returns null and the icon is cleared.
      var itemIconSheet =
          AssetBundleAssetLoader.LoadAll<Sprite>("Images/Floor/itemset_00");
      // The sprite is chosen by the category's numeric value, so category 3 picks the sprite named
      // itemset_00_3.
      _itemIconSpriteRenderer.sprite = Array.Find(itemIconSheet,
          sprite => sprite.name.Equals("itemset_00_" + (int)value.Type));
    }

    void SetPosition(Vector3 value)
    {
      gameObject.transform.position = value;
    }

    void SetVisible(bool value)
    {
      // Visibility is handled by activating or deactivating the whole game object.
      gameObject.SetActive(value);
    }

    void SetSortingLayerName(string value)
    {
      _itemIconSpriteRenderer.sortingLayerName = value;
    }
  }
}
