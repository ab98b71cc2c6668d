/*
 * Drives two idle sprites on the home screen: a player character that wanders a fixed waypoint
 * graph and performs scripted actions at its end points, and a cat that roams a grid of cells.
 * CreateCharacter builds both sprites and starts one looping coroutine for each. Both coroutines
 * stop when a shared CancellationTokenSource is cancelled, which happens as the data context's
 * disposables are disposed. Moves, fades and waits are animations or delays wrapped as tasks, and
 * the coroutines yield them to run each step in order. UpdateCharacter copies the sprite positions
 * onto the two buttons so taps land on them, and HideCharacter restores the renderer's sorting
 * layer and disposes both sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Audio;
using WelneLio.Timeline;
using WelneLio.Timeline.Unity;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;

using SSCharacter = InGame.SSCharacter;
using CharacterType = InGame.CharacterType;

namespace BrateVo.DotRike.Pages.Home
{
    public class HomePageCharacter : CommonView, IAudioConsumer, IComposite
    {
        /// <summary>
        /// Waypoint graph for the player, in unscaled units that are multiplied by _scale when
        /// applied. Connections list the neighbours each node can walk to. Nodes 14, 22, 34 and 40
        /// each have a single connection, so the walk turns back there. Terminal marks a node whose
        /// arrival triggers a scripted action. Node 0 at (40, -166) is the start and matches the
        /// spot where SetCharacterPlayer places the sprite.
        /// </summary>
        private static List<CharacterNode> nodes = new List<CharacterNode>
        {
            new CharacterNode(0, new Vector2(40f, -166f), new[] { 10, 20, 30 }),
            new CharacterNode(10, new Vector2(120f, -126f),  new[] { 11, 0 }),
            new CharacterNode(11, new Vector2(40f, -86f),  new[] { 10, 12 }),
            new CharacterNode(12, new Vector2(120f, -46f),  new[] { 11, 13 }),
            new CharacterNode(13, new Vector2(200, -6f),  new[] { 12, 14 }, TerminalNode.Dungeon),
            new CharacterNode(14, new Vector2(280f, 34f),  new[] { 13 }),
            new CharacterNode(20, new Vector2(-40f, -126f),  new[] { 0, 21 }),
            new CharacterNode(21, new Vector2(-100f, -86f),  new[] { 20, 22 }),
            new CharacterNode(22, new Vector2(-170f, -2f),  new[] { 21 }, TerminalNode.Ranking),
            new CharacterNode(30, new Vector2(-40f, -206f),  new[] { 0, 31 }),
            new CharacterNode(31, new Vector2(-120f, -246f),  new[] { 30, 32 }),
            new CharacterNode(32, new Vector2(-40f, -286f),  new[] { 31, 33 }),
            new CharacterNode(33, new Vector2(40f, -326f),  new[] { 32, 34, 40 }),
            new CharacterNode(34, new Vector2(-40f, -366f),  new[] { 33 }, TerminalNode.Expedition),
            new CharacterNode(40, new Vector2(120f, -366f),  new[] { 33 }, TerminalNode.Item),
        };

        /// <summary>
        /// Cells the cat may stand on. A cell is reachable from another only when it differs by one
        /// in exactly one of the first two components, as GetNextPositions tests. The start cell is
        /// drawn at random from this array. Only the two cells at -3 carry a third component of 1.
        /// </summary>
        private static NodePosition[] nodesCat =
        {new NodePosition(4, -3, 0),
         new NodePosition(3, -3, 0),
         new NodePosition(2, -3, 0),
         new NodePosition(4, -2, 0),
         new NodePosition(3, -2, 0),
         new NodePosition(2, -2, 0),
         new NodePosition(1, -2, 0),
         new NodePosition(0, 1, 0),
         new NodePosition(0, 0, 0),
         new NodePosition(0, -1, 0),
         new NodePosition(0, -2, 0),
         new NodePosition(-1, 3, 0),
         new NodePosition(-1, 2, 0),
         new NodePosition(-1, 1, 0),
         new NodePosition(-1, 0, 0),
         new NodePosition(-1, -1, 0),
         new NodePosition(-2, 2, 0),
         new NodePosition(-2, 1, 0),
         new NodePosition(-2, 0, 0),
         new NodePosition(-3, 1, 1),
         new NodePosition(-3, 0, 1),};

        /// <summary>
        /// Scripted action the player performs on arriving at a node; None means a short random
        /// idle that still reacts to taps.
        /// </summary>
        private enum TerminalNode
        {
            None,
            Dungeon,
            Ranking,
            Expedition,
            Item,
        }

        /// <summary>
        /// Immutable waypoint; the Vector2 position is widened to a Vector3 with z = 0 when stored.
        /// </summary>
        private struct CharacterNode
        {
            public CharacterNode(int id, Vector2 position, int[] connections, TerminalNode terminal = TerminalNode.None)
            {
                this.Id = id;
                this.Position = position;
                this.Connections = connections;
                Terminal = terminal;
            }

            public int Id { get; private set; }
            public Vector3 Position { get; private set; }
            public int[] Connections { get; private set; }
            public TerminalNode Terminal { get; private set; }
        }


        [SerializeField]
        CommonButton _characterButton;

        [SerializeField]
        CommonButton _catButton;

        /// <summary>
        /// Parent transform of both sprites, taken from the data bag; it stays null until
        /// CreateCharacter runs, which is what UpdateCharacter checks.
        /// </summary>
        Transform _spriteStudioView;
        MeshRenderer _characterRenderer;
        SSCharacter _characterPlayer;
        SSCharacter _characterCat;
        /// <summary>
        /// Sorting layer the renderer had before CreateCharacter moved it to Background;
        /// HideCharacter puts it back.
        /// </summary>
        string _sortingLayer;
        /// <summary>
        /// Gear captured from the model at creation; it is equipped at the Dungeon node and removed
        /// elsewhere.
        /// </summary>
        Item _weapon;
        Item _shield;

        /// <summary>
        /// Height of the viewport from the screen setting; every node position and the player's
        /// scale are multiplied by it.
        /// </summary>
        float _scale;
        /// <summary>
        /// Facing reused by tap reactions and at the end of each step to resume walking; both the
        /// player loop and the cat loop write it.
        /// </summary>
        Dir _dir;
        TerminalNode _terminal;

        /// <summary>
        /// Must run before UpdateCharacter or HideCharacter, since it sets the view, renderer and
        /// sprites they use. The cat's random start cell is returned by SetCharacterCat and handed
        /// to the cat coroutine, so the coroutine starts from the spot where the sprite was placed.
        /// </summary>
        public void CreateCharacter(HomePageModel value)
        {
            var s = this.GetDataBagValue<ScreenSetting>();
            InGame.Config.ViewSetting(s);
            _scale = s.ViewPortSize.y;

            _spriteStudioView = this.GetDataBagValue<Transform>("SpriteStudioCameraView");
            _characterRenderer = _spriteStudioView.GetComponent<MeshRenderer>();
            _sortingLayer = _characterRenderer.sortingLayerName;
            // Draws the sprite view on the Background layer while the home page shows; the old
            // layer is kept in _sortingLayer.
            _characterRenderer.sortingLayerName = "Background";
            _characterRenderer.sortingOrder = 1;

            var cts = new CancellationTokenSource();
            SetCharacterPlayer(value, cts.Token);
            var pos = SetCharacterCat(value, cts.Token);

            TaskHelper.StartCoroutine(MoveCharacterPlayerIterator(0, cts.Token), null).FireAndForget();
            TaskHelper.StartCoroutine(MoveCharacterCatIterator(pos, cts.Token), null).FireAndForget();

            // Ties the lifetime of both coroutines, and of every wait they start with this token,
            // to the data context.
            DataContextDisposables.Add(Disposable.Create(() => cts.Cancel()));
            // Taps on the characters play their own reactions, and a tap on the cat plays a random
            // mew instead of the button sound.
            _characterButton.Sound = null;
            _catButton.Sound = null;
        }

        /// <summary>
        /// Keeps the tap targets on top of the sprites by copying their positions onto the buttons;
        /// does nothing before CreateCharacter.
        /// </summary>
        public void UpdateCharacter()
        {
            if (_spriteStudioView != null)
            {
                _characterButton.transform.localPosition = _characterPlayer.Position;
                _catButton.transform.localPosition = _characterCat.Position;
            }
        }

        /// <summary>
        /// Loops waiting for a click on button and plays a hit reaction each time: the damage
        /// animation, a 0.5 s pause, then walking again in _dir. animationPlaying reports true
        /// while the reaction runs and false after it, which WaitMoveAndTapAsync uses to pause the
        /// move. With canSkip the loop ends after the first reaction, letting a tap end the
        /// caller's wait early. cancelTap only stops the wait for new clicks; a reaction already
        /// under way is cut short only by ct.
        /// </summary>
        IEnumerator TapCharacterIterator(SSCharacter character, CommonButton button, bool canSkip, CancellationToken cancelTap, CancellationToken ct, Action<bool> animationPlaying = null)
        {
            while (!ct.IsCancellationRequested && !cancelTap.IsCancellationRequested)
            {
                yield return button.Click.ToFirstTask(cancelTap);
                if (ct.IsCancellationRequested || cancelTap.IsCancellationRequested)
                {
                    yield break;
                }
                animationPlaying?.Invoke(true);
                character.PlayDamage(Dir.UpDown);
                yield return WaitAnimationAsync(character, ct);
                if (ct.IsCancellationRequested)
                {
                    yield break;
                }
                yield return TaskHelper.Delay(0.5f, this, ct);
                if (ct.IsCancellationRequested)
                {
                    yield break;
                }
                character.PlayWalk(_dir);
                animationPlaying?.Invoke(false);
                if (canSkip)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Waits second seconds while reacting to taps. Once either the delay or the tap loop
        /// finishes, the tap token is cancelled so no new click is awaited. If a reaction is still
        /// playing, the returned task waits for it to finish. Example: the Ranking sleep passes 10
        /// s and canSkip, so one tap ends the sleep as soon as its reaction is done.
        /// </summary>
        Task WaitDelayAndTapAsync(SSCharacter character, CommonButton button, float second, Behaviour behaviour, CancellationToken ct, bool canSkip = false)
        {
            var cts = ct.ToCancellationTokenSourceOneWay();
            var tapTask = TaskHelper.StartCoroutine(TapCharacterIterator(character, button, canSkip, cts.Token, ct), null);
            var task = Task.WhenAny(tapTask, TaskHelper.Delay(second, behaviour, ct)).OnSuccessWithTask(() =>
            {
                cts.Cancel();
                return tapTask.Status == TaskStatus.Running ? tapTask : Task.CompletedTask;
            });
            return task;
        }

        /// <summary>
        /// Moves character from one point to another at speed units per second while reacting to
        /// taps. The move is paused during each reaction and resumed after it, so the walk still
        /// covers the full distance. It completes by the same rule as WaitDelayAndTapAsync.
        /// </summary>
        Task WaitMoveAndTapAsync(SSCharacter character, CommonButton button, Vector3 from, Vector3 to, float speed, CancellationToken ct, bool canSkip = false)
        {
            var cts = ct.ToCancellationTokenSourceOneWay();
            var move = CreateMoveAnimation(from, to, speed);
            var tapTask = TaskHelper.StartCoroutine(TapCharacterIterator(character, button, canSkip, cts.Token, ct, (animationPlaying) =>
            {
                if (animationPlaying)
                {
                    move.Pause();
                }
                else
                {
                    move.Resume();
                }
            }), null);
            // Each animation tick scales the interpolated unscaled point by _scale and applies it.
            var moveTask = move.StartAsync(() =>
            {
                UpdatePosition(character, move.Value * _scale);
            }, ct);
            var task = Task.WhenAny(tapTask, moveTask).OnSuccessWithTask(() =>
            {
                cts.Cancel();
                return tapTask.Status == TaskStatus.Running ? tapTask : Task.CompletedTask;
            });
            return task;
        }

        /// <summary>
        /// Plain move without taps, used by the cat; the finished task goes through
        /// ThrowIfException before the caller sees it.
        /// </summary>
        Task WaitMoveAsync(SSCharacter character, Vector3 from, Vector3 to, float speed, CancellationToken ct)
        {
            var move = CreateMoveAnimation(from, to, speed);
            return move.StartAsync(() =>
            {
                UpdatePosition(character, move.Value * _scale);
            }, ct).Then(t => t.ThrowIfException());
        }

        /// <summary>
        /// Sets z from y before moving the sprite, so depth follows height: a y of -166 gives z =
        /// 834. A null character is ignored.
        /// </summary>
        void UpdatePosition(SSCharacter character, Vector3 pos)
        {
            if (character != null)
            {
                pos.z = pos.y + 1000f;
                character.UpdatePosition(pos);
            }
        }

        /// <summary>
        /// Creates the cat sprite under the view and places it on a random cell. The cell is
        /// returned so the cat's coroutine starts from the same spot.
        /// </summary>
        NodePosition SetCharacterCat(HomePageModel value, CancellationToken ct)
        {
            _characterCat = SSCharacter.Create(CharacterType.HomeNpc, 4, _spriteStudioView);
            var node = nodesCat[UnityEngine.Random.Range(0, nodesCat.Length)];
            var pos = node.ToVector();
            UpdatePosition(_characterCat, pos * _scale);
            return node;
        }

        /// <summary>
        /// Creates the player sprite with the image of the last selected character, hidden at alpha
        /// 0 until EquipAllGearsIterator shows it. It starts at node 0's spot, and its size is 2.5
        /// times _scale on x and y with z kept at 1. The equipped weapon and shield are stored for
        /// the Dungeon action, and the sprite first appears without gear.
        /// </summary>
        void SetCharacterPlayer(HomePageModel value,  CancellationToken ct)
        {
            var imageId = value.LatestSelectedCharacterMaster.ImageId;
            _characterPlayer = SSCharacter.Create(CharacterType.HomePlayer, imageId, _spriteStudioView);
            _characterPlayer.SetAlpha(0);
            var p = new Vector3(40, -166, 0);
            var s = new Vector3(2.5f, 2.5f, 1f);
            UpdatePosition(_characterPlayer, p * _scale);
            s *= _scale;
            s.z = 1;
            _characterPlayer.UpdateScale(s);

            _weapon = value.ItemModel.EquippedWeapon;
            _shield = value.ItemModel.EquippedShield;

            EquipAllGearsAsync(false, ct).FireAndForget();
        }

        Task EquipAllGearsAsync(bool isEquip, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(EquipAllGearsIterator(isEquip, ct), null);
        }

        /// <summary>
        /// Waits one frame before touching the sprite. It then equips the stored gear, skipping a
        /// missing weapon or shield, or removes both. It finishes by making the player fully opaque
        /// unless ct was already cancelled.
        /// </summary>
        IEnumerator EquipAllGearsIterator(bool isEquip, CancellationToken ct)
        {
            yield return null;
            if (ct.IsCancellationRequested)
            {
                yield break;
            }
            if (isEquip)
            {
                if (_weapon != null)
                {
                    _characterPlayer.EquipWeapon(_weapon.ItemMaster.ImageId);
                }
                if (_shield != null)
                {
                    _characterPlayer.EquipShield(_shield.ItemMaster.ImageId);
                }
            }
            else
            {
                _characterPlayer.RemoveWeapon();
                _characterPlayer.RemoveShield();
            }
            _characterPlayer.SetAlpha(1);
        }

        /// <summary>
        /// Walks the nodes until cancelled, after a 3 s wait. Each step picks a random neighbour
        /// other than the node just left, walks there with taps enabled, runs the arrival node's
        /// action, then resumes walking. previousId starts at 0, so from node 0 all three
        /// neighbours are candidates.
        /// </summary>
        IEnumerator MoveCharacterPlayerIterator(int startId, CancellationToken ct)
        {
            var currentId = startId;
            var previousId = 0;

            yield return TaskHelper.Delay(3f, this, ct);

            while (!ct.IsCancellationRequested)
            {
                var startNode = nodes.First(x => x.Id == currentId);
                // Excluding the previous node stops back-and-forth moves. At a dead end the list
                // is empty and the walk returns the way it came. Example: at 14 after coming from
                // 13, {13} filters to nothing, so nextId is 13.
                var nextIds = startNode.Connections.Where(x => x != previousId).ToArray();
                var nextId = nextIds.Any() ? nextIds[UnityEngine.Random.Range(0, nextIds.Length)] : previousId;
                var nextNode = nodes.First(x => x.Id == nextId);
                var from = startNode.Position;
                var to = nextNode.Position;

                _dir = GetDirection(from, to);
                _characterPlayer.PlayWalk(_dir);

                // Node 14 is walked to while fading out over 0.2 s, and left while fading back in
                // after 0.8 s. The fades run alongside the move and are not awaited.
                if (nextId == 14)
                {
                    FadeCharacterAsync(0.2f, 1, 0, ct);
                }

                if (currentId == 14)
                {
                    TaskHelper.Delay(0.8f, this, ct).Then(a => FadeCharacterAsync(0.2f, 0, 1, ct));
                }

                // Speed is 90 units per second: a step from 0 to 10 covers about 89.4 units and
                // takes 993 ms.
                yield return WaitMoveAndTapAsync(_characterPlayer, _characterButton, from, to, 90, ct);

                // In this switch currentId is still the node just left, and nextNode is the node
                // reached.
                _terminal = nextNode.Terminal;
                switch (_terminal)
                {
                    case TerminalNode.None:
                        // Integer Range excludes its upper bound, so the idle lasts 2, 3 or 4
                        // seconds.
                        var sec = UnityEngine.Random.Range(2, 5);
                        yield return WaitDelayAndTapAsync(_characterPlayer, _characterButton, sec, this, ct);
                        break;
                    case TerminalNode.Dungeon:
                        // Arriving at 13 from 12 equips the stored gear and plays a cheer.
                        // Arriving back from 14 takes one of two outcomes, both of which remove
                        // the gear.
                        if (currentId != 14)
                        {
                            yield return TaskHelper.Delay(0.5f, this, ct);
                            yield return EquipAllGearsAsync(true, ct);
                            _characterPlayer.PlayJoy0();
                            yield return WaitAnimationAsync(_characterPlayer, ct);
                            yield return TaskHelper.Delay(1f, this, ct);
                        }
                        else
                        {
                            // Values 71 to 99 pass, so this branch runs 29 times in 100.
                            var hasAlternativeAction = UnityEngine.Random.Range(0, 100) > 70;
                            if (hasAlternativeAction)
                            {
                                yield return TaskHelper.Delay(0.5f, this, ct);
                                _characterPlayer.PlayJoy1();
                                yield return WaitAnimationAsync(_characterPlayer, ct);
                                yield return TaskHelper.Delay(1, this, ct);
                                yield return EquipAllGearsAsync(false, ct);
                            }
                            else
                            {
                                yield return TaskHelper.Delay(1f, this, ct);
                                yield return EquipAllGearsAsync(false, ct);
                                _characterPlayer.PlayDie0();
                                yield return WaitAnimationAsync(_characterPlayer, ct);
                                yield return TaskHelper.Delay(3f, this, ct);
                                _characterPlayer.PlayDrink();
                                yield return WaitAnimationAsync(_characterPlayer, ct);
                                yield return TaskHelper.Delay(1f, this, ct);
                            }
                        }
                        break;
                    case TerminalNode.Ranking:
                        yield return TaskHelper.Delay(2f, this, ct);
                        _characterPlayer.PlayEat();
                        yield return WaitAnimationAsync(_characterPlayer, ct);
                        yield return TaskHelper.Delay(0.5f, this, ct);
                        // Set before sleeping so tap reactions and the later walk use UpDown
                        // rather than the last walking direction.
                        _dir = Dir.UpDown;
                        _characterPlayer.PlaySleep();
                        EquipAllGearsAsync(false, ct).FireAndForget();
                        // Sleep lasts 10 s unless a tap ends it, because canSkip stops the tap
                        // loop after one reaction.
                        yield return WaitDelayAndTapAsync(_characterPlayer, _characterButton, 10, this, ct, true);
                        _characterPlayer.StopAnimation();
                        yield return TaskHelper.Delay(1f, this, ct);
                        _characterPlayer.PlayDrink();
                        yield return WaitAnimationAsync(_characterPlayer, ct);
                        yield return TaskHelper.Delay(0.5f, this, ct);
                        break;
                    case TerminalNode.Expedition:
                        yield return TaskHelper.Delay(2f, this, ct);
                        _characterPlayer.PlayRead();
                        yield return WaitAnimationAsync(_characterPlayer, ct);
                        yield return TaskHelper.Delay(1f, this, ct);
                        break;
                    case TerminalNode.Item:
                        yield return TaskHelper.Delay(2f, this, ct);
                        // The wand animation is played twice facing RightUp.
                        _characterPlayer.PlayWand(Dir.RightUp);
                        yield return WaitAnimationAsync(_characterPlayer, ct);
                        _characterPlayer.PlayWand(Dir.RightUp);
                        yield return WaitAnimationAsync(_characterPlayer, ct);
                        yield return TaskHelper.Delay(1f, this, ct);
                        break;
                }
                // Resumes walking before the next pick; the ids then shift so the node just
                // reached becomes the start of the next step.
                _characterPlayer.PlayWalk(_dir);
                previousId = currentId;
                currentId = nextId;
            }
        }

        /// <summary>
        /// Delay used by the cat loop; the task passes through ThrowIfException before it is
        /// yielded.
        /// </summary>
        Task Delay(float second, CancellationToken ct)
        {
            return TaskHelper.Delay(second, this, ct).Then(t => t.ThrowIfException());
        }

        /// <summary>
        /// Runs the sprite's own WaitAnimation enumerator as a coroutine under ct, so callers can
        /// yield until the current animation ends.
        /// </summary>
        Task WaitAnimationAsync(SSCharacter character, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(WaitAnimationIterator(character), ct, null).Then(t => t.ThrowIfException());
        }

        IEnumerator WaitAnimationIterator(SSCharacter character)
        {
            return character.WaitAnimation();
        }

        /// <summary>
        /// Picks one of four diagonal facings from the signs of start minus end; a zero difference
        /// falls to the Right or Down branch. Example: node 0 (40, -166) to node 10 (120, -126)
        /// gives x = -80 and y = -40, which returns RightDown.
        /// </summary>
        Dir GetDirection(Vector3 start, Vector3 end)
        {
            var x = start.x - end.x;
            var y = start.y - end.y;
            if (x > 0)
            {
                if (y > 0)
                {
                    return Dir.LeftUp;
                }
                else
                {
                    return Dir.LeftDown;
                }
            }
            else
            {
                if (y > 0)
                {
                    return Dir.RightUp;
                }
                else
                {
                    return Dir.RightDown;
                }
            }
        }

        /// <summary>
        /// Duration in milliseconds is distance over speed, truncated: 89.44 / 90 * 1000 gives 993.
        /// The points are unscaled; the tick callbacks apply _scale.
        /// </summary>
        static Vector3Animation CreateMoveAnimation(Vector3 from, Vector3 to, float speed = 90f)
        {
            var distnace = Vector3.Distance(from, to);
            var move = new Vector3Animation
            {
                Duration = new Duration((int)(distnace / speed * 1000)),
                From = from,
                To = to,
                AutoReverse = false,
                RepeatBehavior = RepeatBehavior.Once,
            };
            return move;
        }

        /// <summary>
        /// Animates the player's alpha between from and to over duration seconds with a circle
        /// ease-in, so 0.2 becomes a 200 ms animation. Each tick is guarded against a null sprite.
        /// </summary>
        Task FadeCharacterAsync(float duration, float from, float to, CancellationToken ct)
        {
            var anim =  new FloatAnimation
            {
                Duration = new Duration((int)(duration * 1000)),
                From = from,
                To = to,
                EasingFunction = new CircleEase { Mode = EasingMode.EaseIn },
                AutoReverse = false,
                RepeatBehavior = RepeatBehavior.Once,
            };
            return anim.StartAsync(() =>
            {
                if (_characterPlayer != null)
                {
                    _characterPlayer.SetAlpha(anim.Value);
                }
            }, ct);
        }

        /// <summary>
        /// Next(3) yields 0, 1 or 2, so each of the three mews is equally likely.
        /// </summary>
        IPlayList RandomCatMew(System.Random random)
        {
            switch (random.Next(3))
            {
                case 0:
                default:
                    return SoundEffects.Cat1;
                case 1:
                    return SoundEffects.Cat2;
                case 2:
                    return SoundEffects.Cat3;
            }
        }

        /// <summary>
        /// Moves the cat over nodesCat until cancelled. A click on the cat cancels cts, which cuts
        /// short whatever the cat is waiting on through waitingClickCt. The next pass then plays a
        /// mew and starts a run of 10 fast steps. Otherwise, on each pass, 85% of draws move one
        /// cell, 10% pause and 5% play an idle sequence.
        /// </summary>
        IEnumerator MoveCharacterCatIterator(NodePosition node, CancellationToken ct)
        {
            var prevPos = new NodePosition();
            var pos = node;
            var cts = ct.ToCancellationTokenSourceOneWay();
            // The handler reads cts only when a click arrives, so after cts is replaced below,
            // later clicks cancel the new source.
            DataContextDisposables.Add(_catButton.Click.Subscribe(_ =>
            {
                cts.Cancel();
            }));
            var random = new System.Random();
            var runAwayCountDown = 0;

            while (!ct.IsCancellationRequested)
            {
                if (cts.Token.IsCancellationRequested)
                {
                    // A fresh source lets the next click interrupt again, and the countdown forces
                    // moves until it runs out.
                    this.Play(RandomCatMew(random));
                    runAwayCountDown = 10;
                    cts = ct.ToCancellationTokenSourceOneWay();
                }
                var waitingClickCt = cts.Token;

                var rnd = UnityEngine.Random.Range(0, 100);
                // rnd 0 to 84 moves, 85 to 94 pauses and 95 to 99 idles; while the countdown runs,
                // the cat always moves.
                if (rnd < 85 || runAwayCountDown > 0)
                {
                    var nextPositions = GetNextPositions(pos).ToArray();
                    NodePosition nextPos;
                    // A single neighbour is taken even if it is the previous cell, so dead ends
                    // turn back. Otherwise the previous cell is excluded to avoid pacing.
                    if (nextPositions.Length == 1)
                    {
                        nextPos = nextPositions.First();
                    }
                    else
                    {
                        nextPositions = nextPositions.Where(x => x != prevPos).ToArray();
                        nextPos = nextPositions[UnityEngine.Random.Range(0, nextPositions.Length)];
                    }
                    var startPos = pos.ToVector();
                    var endPos = nextPos.ToVector();
                    _dir = GetDirection(startPos, endPos);
                    _characterCat.PlayWalk(_dir);
                    // Countdowns 10 down to 2 give nine steps at 400, countdown 1 gives one step
                    // at 200, and normal steps then run at 120.
                    var speed = runAwayCountDown > 1 ? 400 : runAwayCountDown > 0 ? 200 : 120;
                    yield return WaitMoveAsync(_characterCat, startPos, endPos, speed, waitingClickCt);
                    if (runAwayCountDown > 0)
                    {
                        runAwayCountDown--;
                        if (runAwayCountDown == 0)
                        {
                            // After the last flee step the cat rests for 4 s.
                            yield return Delay(4f, waitingClickCt);
                        }
                    }
                    prevPos = pos;
                    pos = nextPos;
                }
                else if (rnd < 95)
                {
                    // Integer Range(1, 2) only returns 1, so this pause is one second.
                    var time = UnityEngine.Random.Range(1, 2);
                    yield return Delay(time, waitingClickCt);
                }
                else
                {
                    yield return Delay(2, waitingClickCt);
                    // The bound is drawn again at each check, so the number of scratches and yawns
                    // is random and not fixed up front.
                    for (var i = 0; i < UnityEngine.Random.Range(1, 4); i++)
                    {
                        if (UnityEngine.Random.Range(0, 100) < 50)
                        {
                            _characterCat.PlayScratch();
                            yield return WaitAnimationAsync(_characterCat, waitingClickCt);
                        }
                        else
                        {
                            _characterCat.PlayYawn();
                            yield return WaitAnimationAsync(_characterCat, waitingClickCt);
                        }
                    }
                    // Three times in four the cat naps, holds still for 10 s and yawns. Either way
                    // it ends facing LeftUp in its walk animation.
                    if (UnityEngine.Random.Range(0, 100) < 75)
                    {
                        yield return Delay(0.2f, waitingClickCt);
                        _characterCat.PlaySleepJustOnce();
                        yield return WaitAnimationAsync(_characterCat, waitingClickCt);
                        _characterCat.StopAnimation();
                        yield return Delay(10, waitingClickCt);
                        _characterCat.PlayYawn();
                        yield return WaitAnimationAsync(_characterCat, waitingClickCt);
                        _dir = Dir.LeftUp;
                        _characterCat.PlayWalk(_dir);
                        yield return Delay(1, waitingClickCt);
                    }
                    else
                    {
                        _dir = Dir.LeftUp;
                        _characterCat.PlayWalk(_dir);
                        yield return Delay(1, waitingClickCt);
                    }
                }
            }
        }

        /// <summary>
        /// Yields the cells of nodesCat one step away in the four axis directions, in the order of
        /// the table. Two cells restrict the direction: from (-2, 1, 0), steps that lower X are
        /// skipped, and from (-3, 1, 0), steps that raise X are skipped.
        /// </summary>
        IEnumerable<NodePosition> GetNextPositions(NodePosition currentPos)
        {
            var nextPosTable = new NodePosition[]
            {
                new NodePosition(0, -1, 0),
                new NodePosition(0, 1, 0),
                new NodePosition(-1, 0, 0),
                new NodePosition(1, 0, 0),
            };
            foreach (var p in nextPosTable)
            {
                var pos = currentPos + p;
                if (currentPos == new NodePosition(-2, 1, 0) && pos.X < -2)
                {
                    continue;
                }
                if (currentPos == new NodePosition(-3, 1, 0) && pos.X > -3)
                {
                    continue;
                }
                // Returns the instance stored in nodesCat that equals pos, and only when one
                // exists.
                var r = nodesCat.FirstOrDefault(x => x == pos);
                if (nodesCat.Any(x => x == pos))
                {
                    yield return r;
                }
            }
        }

        /// <summary>
        /// Puts the renderer back on its saved layer, then hides and disposes each sprite that was
        /// created. CreateCharacter must have run first, since _characterRenderer is used without a
        /// check.
        /// </summary>
        public void HideCharacter()
        {
            _characterRenderer.sortingLayerName = _sortingLayer;
            if (_characterPlayer != null)
            {
                _characterPlayer.Visible = false;
                _characterPlayer.Dispose();
            }
            if (_characterCat != null)
            {
                _characterCat.Visible = false;
                _characterCat.Dispose();
            }
        }
    }
}
