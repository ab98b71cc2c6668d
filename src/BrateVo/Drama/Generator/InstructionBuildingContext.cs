/*
 * Collects display, background and audio commands into batches and combines them into one
 * instruction tree. A context buffers instructions added by its helper methods. Submit closes the
 * current buffer as one batch. Build submits any remainder, turns each batch into a sequential
 * instruction, runs all batches in parallel and empties both lists. A generator owns one context
 * and builds an initialization instruction once, before any other output. Each Generate call then
 * runs BeginGenerate, the per-item Generate and EndGenerate, and returns a fresh Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.Drama.Generator
{
    /// <summary>
    /// Buffers instructions between builds; the derived class supplies the elements it manages.
    /// </summary>
    public abstract class InstructionBuildingContext
    {
        /// <summary>
        /// 管理するすべての <see cref="ConceptualElement"/> を取得します。
        /// </summary>
        public abstract IEnumerable<ConceptualElement> Elements { get; }

        /// <summary>
        /// Called from the base constructor after the reset batch has been queued, so anything it
        /// adds joins that same first batch.
        /// </summary>
        protected abstract void InitializeElements();

        /// <summary>
        /// Width of the display area.
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// Height of the display area.
        /// </summary>
        public int Height { get; }

        /// <summary>
        /// Guards both instruction lists when adding, submitting and clearing.
        /// </summary>
        private Object _lockObject = new();

        /// <summary>
        /// Pending instructions of the batch now being built.
        /// </summary>
        private readonly List<Instruction> _instructions = new();
        /// <summary>
        /// Closed batches, each later run as one sequential instruction.
        /// </summary>
        private readonly List<Instruction[]> _submittedInstructions = new();

        public InstructionBuildingContext(int width, int height)
        {
            this.Width = width;
            this.Height = height;

            // Queues a reset to transparent black with background image opacity 0, both instant;
            // it stays pending until the first Submit or Build, so it lands in the first built
            // instruction.
            AddInstruction(InstructionFactory.Sequential(new[]
            {
                InstructionFactory.BackgroundColor(new Color(0, 0, 0, 0), 0),
                InstructionFactory.BackgroundImageOpacity(0, 0)
            }));

            InitializeElements();
        }

        public void ShakeDisplay(double distance, bool isWaitReactionAfterEffect = false, int duration = 0)
        {
            AddInstruction(InstructionFactory.Shake(distance, duration));
            // The wait is queued in the same batch right after the effect, so it runs after the
            // shake in that sequence.
            if (isWaitReactionAfterEffect)
                AddInstruction(InstructionFactory.WaitReaction());
        }

        public void FadeDisplay(double value, bool isWaitReactionAfterEffect = false, int duration = 0)
        {
            AddInstruction(InstructionFactory.Fade(value, duration));
            if (isWaitReactionAfterEffect)
                AddInstruction(InstructionFactory.WaitReaction());
        }

        public void SetBackgroundColor(Color color, int duration = 0)
        {
            AddInstruction(InstructionFactory.BackgroundColor(color, duration));
        }

        public void SetBackgroundImage(string? image, int duration = 0)
        {
            if (image != null)
            {
                // Splits the transition between fade-out and fade-in: duration 1000 gives 500
                // each, while duration 1 gives 0, so both steps are instant and the fade-out is
                // replaced by None.
                var halfDuration = duration / 2;
                AddInstruction(InstructionFactory.Sequential(new[]
                {
                    halfDuration != 0 ? InstructionFactory.BackgroundImageOpacity(0, halfDuration) : InstructionFactory.None(),
                    InstructionFactory.BackgroundImage(image),
                    InstructionFactory.BackgroundImageOpacity(1, halfDuration),
                }));
            }
            else
            {
                // A null image first fades the current one out over the whole duration, then
                // clears it.
                AddInstruction(InstructionFactory.Sequential(new[]
                {
                    InstructionFactory.BackgroundImageOpacity(0, duration),
                    InstructionFactory.BackgroundImage(null)
                }));
            }
        }

        public void PlayMusic(string audio, int? loopCount = null, double? volume = null, int fadeDuration = 0)
        {
            // Audio commands are wrapped in an Async instruction, whereas display and background
            // commands are added directly.
            AddInstruction(InstructionFactory.Async(InstructionFactory.PlayBgm(audio, loopCount, volume, fadeDuration)));
        }

        public void StopMusic(int fadeDuration = 0)
        {
            AddInstruction(InstructionFactory.Async(InstructionFactory.StopBgm(fadeDuration)));
        }

        public void PlaySound(string audio, int? loopCount = null, double? volueme = null, int fadeDuration = 0)
        {
            AddInstruction(InstructionFactory.Async(InstructionFactory.PlaySound(audio, loopCount, volueme, fadeDuration)));
        }

        public void StopSound(string audio, int fadeDuration = 0)
        {
            AddInstruction(InstructionFactory.Async(InstructionFactory.StopSound(audio, fadeDuration)));
        }

        public void StopAllSounds(int fadeDuration = 0)
        {
            AddInstruction(InstructionFactory.Async(InstructionFactory.StopAllSounds(fadeDuration)));
        }

        public void Exit()
        {
            AddInstruction(InstructionFactory.Exit());
        }

        public void LoadSection(string sectionIdentifier)
        {
            AddInstruction(InstructionFactory.LoadProcedure(sectionIdentifier));
        }

        public void Submit()
        {
            // An empty buffer is skipped, so no empty sequential batch is ever recorded.
            if (_instructions.Any())
            {
                lock (_lockObject)
                {
                    // The buffer is copied to an array before clearing, so the recorded batch is
                    // not affected by later additions.
                    _submittedInstructions.Add(_instructions.ToArray());
                    _instructions.Clear();
                }
            }
        }

        /// <summary>
        /// Lets derived contexts queue their own instructions into the current batch.
        /// </summary>
        protected internal void AddInstruction(Instruction instruction)
        {
            lock (_lockObject)
                _instructions.Add(instruction);
        }

        internal Instruction Build()
        {
            Submit();
            // Two submitted batches, say [A, B] and [C], become Parallel(Sequential(A, B),
            // Sequential(C)); with nothing pending the result is a Parallel with no children.
            var res = InstructionFactory.Parallel(_submittedInstructions.Select(x => InstructionFactory.Sequential(x)).ToArray());
            lock (_lockObject)
            {
                // Clearing makes every Build start from empty, so instructions are never returned
                // twice.
                _submittedInstructions.Clear();
                _instructions.Clear();
            }
            return res;
        }
    }

    public abstract class InstructionGenerator<TSource, TContext>
        where TContext : InstructionBuildingContext
    {
        protected abstract TContext CreateInstructionBuildingContext();

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>
        /// InstructionBuildingContext オブジェクト
        /// </summary>
        protected TContext Context { get; }

        // 初期化命令のバッファ
        private Instruction? _initializationInstruction;

        /// <summary>
        /// 初期化命令を取得します。
        /// </summary>
        public Instruction InitializationInstruction
        {
            get
            {
                // Built only once; because it uses its own Build, the initialization output never
                // mixes with generated output.
                if (_initializationInstruction == null)
                {
                    Initialize(Context);
                    _initializationInstruction = Context.Build();
                }

                return _initializationInstruction;
            }
        }

        public InstructionGenerator(int width, int height)
        {
            Width = width;
            Height = height;
            Context = CreateInstructionBuildingContext();
        }

        /// <summary>
        /// 指定された要素のシーケンスにある各要素に対して、<see cref="ConceptualElement"/> を命令列に変換します。
        /// </summary>
        /// <param name="source">命令列への変換を必要とする ConceptualElement。</param>
        /// <returns>生成された命令列</returns>
        public Instruction Generate(TSource source) => Generate(new[] { source });

        /// <summary>
        /// 指定された要素のシーケンスにある各要素に対して、<see cref="ConceptualElement"/> を命令列に変換します。
        /// </summary>
        /// <param name="source">命令列への変換を必要とする ConceptualElement のシーケンス。</param>
        /// <returns>生成された命令列</returns>
        public Instruction Generate(IEnumerable<TSource> source)
        {
            // Guarantees that initialization, including the constructor's reset batch, is taken
            // out of the context before the first generated batch.
            if (_initializationInstruction == null)
            {
                Initialize(Context);
                _initializationInstruction = Context.Build();
            }

            // The hooks run in order around the items, and all their instructions go into the
            // single Build returned below.
            BeginGenerate(Context);
            foreach (var item in source)
                Generate(item, Context);
            EndGenerate(Context);
            return Context.Build();
        }

        protected abstract void Generate(TSource source, TContext context);

        protected virtual void Initialize(TContext context)
        {
        }

        protected virtual void BeginGenerate(TContext context)
        {
        }

        protected virtual void EndGenerate(TContext context)
        {
        }
    }
    /// <summary>
    /// Plain mutable value holding a position and size as four public integers.
    /// </summary>
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
    }
}
