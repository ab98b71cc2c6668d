/*
 * Loads item icon sprites from asset bundles and falls back to a white placeholder sprite when no
 * icon path applies. One overload finds a floor icon by category name inside a sprite atlas. The
 * other builds a per-item path from the category and an image id.
 */
using System;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public static class ResourceLoader
    {
        public static Sprite LoadDummySprite()
        {
            Sprite sprite = AssetBundleAssetLoader.Load<Sprite>("Images/white");
            // The placeholder is the fallback for both lookups, so its absence is treated as an
            // error.
            Assert.IsNotNull(sprite);
            return sprite;
        }

        public static Sprite LoadItemIconSprite(BrateVo.DotRike.ItemCategoryType type) // 現状、フロアアイテム専用
        {
            // The enum's numeric value is used without padding: a category whose value is 4 gives
            // itemset_00_4.
            string spriteName = string.Format("itemset_00_{0}", (int)type); // アトラス内の名前で指定する必要がある（ファイル名は別）
            // The whole atlas is loaded on each call and searched linearly by sprite name.
            Sprite[] sprites = AssetBundleAssetLoader.LoadAll<Sprite>("Images/Floor/itemset_00");
            Sprite sprite = Array.Find(sprites, (e) => e.name == spriteName);

            if (sprite == null)
            {
                return LoadDummySprite();
            }

            return sprite;
        }

        public static Sprite LoadItemIconSprite(BrateVo.DotRike.ItemCategoryType itemType, int imageId)
        {
            string spritePath = string.Empty;

            switch (itemType)
            {
            case BrateVo.DotRike.ItemCategoryType.Arrow:
                // Each category has its own file prefix, and the image id is padded to at least
                // two digits. Sword with id 5 gives Images/Item/sword_05, and id 123 gives
                // sword_123.
                spritePath = string.Format("Images/Item/arrow_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Bread:
                spritePath = string.Format("Images/Item/bread_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Gold:
                spritePath = string.Format("Images/Item/gold_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Potion:
                spritePath = string.Format("Images/Item/potion_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Ring:
                spritePath = string.Format("Images/Item/ring_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Rod:
                spritePath = string.Format("Images/Item/rod_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Scroll:
                spritePath = string.Format("Images/Item/scroll_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Shield:
                spritePath = string.Format("Images/Item/shield_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Sword:
                spritePath = string.Format("Images/Item/sword_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.StatusCrystal:
                spritePath = string.Format("Images/Item/crystal_{0:D2}", imageId);
                break;

            case BrateVo.DotRike.ItemCategoryType.Ticket:
                spritePath = string.Format("Images/Item/ticket_{0:D2}", imageId);
                break;
            }

            // Categories not listed above leave the path empty and get the placeholder. For listed
            // categories, the loaded sprite is returned without a null check.
            if (string.IsNullOrEmpty(spritePath))
            {
                return LoadDummySprite();
            }

            return AssetBundleAssetLoader.Load<Sprite>(spritePath);
        }
    }
}
