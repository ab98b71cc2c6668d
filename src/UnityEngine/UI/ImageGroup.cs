/*
 * Image that forwards its cross-fade calls to every Graphic beneath it, so a whole hierarchy fades
 * together. The child list is collected at Start, on reparenting, and before a fade whenever it is
 * empty; Start also copies the group's current renderer color onto each child.
 */
using   System.Collections.Generic;
using   System.Linq;
using   UnityEngine;
using   UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// ImageやTextなどの Graphic コンポーネントを複数、
    /// 親子につけて表示という当たり前が出来ないアセットがあったため作成
    /// </summary>
    public class ImageGroup : Image
    {
        /// <summary>
        /// Cached descendants; ones added later are picked up only by UpdateGraphics, a parent
        /// change, or while the list is empty.
        /// </summary>
        private List<Graphic> _targetGraphics = new List<Graphic>();

        /// <summary>
        /// 起動時処理
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // 更新を行う
            this.UpdateGraphics();
        }

        /// <summary>
        /// フェード
        /// </summary>
        /// <param name="alpha">アルファ値</param>
        /// <param name="duration">フェードにかかる秒数</param>
        /// <param name="ignoreTimeScale">TimeScaleを無視するか</param>
        public override void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // The group's own fade runs first, then each child gets the same call.
            base.CrossFadeAlpha(alpha, duration, ignoreTimeScale);

            // 対象が無い場合は取得する
            if (!_targetGraphics.EmptyIfNull().Any())
            {
                this.GetGraphics();
            }

            foreach (var item in _targetGraphics)
            {
                item.CrossFadeAlpha(alpha, duration, ignoreTimeScale);
            }
        }

        /// <summary>
        /// フェード
        /// </summary>
        /// <param name="targetColor">目標色</param>
        /// <param name="duration">フェードにかかる秒数</param>
        /// <param name="ignoreTimeScale">TimeScaleを無視するか</param>
        /// <param name="useAlpha">アルファ値を使用するか</param>
        /// <param name="useRGB">カラーを使用するか</param>
        public override void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            base.CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, useRGB);

            // 対象が無い場合は取得する
            if (!_targetGraphics.EmptyIfNull().Any())
            {
                this.GetGraphics();
            }

            foreach (var item in _targetGraphics)
            {
                item.CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, useRGB);
            }
        }

        /// <summary>
        /// 親が変更された時の処理
        /// </summary>
        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();

            // Reparenting this object re-collects the children.
            this.GetGraphics();
        }

        /// <summary>
        /// 配下のグラフィックを取得
        /// </summary>
        private void GetGraphics()
        {
            // 自分を除く自分以下にある物すべて
            var childGraphics = this.GetComponentsInChildren<Graphic>(true);
            // Passing true includes inactive objects and this component itself, which is removed
            // so the fade is not forwarded back into this override.
            this._targetGraphics = childGraphics
                .Where(x => x != this)
                .ToList();
        }

        /// <summary>
        /// 更新を行う
        /// </summary>
        [ContextMenu("Update Graphics")]
        public void UpdateGraphics()
        {
            this.GetGraphics();

            // The group's renderer color, which carries any fade in progress, is copied so
            // children start in step; the ContextMenu attribute lets this run from the inspector.
            var color = canvasRenderer.GetColor();
            foreach (var graphic in this._targetGraphics)
            {
                graphic.canvasRenderer.SetColor(color);
            }
        }
    }
}
