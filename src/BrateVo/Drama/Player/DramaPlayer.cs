/*
 * Plays a drama by walking its procedures and carrying out each instruction tree against a Scene,
 * an AudioPlayer, an animation provider and an element state manager. The public PlayAsync refuses
 * a second concurrent run, creates a DramaContext and then plays procedures in turn. For each
 * procedure it applies the name and size to the Scene and passes the root instruction to a type
 * switch that calls one overload per instruction kind. Composite instructions (sequential,
 * parallel, async, load procedure) call back into that switch, so cancellation and exit requests
 * are checked before every nested instruction. User input arrives through the Waiting channel:
 * reaction waits and skippable text effects call Receive on it, and the holder of the sender side
 * completes those calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelneLio.Audio;
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;
using TaskLibrary.Channels;
using Point = BrateVo.Drama.ViewModels.Point;
using Size = BrateVo.Drama.ViewModels.Size;

namespace BrateVo.Drama.Player
{
    /// <summary>
    /// All state for one run lives in the DramaContext passed down every overload; the player
    /// itself keeps only IsPlaying and the waiting channel.
    /// </summary>
    public class DramaPlayer
    {
        /// <summary>
        /// Frame step handed to shake effects; 16 ms gives about 62 steps per second.
        /// </summary>
        private const int FrameMilliseconds = 16;

        public Scene Scene { get; }

        public AudioPlayer AudioPlayer { get; }

        /// <summary>
        /// アニメーションプロバイダーを取得します。
        /// </summary>
        public IAnimationProvider AnimationProvider { get; }

        /// <summary>
        /// ElementStateManagerを取得します。
        /// </summary>
        public IElementStateManager ElementStateManager { get; }

        /// <summary>
        /// True only while the public PlayAsync is running, and used to reject a second call made
        /// during that time.
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Receive is given the candidate elements and completes with the element sent back; an
        /// empty candidate list is used when any input will do, as in plain waits and skips.
        /// </summary>
        private Channel<IEnumerable<Element>, Element> _waiting = new Channel<IEnumerable<Element>, Element>();

        /// <summary>
        /// Callers get only the sender side, which they use to answer pending Receive calls, for
        /// example with the element the user clicked.
        /// </summary>
        public IMessageSender<IEnumerable<Element>, Element> Waiting => _waiting;

        public DramaPlayer(Scene scene, AudioPlayer audioPlayer)
            : this(scene, audioPlayer, null)
        {
        }

        /// <summary>
        /// A null state manager is allowed here; the main constructor replaces it with
        /// NullElementStateManager.Instance.
        /// </summary>
        public DramaPlayer(Scene scene, AudioPlayer audioPlayer, IElementStateManager? elementStateManager)
            : this(scene, audioPlayer, elementStateManager, new DefaultAnimationProvider())
        {
        }

        /// <summary>
        /// After this constructor ElementStateManager is never null, so state and selection
        /// instructions call it without checks.
        /// </summary>
        public DramaPlayer(Scene scene, AudioPlayer audioPlayer, IElementStateManager? elementStateManager, IAnimationProvider animationProvider)
        {
            Scene = scene;
            AudioPlayer = audioPlayer;
            AnimationProvider = animationProvider;
            ElementStateManager = elementStateManager ?? NullElementStateManager.Instance;
        }

        public async Task PlayAsync(Drama drama, CancellationToken ct)
        {
            // Checked before the try, so a rejected call leaves IsPlaying true for the drama
            // already running.
            if (IsPlaying)
            {
                throw new InvalidOperationException("DramaPlayer is playing other drama already.");
            }
            try
            {
                // Set inside the try so the finally clears it even when context creation, playback
                // or cancellation throws.
                IsPlaying = true;
                // A new context per run, so element lookups, exit flags and selected procedures do
                // not carry over between dramas.
                var context = new DramaContext(drama, Scene);
                await PlayAsync(context, ct);
            }
            finally
            {
                IsPlaying = false;
            }
        }

        /// <summary>
        /// Plays procedures until NextProcedure returns null; InstructionLoadProcedure also calls
        /// this loop after pushing a procedure name.
        /// </summary>
        private async Task PlayAsync(DramaContext context, CancellationToken ct)
        {
            while (context.NextProcedure() is { } libetto)
            {
                await PlayAsync(libetto, context, ct);
            }
        }

        /// <summary>
        /// Example: with a 640x480 scene, a procedure with Width 800 and no Height resizes the
        /// scene to 800x480. With neither set, the size stays as it is.
        /// </summary>
        private async Task PlayAsync(Procedure libetto, DramaContext context, CancellationToken ct)
        {
            Scene.Name = libetto.Name;
            if (libetto.Width != null || libetto.Height != null)
            {
                Scene.Size = new Size(
                    libetto.Width ?? Scene.Size.Width,
                    libetto.Height ?? Scene.Size.Height);
            }
            // The root element always takes the scene size, even when the procedure gives no size.
            context.Root.Size = Scene.Size;
            await PlayAsync(libetto.Instruction, context, ct);
        }

        /// <summary>
        /// Central dispatcher: every instruction, including children of composite instructions,
        /// passes through here.
        /// </summary>
        private Task PlayAsync(Instruction action, DramaContext context, CancellationToken ct)
        {
            // Throws OperationCanceledException before any instruction starts, which ends the
            // whole run through the public PlayAsync.
            if (ct.IsCancellationRequested)
            {
                ct.ThrowIfCancellationRequested();
            }
            // After an exit instruction every later instruction becomes a no-op that completes at
            // once.
            if (context.IsExitRequested)
            {
                // 終了
                return Task.CompletedTask;
            }

            switch (action)
            {
                case InstructionNone x:
                    return PlayAsync(x, context, ct);
                case InstructionElementAddition x:
                    return PlayAsync(x, context, ct);
                case InstructionElementRemoves x:
                    return PlayAsync(x, context, ct);
                case InstructionPosition x:
                    return PlayAsync(x, context, ct);
                case InstructionSize x:
                    return PlayAsync(x, context, ct);
                case InstructionRotation x:
                    return PlayAsync(x, context, ct);
                case InstructionScale x:
                    return PlayAsync(x, context, ct);
                case InstructionOrder x:
                    return PlayAsync(x, context, ct);
                case InstructionVisibility x:
                    return PlayAsync(x, context, ct);
                case InstructionOpacity x:
                    return PlayAsync(x, context, ct);
                case InstructionEffect x:
                    return PlayAsync(x, context, ct);
                case InstructionState x:
                    return PlayAsync(x, context, ct);
                case InstructionActorImage x:
                    return PlayAsync(x, context, ct);
                case InstructionDialogTextColor x:
                    return PlayAsync(x, context, ct);
                case InstructionDialogBackgroundImage x:
                    return PlayAsync(x, context, ct);
                case InstructionDialogBackgroundColor x:
                    return PlayAsync(x, context, ct);
                case InstructionDialogFont x:
                    return PlayAsync(x, context, ct);
                case InstructionDialogMargin x:
                    return PlayAsync(x, context, ct);
                case InstructionDialogAlignment x:
                    return PlayAsync(x, context, ct);
                case InstructionDialogMessage x:
                    return PlayAsync(x, context, ct);
                case InstructionPlayBgm x:
                    return PlayAsync(x, context, ct);
                case InstructionStopBgm x:
                    return PlayAsync(x, context, ct);
                case InstructionPlaySound x:
                    return PlayAsync(x, context, ct);
                case InstructionStopSound x:
                    return PlayAsync(x, context, ct);
                case InstructionStopAllSounds x:
                    return PlayAsync(x, context, ct);
                case InstructionBackgroundColor x:
                    return PlayAsync(x, context, ct);
                case InstructionBackgroundImage x:
                    return PlayAsync(x, context, ct);
                case InstructionBackgroundImageOpacity x:
                    return PlayAsync(x, context, ct);
                case InstructionDisplayEffect x:
                    return PlayAsync(x, context, ct);
                case InstructionExit x:
                    return PlayAsync(x, context, ct);
                case InstructionLoadProcedure x:
                    return PlayAsync(x, context, ct);
                case InstructionSequential x:
                    return PlayAsync(x, context, ct);
                case InstructionParallel x:
                    return PlayAsync(x, context, ct);
                case InstructionAsync x:
                    return PlayAsync(x, context, ct);
                case InstructionWait x:
                    return PlayAsync(x, context, ct);
                case InstructionWaitReaction x:
                    return PlayAsync(x, context, ct);
                // Any instruction type not listed here throws ArgumentException.
                default:
                    throw new ArgumentException();
            }
        }

        private Task PlayAsync(InstructionNone action, DramaContext context, CancellationToken ct)
            => Task.CompletedTask;

        /// <summary>
        /// Shakes the given point by the effect's distance and duration, in FrameMilliseconds
        /// steps.
        /// </summary>
        private Task ShakeAsync(Shake shake, Point point, CancellationToken ct)
            => point.ShakeAsync(shake.Distance, shake.Duration, FrameMilliseconds, ct);

        /// <summary>
        /// A zero duration skips the animation and sets opacity at once; otherwise the opacity is
        /// set again after the fade so the exact target value holds.
        /// </summary>
        private async Task FadeAsync(Fade fade, Element element, CancellationToken ct)
        {
            if (fade.Duration != 0)
            {
                await AnimationProvider.Fade(element, fade.Opacity, fade.Duration, ct);
            }
            element.Opacity = fade.Opacity;
        }

        /// <summary>
        /// A null ParentName attaches to the root; otherwise the parent is looked up as a Panel.
        /// Element types other than Panel, Image and Message add nothing.
        /// </summary>
        private Task PlayAsync(InstructionElementAddition action, DramaContext context, CancellationToken ct)
        {
            var parent = action.ParentName == null ? context.Root : context.GetElement<Panel>(action.ParentName)!;
            if (action.ElementType == ElementType.Panel)
            {
                context.AddElement<Panel>(parent, action.Name);
            }
            if (action.ElementType == ElementType.Image)
            {
                context.AddElement<Image>(parent, action.Name);
            }
            if (action.ElementType == ElementType.Message)
            {
                context.AddElement<Message>(parent, action.Name);
            }
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionElementRemoves action, DramaContext context, CancellationToken ct)
        {
            context.RemoveElement(action.Name);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same pattern as the other animated setters: animate only when Duration is non-zero, then
        /// assign the final value directly.
        /// </summary>
        private async Task PlayAsync(InstructionPosition action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            if (action.Duration != 0)
            {
                await AnimationProvider.MoveTo(element, action.X, action.Y, action.Duration, ct);
            }
            element.Position = new Point(action.X, action.Y);
        }

        private async Task PlayAsync(InstructionSize action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            if (action.Duration != 0)
            {
                await AnimationProvider.Resize(element, action.Width, action.Height, action.Duration, ct);
            }
            element.Size = new Size(action.Width, action.Height);
        }

        private async Task PlayAsync(InstructionRotation action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            // The rotation value is built once and used both as the animation target and as the
            // final value.
            var rotationAngleAxis = new RotationAngleAxis(action.Angle, action.AxisX, action.AxisY, action.AxisZ);
            if (action.Duration != 0)
            {
                await AnimationProvider.Rotate(element, rotationAngleAxis, action.Duration, ct);
            }
            element.Rotation = rotationAngleAxis;
        }

        private async Task PlayAsync(InstructionScale action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            if (action.Duration != 0)
            {
                await AnimationProvider.Scale(element, action.ScaleX, action.ScaleY, action.Duration, ct);
            }
            element.Scale = new Scale(action.ScaleX, action.ScaleY);
        }

        /// <summary>
        /// Z order and visibility change at once, with no animation.
        /// </summary>
        private Task PlayAsync(InstructionOrder action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            element.ZIndex = action.Order;
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionVisibility action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            element.IsVisible = action.IsVisible;
            return Task.CompletedTask;
        }

        private async Task PlayAsync(InstructionOpacity action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            if (action.Duration != 0)
            {
                await AnimationProvider.Fade(element, action.Opacity, action.Duration, ct);
            }
            element.Opacity = action.Opacity;
        }

        /// <summary>
        /// Shake acts on the element's Position; Fade acts on the element itself. Other effect
        /// types throw ArgumentException.
        /// </summary>
        private Task PlayAsync(InstructionEffect action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            switch (action.Effect)
            {
                case Shake x:
                    return ShakeAsync(x, element.Position, ct);
                case Fade x:
                    return FadeAsync(x, element, ct);
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// The state name is passed unchanged to the state manager, which decides what it means.
        /// </summary>
        private async Task PlayAsync(InstructionState action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name)!;
            await ElementStateManager.GoToStateAsync(element, action.StateName, ct);
        }

        /// <summary>
        /// Source is always replaced. A null mask clears the previous mask, so masks do not carry
        /// over between images.
        /// </summary>
        private Task PlayAsync(InstructionActorImage action, DramaContext context, CancellationToken ct)
        {
            var imageElement = context.GetElement<Image>(action.Name)!;
            imageElement.Source = PathToUri(action.Image);
            if (action.Mask != null)
            {
                imageElement.Mask = PathToUri(action.Mask);
            }
            else
            {
                imageElement.Mask = null;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns null when the string cannot be parsed as a relative or absolute URI.
        /// </summary>
        private static Uri? PathToUri(string path)
        {
            Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out var uri);
            return uri;
        }

        private Task PlayAsync(InstructionDialogTextColor action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name)!;
            // Copies the instruction's colour into a view-model Color in A, R, G, B order.
            message.TextColor = new ViewModels.Color(action.Color.A, action.Color.R, action.Color.G, action.Color.B);
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogBackgroundImage action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name)!;
            // Unlike the actor mask, a null image here leaves the current background image
            // unchanged.
            if (action.Image != null)
            {
                message.Background.Image = PathToUri(action.Image);
            }
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogBackgroundColor action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name)!;
            // A null colour likewise leaves the current background colour unchanged.
            if (action.Color != null)
            {
                message.Background.Color = new ViewModels.Color(action.Color.A, action.Color.R, action.Color.G, action.Color.B);
            }
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogFont action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name)!;
            message.FontSize = action.FontSize;
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogMargin action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name)!;
            message.Margin = new Thickness(action.Left, action.Top, action.Right, action.Bottom);
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogAlignment action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name)!;
            message.HorizontalTextAlignment = action.HorizontalTextAlignment;
            message.VerticalTextAlignment = action.VerticalTextAlignment;
            return Task.CompletedTask;
        }

        /// <summary>
        /// IsTyping is true for the whole effect. The full text is assigned after it so the message
        /// is complete even when the effect was skipped part way.
        /// </summary>
        private async Task PlayAsync(InstructionDialogMessage action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name)!;
            message.IsTyping = true;
            await PlayMessageEffectAsync(message, action.Message, action.EffectDuration, action.TextDuration, ct);
            message.Text = action.Message;
            message.IsTyping = false;
        }

        /// <summary>
        /// With a non-zero effect duration: fade the old text out, clear it, then fade the alpha
        /// back in while typing the new text; both phases can be skipped by input. Example:
        /// effectDuration 300 fades out over 300 ms, then fades in over 300 ms while typing.
        /// </summary>
        private async Task PlayMessageEffectAsync(Message message, string text, int effectDuration, int textDuration, CancellationToken ct)
        {
            if (effectDuration != 0)
            {
                // 文字追加開始前
                // なんかAlphaの値だけ取れないのでさらにここで保持する
                var a = message.TextColor.A;
                var duration = new Duration(effectDuration);
                // Input received during the fade-out ends it early, through RunSkippableAsync.
                await RunSkippableAsync(skipCt => message.TextColor.Fade(0, duration, skipCt), ct);
                // 表示する文章は徐々に流すので、文章は一旦切っておいて、透明度だけ戻す
                message.TextColor.A = 0;
                message.Text = "";
                // One skip cancels the fade-in and the typing together, because they share skipCt.
                await RunSkippableAsync(skipCt => Task.WhenAll(
                        message.TextColor.Fade(a, duration, skipCt),
                        ShowMessageAsync(message, text, textDuration, skipCt)), ct);
                // 終了時
                message.TextColor.A = a;
                message.Text = text;
            }
            else
            {
                // TextColorの変化なしでメッセージを表示
                await ShowMessageAsync(message, text, textDuration, ct);
            }
        }

        /// <summary>
        /// duration is the delay after each character. Example: "Hi" at 50 shows "H", waits 50 ms,
        /// shows "Hi", waits 50 ms, about 100 ms in all. A duration of 0 shows the text at once.
        /// </summary>
        private async Task ShowMessageAsync(Message message, string newMessage, int duration, CancellationToken ct)
        {
            if (duration == 0)
            {
                message.Text = newMessage;
                return;
            }

            message.Text = "";
            await RunSkippableAsync(async skipCt =>
            {
                foreach (var ch in newMessage)
                {
                    // On skip, typing stops where it is; the caller then assigns the full message.
                    if (skipCt.IsCancellationRequested)
                    {
                        return;
                    }

                    message.Text += ch;
                    await Task.Delay(duration, skipCt);
                }
            }, ct);
        }

        /// <summary>
        /// BGM plays in Single mode and fades in over FadeDuration milliseconds. The instruction
        /// completes when the sequencer's task does, and cancellation of ct stops the sequencer.
        /// </summary>
        private Task PlayAsync(InstructionPlayBgm action, DramaContext context, CancellationToken ct)
        {
            var playList = ToPlayList(action.Audio, AudioCategories.Bgm, action.LoopCount, action.Volume);
            var sequencer = AudioPlayer.Play(playList, EnsembleMode.Single, TimeSpan.FromMilliseconds(action.FadeDuration), 1f);
            ct.Register(() => sequencer.Stop());
            return sequencer.Task;
        }

        /// <summary>
        /// A zero fade stops all BGM at once; otherwise the returned task follows the BGM fade-out.
        /// </summary>
        private Task PlayAsync(InstructionStopBgm action, DramaContext context, CancellationToken ct)
        {
            if (action.FadeDuration == 0)
            {
                AudioPlayer.Stop(AudioCategories.Bgm);
                return Task.CompletedTask;
            }
            return AudioPlayer.FadeOut(AudioCategories.Bgm, TimeSpan.FromMilliseconds(action.FadeDuration));
        }

        /// <summary>
        /// Sound effects use Concurrency mode so they can overlap; completion and cancellation work
        /// as for BGM.
        /// </summary>
        private Task PlayAsync(InstructionPlaySound action, DramaContext context, CancellationToken ct)
        {
            var playList = ToPlayList(action.Audio, AudioCategories.SoundEffect, action.LoopCount, action.Volume);
            var sequencer = AudioPlayer.Play(playList, EnsembleMode.Concurrency, TimeSpan.FromMilliseconds(action.FadeDuration), 1f);
            ct.Register(() => sequencer.Stop());
            return sequencer.Task;
        }

        private Task PlayAsync(InstructionStopSound action, DramaContext context, CancellationToken ct)
        {
            // Matches sound-effect sequencers that hold a track named after the instruction's
            // audio. The query is lazy and is evaluated by whichever branch runs.
            var sequencers = AudioPlayer.AudioSequencers
                .Where(x =>
                    x.PlayList.Category == AudioCategories.SoundEffect &&
                    x.PlayList.Tracks.Any(y => y.Name == action.Audio));
            if (action.FadeDuration == 0)
            {
                foreach (var sequencer in sequencers)
                {
                    sequencer.Stop();
                }
                return Task.CompletedTask;
            }
            // Fades every matching sequencer together and completes when all have finished; with
            // no matches it completes at once.
            return Task.WhenAll(sequencers.Select(x => x.FadeOut(TimeSpan.FromMilliseconds(action.FadeDuration), ct)));
        }

        /// <summary>
        /// Same as stopping BGM, but for the whole sound-effect category.
        /// </summary>
        private Task PlayAsync(InstructionStopAllSounds action, DramaContext context, CancellationToken ct)
        {
            if (action.FadeDuration == 0)
            {
                AudioPlayer.Stop(AudioCategories.SoundEffect);
                return Task.CompletedTask;
            }
            return AudioPlayer.FadeOut(AudioCategories.SoundEffect, TimeSpan.FromMilliseconds(action.FadeDuration));
        }

        /// <summary>
        /// Builds a one-track playlist starting at zero. Volume defaults to 1 and is cast to float;
        /// the loop count depends on the category.
        /// </summary>
        private static PlayList ToPlayList(string audio, AudioCategory category, int? loopCount = null, double? volume = null)
        {
            var playList = new PlayList(category);
            var loop = GetLoopCount(category, loopCount);
            var vol = (float)(volume ?? 1d);
            playList.Tracks.Add(new Track(audio, vol, TimeSpan.Zero, loop));
            return playList;
        }

        /// <summary>
        /// Categories other than BGM and sound effect pass the count through, with null treated as
        /// 0.
        /// </summary>
        private static LoopCount GetLoopCount(AudioCategory category, int? loopCount)
        {
            if (category == AudioCategories.Bgm)
            {
                return GetBgmLoopCount(loopCount);
            }
            if (category == AudioCategories.SoundEffect)
            {
                return GetSoundEffectLoopCount(loopCount);
            }
            return new LoopCount(loopCount ?? 0);
        }

        /// <summary>
        /// Sound effects: null plays once, 0 loops forever, and any other value n is passed as n.
        /// </summary>
        private static LoopCount GetSoundEffectLoopCount(int? loopCount)
            => loopCount == null
                ? LoopCount.Once
                : loopCount.Value == 0
                    ? LoopCount.Infinity
                    : new LoopCount(loopCount.Value);

        /// <summary>
        /// BGM: null or 0 loops forever, so BGM repeats unless a count is given.
        /// </summary>
        private static LoopCount GetBgmLoopCount(int? loopCount)
            => loopCount == null || loopCount.Value == 0
                ? LoopCount.Infinity
                : new LoopCount(loopCount.Value);

        /// <summary>
        /// A null colour clears the background at once; a fade runs only when there is both a
        /// duration and a colour.
        /// </summary>
        private async Task PlayAsync(InstructionBackgroundColor action, DramaContext context, CancellationToken ct)
        {
            var color = action.Color == null ? null : new ViewModels.Color(action.Color.A, action.Color.R, action.Color.G, action.Color.B);
            if (action.Duration != 0 && color != null)
            {
                await AnimationProvider.Fade(Scene.Background, color, action.Duration, ct);
            }
            Scene.Background.Color = color;
        }

        /// <summary>
        /// A null or unparsable image path clears the background image.
        /// </summary>
        private Task PlayAsync(InstructionBackgroundImage action, DramaContext context, CancellationToken ct)
        {
            Uri? uri = null;
            if (action.Image != null)
            {
                Uri.TryCreate(action.Image, UriKind.RelativeOrAbsolute, out uri);
            }
            Scene.Background.Image = uri;
            return Task.CompletedTask;
        }

        private async Task PlayAsync(InstructionBackgroundImageOpacity action, DramaContext context, CancellationToken ct)
        {
            if (action.Duration != 0)
            {
                await AnimationProvider.Fade(Scene.Background, action.Opacity, action.Duration, ct);
            }
            Scene.Background.Opacity = action.Opacity;
        }

        /// <summary>
        /// Applies effects to the whole display: shake moves the scene position, and fade changes
        /// the scene element.
        /// </summary>
        private Task PlayAsync(InstructionDisplayEffect action, DramaContext context, CancellationToken ct)
        {
            switch (action.Effect)
            {
                case Shake x:
                    return ShakeAsync(x, context.Scene.Position, ct);
                case Fade x:
                    return FadeAsync(x, context.Scene.Element, ct);
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only sets the flag; the dispatcher and sequential loops then skip everything that
        /// follows.
        /// </summary>
        private Task PlayAsync(InstructionExit action, DramaContext context, CancellationToken ct)
        {
            context.IsExitRequested = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// A null name falls back to SelectedProcedureName, set by an earlier reaction wait. The
        /// procedure is pushed, played through the procedure loop, and popped afterwards.
        /// </summary>
        private async Task PlayAsync(InstructionLoadProcedure action, DramaContext context, CancellationToken ct)
        {
            var procedureName = action.ProcedureName ?? context.SelectedProcedureName;
            context.PushProcedure(procedureName!);
            await PlayAsync(context, ct);
            context.PopProcedure();
        }

        private async Task PlayAsync(InstructionSequential action, DramaContext context, CancellationToken ct)
        {
            foreach (var x in action.Instructions)
            {
                // Checked before each child so an exit inside one child stops its siblings.
                if (context.IsExitRequested)
                {
                    return;
                }
                await PlayAsync(x, context, ct);
            }
        }

        /// <summary>
        /// Mode All waits for every child. Any other mode waits for the first child to finish and
        /// then cancels the rest.
        /// </summary>
        private async Task PlayAsync(InstructionParallel action, DramaContext context, CancellationToken ct)
        {
            if (action.Mode == ParallelMode.All)
            {
                await Task.WhenAll(action.Instructions.Select(x => PlayAsync(x, context, ct)));
            }
            else
            {
                var cts = new CancellationTokenSource();
                // Outer cancellation is forwarded so the children also stop when the whole run is
                // cancelled.
                ct.Register(() => cts.Cancel());
                await Task.WhenAny(action.Instructions.Select(x => PlayAsync(x, context, cts.Token)).ToArray());
                // Cancelling the linked source stops the children that are still running once the
                // first has finished.
                if (!cts.IsCancellationRequested)
                {
                    cts.Cancel();
                }
            }
        }

        /// <summary>
        /// Starts the child without awaiting it, so the following instructions run while it
        /// continues; its task is not observed here.
        /// </summary>
        private Task PlayAsync(InstructionAsync action, DramaContext context, CancellationToken ct)
        {
            PlayAsync(action.Instruction, context, ct);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Waits Duration milliseconds, or less if cancelled.
        /// </summary>
        private Task PlayAsync(InstructionWait action, DramaContext context, CancellationToken ct)
            => Task.Delay(action.Duration, ct);

        private async Task PlayAsync(InstructionWaitReaction action, DramaContext context, CancellationToken ct)
        {
            // With no items, any input ends the wait; no element states change and nothing is
            // recorded.
            if (action.Items == null || action.Items.Any() != true)
            {
                // ユーザーの入力を待つのみ
                await _waiting.Receive(Enumerable.Empty<Element>(), ct);
                return;
            }
            // Keys are element names, so duplicate names in the items make ToDictionary throw.
            var map = action.Items
                .ToDictionary(x => x.ElementName, x => context.GetElement<Element>(x.ElementName)!);
            // Every candidate enters "Selection" before input is awaited.
            await Task.WhenAll(map.Select(x => ElementStateManager.GoToStateAsync(x.Value, "Selection", ct)));
            var resultElement = await _waiting.Receive(map.Values, ct);
            // If the returned element is not among the candidates, selectedKv is the default, no
            // item matches, and no state change follows.
            var selectedKv = map
                .FirstOrDefault(kv => kv.Value == resultElement);
            var selectedItem = action.Items.FirstOrDefault(x => x.ElementName == selectedKv.Key);
            if (selectedItem != null)
            {
                // The losers go to "Unselected" while the winner goes to "Selected", all awaited
                // together.
                var unselected = map
                    .Where(kv => kv.Value != selectedKv.Value)
                    .Select(x => x.Value);
                await Task.WhenAll(
                    unselected.Select(x => ElementStateManager.GoToStateAsync(x, "Unselected", ct))
                    .Concat(new[] { ElementStateManager.GoToStateAsync(selectedKv.Value, "Selected", ct) })
                    .ToArray());
                // Only load-procedure items record a name; a later load instruction with no name
                // then plays that procedure.
                if (selectedItem is SelectionItemLoadProcedure loadProcedure)
                {
                    context.SelectedProcedureName = loadProcedure.ProcedureName;
                }
            }
        }

        /// <summary>
        /// func呼び出し中に実行される可能性のあるReceiveを処理します。
        /// </summary>
        private async Task RunSkippableAsync(Func<CancellationToken, Task> func, CancellationToken ct)
        {
            // func gets a token that is cancelled only when input arrives first, which lets the
            // user skip it.
            using var cts = new CancellationTokenSource();
            using var receiverCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            var receiver = _waiting.Receive(Enumerable.Empty<Element>(), receiverCts.Token);
            // Races the receive against func; whichever finishes first ends the wait.
            await Task.WhenAny(receiver, func(cts.Token));
            if (receiver.IsCompleted)
            {
                cts.Cancel();
            }
            // Always cancels the pending receive, so this skip listener does not take input meant
            // for a later wait.
            receiverCts.Cancel();
        }
    }
}
