/*
 * Lays out the conceptual screen elements for a drama of a given width and height: three
 * portraits, a captioned message window, a branch area and a narration. The element properties
 * stay null until InitializeElements has run. Elements lists them for the base context. Focus adds
 * one parallel instruction that highlights one portrait and unfocuses the other two.
 */
using BrateVo.Drama;
using BrateVo.Drama.Generator;
using GeneratedCommon.Drama;
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
    public class InstructionBuildingContextImpl : InstructionBuildingContext
    {
        /// <summary>
        /// Yields left, center and right portraits, then the message window, then narration; Branch
        /// is not included.
        /// </summary>
        public override IEnumerable<ConceptualElement> Elements
        {
            get
            {
                foreach (var x in Portraits)
                    yield return x;

                yield return MessageWindow;

                yield return Narration;
            }
        }

        public ConceptualPortrait LeftPortrait { get; private set; }

        public ConceptualPortrait CenterPortrait { get; private set; }

        public ConceptualPortrait RightPortrait { get; private set; }

        public ConceptualBranch Branch { get; private set; }

        /// <summary>
        /// Always yields three items in left, center, right order, including any that are still
        /// null.
        /// </summary>
        public IEnumerable<ConceptualPortrait> Portraits
        {
            get
            {
                yield return LeftPortrait;
                yield return CenterPortrait;
                yield return RightPortrait;
            }
        }

        public ConceptualCaptionedMessageWindow MessageWindow { get; private set; }

        public ConceptualNarration Narration { get; private set; }

        public InstructionBuildingContextImpl(int width, int height) : base(width, height)
        {
        }

        /// <summary>
        /// The window takes the bottom 30% of the height. With 800 by 600, the window is 180 tall
        /// at Y 420. Portraits are 400 by 199, since 600 * 0.3333 = 199.98 is truncated. They sit
        /// at Y 259 (420 - 199 + 38), so they overlap the window by 38 pixels.
        /// </summary>
        protected override void InitializeElements()
        {
            var width = Width;
            var messageWindowHeight = (int)(Height * 0.3);
            var messageWindowY = Height - messageWindowHeight;

            var messageWindowPosition = new Rectangle { X = 0, Y = messageWindowY, Width = width, Height = messageWindowHeight };

            MessageWindow = new ConceptualCaptionedMessageWindow("MessageWindow", this, messageWindowPosition, 0);

            var portraitWidth = (int)(Width * 0.5);
            var portraitHeight = (int)(Height * 0.3333);
            var portraitY = messageWindowY - portraitHeight + 38;

            // Left gets x 0 and Center gets (Width - portraitWidth) / 2, which is 200 at width
            // 800. Every other enum value gets Width - portraitWidth, which is 400.
            foreach (PortraitAlignment alignment in System.Enum.GetValues(typeof(PortraitAlignment)).Cast<PortraitAlignment>())
            {
                var id = $"{alignment}Portrait";

                var x = alignment == PortraitAlignment.Left ? 0 :
                    alignment == PortraitAlignment.Center ? (int)(Width * 0.5 - portraitWidth * 0.5) : Width - portraitWidth;

                var position = new Rectangle { X = x, Y = portraitY, Width = portraitWidth, Height = portraitHeight };

                var actor = new ConceptualPortrait(id, this, position, alignment);

                SetPortrait(alignment, actor);
            }

            // The branch area covers everything above the message window, from Y 0 to
            // messageWindowY.
            var branchPosition = new Rectangle { X = 0, Y = 0, Width = Width, Height = messageWindowY };
            Branch = new ConceptualBranch("Branch", this, branchPosition, 20);

            Narration = new ConceptualNarration("Narration", this);
        }

        public ConceptualPortrait GetPortrait(PortraitAlignment alignment)
        {
            switch (alignment)
            {
                case PortraitAlignment.Left:
                    return LeftPortrait;

                case PortraitAlignment.Center:
                    return CenterPortrait;

                case PortraitAlignment.Right:
                    return RightPortrait;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Alignments other than the three handled cases are ignored, so no property changes.
        /// </summary>
        void SetPortrait(PortraitAlignment alignment, ConceptualPortrait actor)
        {
            switch (alignment)
            {
                case PortraitAlignment.Left:
                    LeftPortrait = actor;
                    break;

                case PortraitAlignment.Center:
                    CenterPortrait = actor;
                    break;

                case PortraitAlignment.Right:
                    RightPortrait = actor;
                    break;
            }
        }

        /// <summary>
        /// The focused portrait comes first in the parallel group, and the other portraits are
        /// compared by reference when they are unfocused.
        /// </summary>
        internal void Focus(PortraitAlignment alignmment)
        {
            var focusedPortraits = GetPortrait(alignmment);

            AddInstruction(
                InstructionFactory.Parallel(
                    new[] { focusedPortraits.Focus() }
                    .Concat(Portraits.Where(x => x != focusedPortraits).Select(x => x.Unfocus()))
                    .ToArray()));
        }
    }
}
