/*
 * Extension methods that load sprites through AssetBundleAssetLoader and put them on a UI Image.
 * Each loader resolves a path or atlas, picks a sprite directly or by name, and ends in
 * SetSprite(Image, Sprite), which shows the Image when a sprite is given and clears and hides it
 * when the sprite is null. Atlas lookups match the zero-padded id against sprite names exactly.
 */
using   System.Collections.Generic;
using   System.Linq;
using   UnityEngine;
using   UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// Image拡張メソッド
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// キャラクター画像セット
        /// </summary>
        /// <param name="image">image</param>
        /// <param name="imageId">表示画像ID</param>
        public static void SetHeaderCharacterImage(this Image image, int imageId)
        {
            // Native size is not applied, so the Image keeps its current size.
            image.SetSprite(AssetBundleAssetLoader.Load<Sprite>(InGame.BundlePath.GetHeaderCharacterImagePath(imageId)));
        }

        /// <summary>
        /// 画像ギャラリーサムネイル画像セット
        /// </summary>
        /// <param name="image">image</param>
        /// <param name="imageId">画像ID</param>
        public static void SetGalleryThumbnailImage(this Image image, int imageId)
        {
            var sprites = AssetBundleAssetLoader.LoadAll<Sprite>(InGame.BundlePath.GetGalleryThumbnailImagePath());
            // Pads to at least three digits: id 7 looks up "007", id 1234 looks up "1234".
            var bundleId = imageId.ToString("000");
            image.SetSprite(sprites, bundleId);
        }

        /// <summary>
        /// お宝画像セット
        /// </summary>
        /// <param name="image">image</param>
        /// <param name="imageId">画像ID</param>
        public static void SetExpeditionImage(this Image image, int imageId)
        {
            image.SetSprite(AssetBundleAssetLoader.Load<Sprite>(InGame.BundlePath.GetExpeditionImagePath(imageId)));
        }

        /// <summary>
        /// サムネイル画像セット
        /// </summary>
        /// <param name="image">image</param>
        /// <param name="imageId">表示画像ID</param>
        public static void SetThumbnailImage(this Image image, int imageId)
        {
            // Unlike the other single-sprite loaders, this one resizes the Image to the sprite's
            // native size.
            image.SetSprite(AssetBundleAssetLoader.Load<Sprite>(InGame.BundlePath.GetThumbnailImagePath(imageId)), true);
        }

        /// <summary>
        /// ゲームパッドのボタン画像をセットする
        /// </summary>
        /// <param name="image">image</param>
        /// <param name="btnNo">ボタン番号</param>
        public static void SetGamePadIconImage(this Image image, GamePadController.Button btnNo)
        {
            // The enum's numeric value, padded to five digits, is the sprite name: value 3 looks
            // up "00003".
            var idNo = (int)btnNo;

            var sprites = AssetBundleAssetLoader.LoadAll<Sprite>("Images/UI/Switch/GamePadIconAtlas");
            var bundleId = idNo.ToString("00000");

            image.SetSprite(sprites, bundleId);
        }

        /// <summary>
        /// 画像をコレクションから取り出してセットする
        /// </summary>
        /// <param name="image">image</param>
        /// <param name="sprites">画像一覧</param>
        /// <param name="name">セットする画像の名前</param>
        /// <param name="setNativeSize">ネイティブサイズにセットするか</param>
        public static void SetSprite(this Image image, IEnumerable<Sprite> sprites, string name, bool setNativeSize = false)
        {
            // The first exact name match wins; no match gives null, which hides the Image. sprites
            // must not be null, since FirstOrDefault throws on a null source.
            var sprite = sprites.FirstOrDefault(x => x.name == name);
            image.SetSprite(sprite, setNativeSize);
        }

        /// <summary>
        /// 画像をセットする
        /// </summary>
        /// <param name="image">image</param>
        /// <param name="sprite">セットする画像</param>
        /// <param name="setNativeSize">ネイティブサイズにセットするか</param>
        public static void SetSprite(this Image image, Sprite sprite, bool setNativeSize = false)
        {
            // A destroyed Image also compares equal to null here through Unity's overloaded
            // operator.
            if (image == null)
            {
                return;
            }

            if (sprite != null)
            {
                // A found sprite re-activates the GameObject, undoing an earlier hide.
                if (!image.gameObject.activeSelf)
                {
                    image.gameObject.SetActive(true);
                }
                image.sprite = sprite;

                if (setNativeSize)
                {
                    image.SetNativeSize();
                }
            }
            else
            {
                // No sprite clears the Image and deactivates its whole GameObject, children
                // included.
                image.sprite = null;

                if (image.gameObject.activeSelf)
                {
                    image.gameObject.SetActive(false);
                }
            }
        }
    }
}
