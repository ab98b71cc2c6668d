/*
 * Turns drama sections into display instructions for a stage of fixed size, taking fonts, default
 * durations and animations from game settings. Initialize applies default message-window and
 * narration styling and submits it. Generate then walks a section, emitting each action and
 * submitting it on its own, and afterward emits the section's talk, whose messages are submitted
 * together. Each action type maps to calls on the context for portraits, message window,
 * narration, background, audio, section jumps, branches and effects. Effects go through paired
 * overloads, one for the whole display and one for a single element.
 */
using System.Linq;
using BrateVo.Drama;
using BrateVo.Drama.Generator;

namespace BrateVo.DotRike
{
    /// <summary>DotRikeの指示生成器。</summary>
    public class InstructionGeneratorImpl : InstructionGenerator<DramaSection, InstructionBuildingContextImpl>
    {
        /// <summary>必要パラメータを受け取って、新しいインスタンスを初期化します。</summary>
        /// <param name="width">横サイズ。</param>
        /// <param name="height">縦サイズ。</param>
        /// <param name="setting">ゲーム設定。</param>
        public InstructionGeneratorImpl(int width, int height, GameSettingMasterDrama setting) : base(width, height)
        {
            // The settings are kept and read during every generation call, so font sizes and
            // default durations come from them at generation time.
            _setting = setting;
        }
        private GameSettingMasterDrama _setting;


        /// <summary>指示生成のためのコンテキストを生成します。</summary>
        /// <returns>生成されたコンテキスト。</returns>
        protected override InstructionBuildingContextImpl CreateInstructionBuildingContext()
        {
            // The context gets the same width and height this generator was built with.
            return new InstructionBuildingContextImpl(Width, Height);
        }

        /// <summary>初期化処理。定義から指示を生成したりしてコンテキストを初期化します。</summary>
        /// <param name="context">指示生成のためのコンテキスト。</param>
        protected override void Initialize(InstructionBuildingContextImpl context)
        {
            // The default font size is mapped through the font-size setting and applied to the
            // message body, the name caption and narration. Each message later sets its own font
            // again.
            var fontSize = _setting.FontSizeSetting.GetFontSize(_setting.DefaultFontSize);
            context.MessageWindow.SetFont(fontSize);
            context.MessageWindow.SetCaptionFont(fontSize);
            context.MessageWindow.SetCaptionBackground("Message/NamePlateLeft", Color.White);
            context.MessageWindow.SetBackground("Message/MessageWindow", Color.White);
            context.Narration.SetFont(fontSize);
            context.Narration.SetTextAlignment(BrateVo.Drama.PrimitiveTypes.HorizontalAlignment.Left, BrateVo.Drama.PrimitiveTypes.VerticalAlignment.Top);
            // Submit closes this setup as its own batch before any section content is generated.
            context.Submit();
        }

        /// <summary>指示を生成します。</summary>
        /// <param name="source">ソース。</param>
        /// <param name="context">指示生成のためのコンテキスト。</param>
        protected override void Generate(DramaSection source, InstructionBuildingContextImpl context)
        {
            // Actions may be null or empty. Each action is generated and then submitted
            // separately, so every action forms its own batch, in the order listed.
            if (source.Actions != null && source.Actions.Any())
            {
                foreach (var action in source.Actions)
                {
                    Generate(action, context);
                    context.Submit();
                }
            }
            // The talk is handled after all actions, so its messages follow whatever stage changes
            // those actions made.
            if (source.TalkActor != null)
            {
                Generate(source.TalkActor, context);
            }
        }
        private void Generate(DramaTalk talk, InstructionBuildingContextImpl context)
        {
            // When an alignment is given, focus moves there before the messages; without one, no
            // focus call is made.
            if (talk.Alignment.HasValue)
            {
                context.Focus(talk.Alignment.Value);
            }
            // All messages of one talk share the speaker name and are submitted together after the
            // loop. With no messages, this method makes no Submit call.
            if (talk.Messages != null && talk.Messages.Any())
            {
                foreach (var message in talk.Messages)
                {
                    Generate(talk.Name, message, context);
                }
                context.Submit();
            }
        }

        private void Generate(string name, DramaMessage message, InstructionBuildingContextImpl context)
        {
            // Font size is set for each message: its own size when present, otherwise the default.
            // For example, a message without FontSize gets GetFontSize(DefaultFontSize), the same
            // size Initialize applied.
            var fontSize = _setting.FontSizeSetting.GetFontSize(message.FontSize ?? _setting.DefaultFontSize);
            context.MessageWindow.SetFont(fontSize);

            // Alignment is changed only when the message has an anchor; otherwise no alignment
            // call is made for this message.
            if (message.DramaMessageAnchor != null)
            {
                var anchor = message.DramaMessageAnchor.Value;
                context.MessageWindow.SetTextAlignment(anchor.ToHorizontalAlignment(), anchor.ToVerticalAlignment());
            }

            // The message's wait time falls back to DefaultMessageWaitDuration from the settings.
            var duration = message.GetMessageDuration(_setting.DefaultMessageWaitDuration);

            context.MessageWindow.Show(name, message.Message, duration, message.VoiceName);
        }

        private void Generate(DramaAction action, InstructionBuildingContextImpl context)
        {
            // This one duration, defaulting to DefaultActionDuration, serves the stage, effect and
            // background cases. The audio cases ignore it and compute their own with a default of
            // 0.
            var duration = action.GetActionDuration(_setting.DefaultActionDuration);
            switch (action)
            {
                ////////////////////////////////////////////////////////////
                // ステージ上でのアクション
                ////////////////////////////////////////////////////////////

                // アクターの表示
                case DramaActionShowActor show:
                    {
                        var portraitPath = show.Actor.GetPortraitPath(_setting);
                        var facialPath = show.Actor.GetFacialPath(_setting);
                        var effect = show.Actor.SpriteEffects;
                        // A missing animation falls back to the setting's DefaultAnimation; the
                        // hide case does the same.
                        var animation = show.Animation ?? _setting.DefaultAnimation;
                        var portrait = context.GetPortrait(show.Alignment);
                        portrait.Show(portraitPath, facialPath, effect, duration, animation);
                    }
                    break;

                // アクターを隠す
                case DramaActionHideActor hide:
                    {
                        var animation = hide.Animation ?? _setting.DefaultAnimation;
                        var portrait = context.GetPortrait(hide.Alignment);
                        portrait.Hide(duration, animation);
                    }
                    break;

                // アクターの表示変更
                case DramaActionEffectActor display:
                    {
                        var portraitPath = display.Actor.GetPortraitPath(_setting);
                        var facialPath = display.Actor.GetFacialPath(_setting);
                        var effect = display.Actor.SpriteEffects;
                        var portrait = context.GetPortrait(display.Alignment);
                        // Unlike show and hide, Display takes no duration or animation.
                        portrait.Display(portraitPath, facialPath, effect);
                    }
                    break;

                // 画面効果
                case DramaActionEffectDisplay effect:
                    {
                        GenerateEffect(context, duration, effect.Effect);
                    }
                    break;

                ////////////////////////////////////////////////////////////
                // メッセージウィンドウでのアクション
                ////////////////////////////////////////////////////////////

                // メッセージウィンドウの表示
                case DramaActionMessageWindow window:
                    {
                        // A null visibility leaves the window as it is.
                        if (window.Visibility != null)
                        {
                            context.MessageWindow.SetVisibility(window.Visibility.Value);
                        }
                    }
                    break;

                // メッセージウィンドウへの画面効果
                case DramaActionEffectMessageWindow effect:
                    {
                        // The message window is passed as an element, so the element overload
                        // applies the shake or fade to that window alone. The screen-effect case
                        // above uses the context overload, which acts on the whole display.
                        GenerateEffect(context.MessageWindow, duration, effect.Effect);
                    }
                    break;

                ////////////////////////////////////////////////////////////
                // ステージ外でのアクション
                ////////////////////////////////////////////////////////////

                // 背景色の変更
                case DramaActionBackgroundColor backgroundColor:
                    {
                        // Alpha is optional and defaults to 0xFF (opaque), while R, G and B are
                        // taken as given.
                        var color = new Color(backgroundColor.Color.A ?? 0xFF, backgroundColor.Color.R, backgroundColor.Color.G, backgroundColor.Color.B);
                        context.SetBackgroundColor(color, duration);
                    }
                    break;

                // 背景画像の変更
                case DramaActionBackgroundImage backgroundImage:
                    {
                        // The image id is formatted to five digits, so 42 becomes
                        // "Background/00042". A null id passes a null image path.
                        var label = backgroundImage.ImageId?.ToString("00000");
                        var image = label != null ? $"Background/{label}" : null;
                        context.SetBackgroundImage(image, duration);
                    }
                    break;

                // 音楽の再生
                case DramaActionPlayMusic music:
                    {
                        var path = $"Musics/{music.Name}";
                        // The music path is the name under "Musics/", and the fade duration
                        // defaults to 0 when the action gives none.
                        context.PlayMusic(path, music.LoopCount, music.Volume, music.GetActionDuration(0));
                    }
                    break;

                // 音楽の停止
                case DramaActionStopMusic music:
                    context.StopMusic(music.GetActionDuration(0));
                    break;

                // 効果音の再生
                case DramaActionPlaySoundEffect sound:
                    {
                        var path = $"SoundEffects/{sound.Name}";
                        context.PlaySound(path, sound.LoopCount, sound.Volume, sound.GetActionDuration(0));
                    }
                    break;

                // 効果音の停止
                case DramaActionStopSoundEffect sound:
                    {
                        var path = $"SoundEffects/{sound.Name}";
                        // Stopping one sound builds the same "SoundEffects/" path as playing it,
                        // so the name must match the one used to play it.
                        context.StopSound(path, sound.GetActionDuration(0));
                    }
                    break;

                // 全効果音の停止
                case DramaActionStopAllSoundEffects sound:
                    {
                        // Stops every sound at once, with a default duration of 0.
                        context.StopAllSounds(sound.GetActionDuration(0));
                    }
                    break;

                // ストーリーパートの終了
                case DramaActionExit exit:
                    context.Exit();
                    break;

                // 指定のセクションに飛ぶ
                case DramaActionLoadSection load:
                    context.LoadSection(load.SectionIdentifier);
                    break;

                ////////////////////////////////////////////////////////////
                // メッセージのアクション
                ////////////////////////////////////////////////////////////

                // Branch
                case DramaActionBranchSection branch:
                    {
                        // Each branch item becomes a generator item styled like the message
                        // window: default font size, black text on white, and the window image.
                        // Description and target section are copied.
                        context.Branch.Branch(branch.Items.Select(x => new BrateVo.Drama.Generator.BranchItem
                        {
                            Description = x.Description,
                            SectionIdentifier = x.SectionIdentifier,
                            FontSize = _setting.FontSizeSetting.GetFontSize(_setting.DefaultFontSize),
                            TextColor = Color.Black,
                            BackgroundColor = Color.White,
                            BackgroundImage = "Message/MessageWindow",
                        }));
                    }
                    break;

                // ナレーション
                case DramaActionShowNarration narration:
                    {
                        // The panel id defaults to 1, so a missing id gives "Narration/00001" and
                        // id 7 gives "Narration/00007".
                        var narrationPanelImagePath = $"Narration/{(narration.NarrationId ?? 1).ToString("00000")}";

                        // Stays null when the narration sets no colour; otherwise alpha defaults
                        // to 0xFF, as in the background-colour case.
                        Color backgroundColor = null;
                        if (narration.BackgroundColor != null)
                        {
                            var color = narration.BackgroundColor.Value;
                            var a = color.A;
                            backgroundColor = new Color(a.HasValue ? a.Value : (byte)0xFF, color.R, color.G, color.B);
                        }

                        context.Narration.SetBackground(narrationPanelImagePath, backgroundColor);

                        // Computed the same way as duration above, with the same default, so it
                        // gives the same value.
                        var actionDuration = narration.GetActionDuration(_setting.DefaultActionDuration);
                        // Only each item's Message text is passed to Narrate.
                        context.Narration.Narrate(
                            narration.Messages.Select(x => x.Message),
                            0,
                            actionDuration);
                    }
                    break;

                // アクションとは認識できないもの
                default:
                    // Action types not matched above produce no instruction and no error.
                    break;
            }
        }

        /// <summary>
        /// Builds the same styled generator item as the branch case, starting from a BranchItem.
        /// </summary>
        private BrateVo.Drama.Generator.BranchItem Convert(BranchItem x) => new BrateVo.Drama.Generator.BranchItem()
        {
            Description = x.Description,
            SectionIdentifier = x.SectionIdentifier,
            FontSize = _setting.FontSizeSetting.GetFontSize(_setting.DefaultFontSize),
            TextColor = Color.Black,
            BackgroundColor = Color.White,
            BackgroundImage = "Message/MessageWindow",
        };

        private static void GenerateEffect(InstructionBuildingContext context, int duration, DramaEffect effect)
        {
            // The wait flag defaults to false and the shake distance to 1.0. Effect types other
            // than shake and fade are ignored.
            var isWaitReactionAfterEffect = effect.IsWaitReactionAfterEffect ?? false;
            switch (effect)
            {
                case DramaEffectShake shake:
                    context.ShakeDisplay(shake.Distance ?? 1d, isWaitReactionAfterEffect, duration);
                    break;

                case DramaEffectFade fade:
                    GenerateFadeEffect(context, fade.Mode, isWaitReactionAfterEffect, duration);
                    break;

                default:
                    break;
            }
        }

        private static void GenerateEffect(ConceptualElement element, int duration, DramaEffect effect)
        {
            // Mirrors the context overload, but applies the effect to a single element instead of
            // the whole display.
            var isWaitReactionAfterEffect = effect.IsWaitReactionAfterEffect ?? false;
            switch (effect)
            {
                case DramaEffectShake shake:
                    element.Shake(shake.Distance ?? 1d, isWaitReactionAfterEffect, duration);
                    break;

                case DramaEffectFade fade:
                    GenerateFadeEffect(element, fade.Mode, isWaitReactionAfterEffect, duration);
                    break;

                default:
                    break;
            }
        }

        private static void GenerateFadeEffect(InstructionBuildingContext context, FadeMode mode,
            bool isWaitReactionAfterEffect, int duration)
        {
            switch (mode)
            {
                case FadeMode.In:
                    // In fades toward 1 and Out toward 0; any other mode throws ArgumentException
                    // naming the mode.
                    context.FadeDisplay(1, isWaitReactionAfterEffect, duration);
                    break;
                case FadeMode.Out:
                    context.FadeDisplay(0, isWaitReactionAfterEffect, duration);
                    break;
                default:
                    throw new System.ArgumentException($"FadeMode \"{mode}\" is unknown.", nameof(mode));
            }
        }

        private static void GenerateFadeEffect(ConceptualElement element, FadeMode mode,
            bool isWaitReactionAfterEffect, int duration)
        {
            switch (mode)
            {
                case FadeMode.In:
                    // Same mapping as the context version: In to 1, Out to 0, and anything else
                    // throws.
                    element.Fade(1, isWaitReactionAfterEffect, duration);
                    break;
                case FadeMode.Out:
                    element.Fade(0, isWaitReactionAfterEffect, duration);
                    break;
                default:
                    throw new System.ArgumentException($"FadeMode \"{mode}\" is unknown.", nameof(mode));
            }
        }
    }
}
