/*
 * Queues game acts into separate lists by priority and kind, then advances them one call at a time
 * in a fixed order: highest priority, movement, traps, enemy stay, then all others. Each stage
 * returns Running or a result code as soon as anything in it is in progress or has just finished,
 * so later stages wait for earlier ones. When nothing is left, Update checks whether interruption
 * data should be saved, clears the turn's lists and asks the strategy for enemy acts. Once enemies
 * have nothing to do, it queues per-turn events (persistent poison, squall, guardian), each
 * guarded by a flag that only Clear resets.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
    //-----------------------------------------------------------------------------
    public class ActUpdater
    {
        /// <summary>
        /// Player and enemy move acts. Every unfinished one is stepped on each Update, so the moves
        /// play at the same time.
        /// </summary>
        List<Act> _moveActs = new List<Act>();
        /// <summary>
        /// Trap acts. Only the first unfinished one is stepped per Update.
        /// </summary>
        List<Act> _trapActs = new List<Act>();
        /// <summary>
        /// Enemy stay acts. Each must be unstarted and must finish within a single UpdateAct call.
        /// The list is emptied after that pass.
        /// </summary>
        List<Act> _enemyStayActs = new List<Act>();
        /// <summary>
        /// All remaining acts. They run one at a time in the order they were added.
        /// </summary>
        List<Act> _acts = new List<Act>();
        /// <summary>
        /// Acts added with ActPriority.Highest. ClearActs leaves this list alone, so these acts
        /// survive end-of-turn cleanup and only Clear removes them.
        /// </summary>
        List<Act> _highPriorityActs = new List<Act>();
        /// <summary>
        /// Bit set of turn events already queued. Only Clear resets it, so each event fires at most
        /// once between Clear calls.
        /// </summary>
        SystemEventFlags _systemEventFlags;

        //-------------------------------------------------------------------------
        public bool IsUpdatePlayerVisibility { get; set; }

        /// <summary>
        /// CheckSave sets this to true, and it stays true until Clear.
        /// </summary>
        public bool ShouldSaveInterruptionData { get; private set; }

        //-------------------------------------------------------------------------
        public bool IsEmpty()
        {
            // Enemy stay acts are not counted, so a queue holding only those reports empty.
            var num = _acts.Count + _moveActs.Count + _trapActs.Count + _highPriorityActs.Count;
            return num == 0;
        }

        //-------------------------------------------------------------------------
        public bool IsStopPlayerStepping()
        {
            // Only the general list is scanned. An enemy act waiting in the move, trap or
            // high-priority lists does not hold stepping.
            for (int i = 0; i < _acts.Count; i++)
            {
                if (_acts[i] is ActEnemyBase)
                {
                    return true;
                }
            }

            return false;
        }

        //-------------------------------------------------------------------------
        bool ShouldCheckSquallEvent(MainSystem sys)
        {
            //　チュートリアルとパズルダンジョンはスコール攻撃なし
            if (sys.IsTutorialDungeon || sys.IsPuzzleDungeon)
            {
                return false;
            }

            // 地下ダンジョンは大スコールのみ
            if (sys.IsBottomFloor)
            {
                return false;
            }

            // FIXEDフロアは大スコールなし
            if (sys.IsBossRushDungeon && sys.IsFixedFloor)
            {
                return false;
            }

            return true;
        }

        //-------------------------------------------------------------------------
        bool ShouldCheckGuardianEvent(MainSystem sys)
        {
            // チュートリアルとパズルダンジョンは守護者なし
            if (sys.IsTutorialDungeon || sys.IsPuzzleDungeon)
            {
                return false;
            }

            // 守護者ポップアッフ抑止ダンジョンでは抑止される
            return !sys.IsSuppressPopupEnemy;
        }

        //-------------------------------------------------------------------------
        bool AddEventFlag(SystemEventFlags flag)
        {
            // Returns true only the first time a flag is set after a Clear. For example, with
            // flags at 0, adding Squall returns true and sets it; adding Squall again returns
            // false.
            if ((_systemEventFlags & flag) == 0)
            {
                _systemEventFlags |= flag;
                return true;
            }

            return false;
        }

        //-------------------------------------------------------------------------
        bool CheckSaveInternal(List<Act> acts)
        {
            // Only finished acts count. An act asking for a save is ignored until it has finished.
            for (int i = 0; i < acts.Count; i++)
            {
                if (acts[i].IsFinished)
                {
                    if (acts[i].ShouldSaveInterruptionData)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        //-------------------------------------------------------------------------
        void CheckSave()
        {
            // Once the value is true it is no longer recomputed. High-priority and enemy stay acts
            // are never inspected for a save request.
            if (ShouldSaveInterruptionData)
            {
                return;
            }

            if (CheckSaveInternal(_moveActs) || CheckSaveInternal(_trapActs) || CheckSaveInternal(_acts))
            {
                this.ShouldSaveInterruptionData = true;
            }
        }

        //-------------------------------------------------------------------------
        void ClearActs()
        {
            // This keeps _highPriorityActs and the event flags, so end-of-turn cleanup neither
            // drops priority acts nor lets turn events fire again.
            _acts.Clear();
            _moveActs.Clear();
            _trapActs.Clear();
            _enemyStayActs.Clear();
        }

        //-------------------------------------------------------------------------
        public void Clear()
        {
            ClearActs();
            _highPriorityActs.Clear();

            // Together with the flag reset below, this means a full Clear re-enables the save
            // check and every turn event.
            ShouldSaveInterruptionData = false;
            _systemEventFlags = 0;
        }

        //-------------------------------------------------------------------------
        bool IsMoveAct(Act act)
        {
            return (act is ActPlayerMove ||
                    act is ActEnemyMove ||
                    act is ActEnemyDoubleMove);
        }

        //-------------------------------------------------------------------------
        public void Add(Act act, ActPriority actPriority = ActPriority.Normal)
        {
            // Priority is checked before kind, so a move act added as Highest goes to the
            // high-priority list. The type checks run in sequence, and an act matching several of
            // them lands in the first matching list.
            if (actPriority == ActPriority.Highest)
            {
                _highPriorityActs.Add(act);
            }
            else if (IsMoveAct(act))
            {
                _moveActs.Add(act);
            }
            else if (act is ActPlayerTrapBase)
            {
                _trapActs.Add(act);
            }
            else if (act is ActEnemyStay)
            {
                _enemyStayActs.Add(act);
            }
            else
            {
                _acts.Add(act);
            }
        }

        //-------------------------------------------------------------------------
        public void AddRange(IList<Act> acts)
        {
            for (int i = 0; i < acts.Count; i++)
            {
                // Every act gets Normal priority here, so acts are routed by type only.
                Add(acts[i]);
            }
        }

        //-------------------------------------------------------------------------
        public ActUpdateResultType Update(Player player, List<Enemy> enemies, Floor floor, Strategy strategy, SquallEventManager squallEventManager, GuardianEventManager guardianEventManager, MainSystem sys)
        {
            // ---高優先度タスク---
            for (int i = 0; i < _highPriorityActs.Count; i++)
            {
                // At most one unstarted act is started per call. Already-running acts ahead of it
                // are still stepped, unless one of them is blocking.
                var act = _highPriorityActs[i];

                if (act.IsFinished)
                {
                    continue;
                }

                // 開始前かつ、行動主が消えている場合
                if (!act.IsStarted && act.Actor.IsUseless)
                {
                    // An unstarted act whose actor is useless is skipped instead of being started.
                    continue;
                }

                // 開始前は1つだけ処理
                if (!act.IsStarted)
                {
                    // Starting an act ends the pass, so the act only begins its work this call and
                    // any later high-priority acts wait.
                    act.UpdateAct(sys);
                    break;
                }

                act.UpdateAct(sys);

                // ブロックするものは、終了前なら処理を抜ける
                if (act.Blocking)
                {
                    // The pass stops after a blocking act even if it finished during this step, so
                    // later acts wait until the next call.
                    break;
                }
            }

            // 一つでも実行中なら終了
            if (_highPriorityActs.Any(e => e.IsRunning || (!e.IsStarted && !e.IsInvalid())))
            {
                // A running act, or an unstarted act that is still valid, holds back every lower
                // stage. Finished acts and unstarted invalid acts do not.
                return ActUpdateResultType.Running;
            }

            // ---動かずにプレイヤーが死んだ場合 ---
            if (player.Hp <= 0)
            {
                // This is checked only after the high-priority acts have settled and before any
                // movement is stepped.
                return ActUpdateResultType.PlayerDied;
            }

            // ---移動系タスク---
            bool finished = true;
            // This is set for any player move in the list, including one that finished on an
            // earlier call.
            bool isPlayerMove = false;
            // Unlike the other stages, every unfinished move act is stepped here. finished stays
            // true only if each stepped act is done after this step.
            for (int i = 0; i < _moveActs.Count; i++)
            {
                var act = _moveActs[i];

                // 消えてたら処理しない
                if (act.Actor.IsUseless)
                {
                    // An act whose actor is gone is neither stepped nor allowed to hold back
                    // finished.
                    continue;
                }

                if (!act.IsFinished)
                {
                    act.UpdateAct(sys);
                    finished = finished && act.IsFinished;
                }

                if (act is ActPlayerMove)
                {
                    isPlayerMove = true;
                }
            }

            // 一つでも実行中なら終了
            if (!finished)
            {
                return ActUpdateResultType.Running;
            }

            // プレイヤーの移動が終わっていて、ドラマ解説中なら途中停止
            if (isPlayerMove && sys.ExistsPlayHelp)
            {
                // This stops before traps so that help can play. The lists are kept, so a later
                // call moves past this check only when ExistsPlayHelp is false.
                return ActUpdateResultType.JustFinishedPlayerMoveActAndPlayDramaRequested;
            }

            // ---トラップ系タスク---
            for (int i = 0; i < _trapActs.Count; i++)
            {
                // Only the first unfinished trap act is stepped. Every path after UpdateAct
                // returns, so a later trap starts on a later call at the earliest.
                var act = _trapActs[i];

                if (act.IsFinished)
                {
                    continue;
                }

                act.UpdateAct(sys);

                // 次の階へ進む
                if (act.IsFinished && act.IsMoveNextFloorRequested)
                {
                    return ActUpdateResultType.MoveNextFloorRequested;
                }
                else if (act.IsFinished)
                {
                    // 次の階へ進むメッセージを挟む
                    if (act.IsMoveNextFloorRequested)
                    {
                        return ActUpdateResultType.MoveNextFloorRequested;
                    }

                    // A trap that finishes without a floor change reports JustFinishedAct on the
                    // call where it finished.
                    return ActUpdateResultType.JustFinishedAct;
                }
                else
                {
                    return ActUpdateResultType.Running;
                }
            }

            // ---敵Stayタスク---
            if (_enemyStayActs.Count > 0)
            {
                for (int i = 0; i < _enemyStayActs.Count; i++)
                {
                    // All stay acts run and finish within this one call, and the list is then
                    // emptied, so they never reach later passes or WaitForRunningAct.
                    Assert.IsFalse(_enemyStayActs[i].IsStarted);

                    _enemyStayActs[i].UpdateAct(sys);
                    Assert.IsTrue(_enemyStayActs[i].IsFinished);
                }
                _enemyStayActs.Clear();
            }

            // ---その他もろもろ---
            bool isEnd = true;
            for (int i = 0; i < _acts.Count; i++)
            {
                // Like traps, only the first live act is stepped per call. Acts that are finished
                // or have a useless actor are passed over.
                var act = _acts[i];

                // 消えてたら処理しない
                if (act.Actor.IsUseless || act.IsFinished)
                {
                    continue;
                }

                // 開始前かつ、開始できない場合は潰す
                if (!act.IsStarted && act.IsInvalid())
                {
                    // The act is terminated instead of started, and isEnd is left as it is, so a
                    // list holding only invalid acts still reaches the end-of-turn block.
                    act.Terminate();
                    continue;
                }

                isEnd = false;
                // Every path after this step returns, so the end-of-turn block below runs only on
                // calls where no act here was stepped.
                act.UpdateAct(sys);

                if (act.IsFinished)
                {
                    // When the act finishes, its result is chosen in this order: expedition,
                    // opening, ending, then floor-change and escape requests from other player
                    // acts. Escape types not listed, and all non-player acts, fall through to
                    // JustFinishedAct.
                    if (act is ActPlayerExpedition)
                    {
                        return ActUpdateResultType.ExpeditionItemGot;
                    }

                    if (act is ActPlayerOpening)
                    {
                        // Opening and ending acts supply their own result value.
                        return ((ActPlayerOpening)act).ResultType;
                    }

                    if (act is ActPlayerEnding)
                    {
                        return ((ActPlayerEnding)act).ResultType;
                    }

                    if (act is ActPlayerBase)
                    {
                        if (act.IsMoveNextFloorRequested)
                        {
                            return ActUpdateResultType.MoveNextFloorRequested;
                        }

                        if (act.IsEscape)
                        {
                            switch (act.EscapeType)
                            {
                                case SkillEscapeDungeonType.All:
                                    return ActUpdateResultType.EscapeDungeonWithAllItemsRequested;
                                case SkillEscapeDungeonType.OnlyEquipments:
                                    return ActUpdateResultType.EscapeDungeonWithOnlyEquipmentsRequested;
                                case SkillEscapeDungeonType.OnlyWeaponAndShield:
                                    return ActUpdateResultType.EscapeDungeonWithOnlyWeaponAndShieldRequested;
                            }
                        }
                    }

                    return ActUpdateResultType.JustFinishedAct;
                }
                else
                {
                    return ActUpdateResultType.Running;
                }
            }

            // ---何もしてないなら敵の行動と持続性ダメージの処理---
            if (isEnd)
            {
                // この処理に来る＝プレイヤーが行動完了しているため、中断データの保存をチェック
                CheckSave();

                // This must come after CheckSave, because CheckSave reads the finished acts that
                // this call discards. High-priority acts and event flags are kept.
                ClearActs();

                // 敵
                var result = strategy.Decide(enemies, player, player.Loc, floor, sys.Random);
                // Strategy acts are routed through Add, so they go to the move list or the others
                // and are stepped from the next Update. Any enemy move also sets the visibility
                // flag.
                if (result.Count > 0)
                {
                    if (result.Any(e => e is ActEnemyMove))
                    {
                        this.IsUpdatePlayerVisibility = true;
                    }

                    AddRange(result);
                    isEnd = false;
                }

                // 持続性ダメージ、スコール、守護者のイベント
                if (isEnd)
                {
                    // Turn events are considered only when the strategy returned nothing and the
                    // system reports that a turn has elapsed.
                    bool isElapseTurn = sys.IsElapseTurn();
                    if (isElapseTurn)
                    {
                        // 持続性ダメージ
                        if (AddEventFlag(SystemEventFlags.PersistentPoison))
                        {
                            // Poison is applied at most once between Clear calls. The flag is set
                            // even when nobody is poisoned.
                            int value;
                            if (player.PersistentPoison(out value))
                            {
                                Add(new ActPlayerPersistentPoison(player, value));
                                isEnd = false;
                            }

                            // Each poisoned enemy gets its own act. The acts run one per call
                            // through the general list.
                            for (int i = 0; i < enemies.Count; i++)
                            {
                                if (enemies[i].PersistentPoison(out value))
                                {
                                    Add(new ActEnemyPersistentPoison(enemies[i], value));
                                    isEnd = false;
                                }
                            }
                        }

                        // スコールイベント
                        if (AddEventFlag(SystemEventFlags.Squall) && ShouldCheckSquallEvent(sys))
                        {
                            // AddEventFlag runs before ShouldCheckSquallEvent, so the squall flag
                            // is used up even on floors where the check is skipped. The lookup
                            // uses the floor turn count and the floor number.
                            var actionLimit = squallEventManager.FindActionLimitInfo(sys.FloorTurnCount, sys.FloorNumber);
                            if (actionLimit != null)
                            {
                                // A squall that moves the player to the next floor becomes a
                                // fall-down act. Otherwise only its message is shown.
                                if (actionLimit.IsMoveNextFloor)
                                {
                                    Add(new ActPlayerFallDown(player, actionLimit));
                                    isEnd = false;
                                }
                                else
                                {
                                    Add(new ActPlayerSystemMessage(player, actionLimit.Message));
                                    isEnd = false;
                                }
                            }
                        }

                        // 守護者イベント
                        if (AddEventFlag(SystemEventFlags.Guardian) && this.ShouldCheckGuardianEvent(sys))
                        {
                            // As with the squall, the guardian flag is set before
                            // ShouldCheckGuardianEvent runs, so it is used up even where guardians
                            // are suppressed. The manager is only updated when the check passes.
                            var guardian = guardianEventManager.Update(sys.FloorTurnCount);
                            if (guardian != null && guardian.Message != null)
                            {
                                Add(new ActPlayerSystemMessage(player, guardian.Message));
                                isEnd = false;
                            }
                        }
                    }
                }
            }

            // isEnd is still true only if nothing was queued this turn. Any queued act returns
            // Running, so the next call processes it.
            return isEnd ? ActUpdateResultType.Finished : ActUpdateResultType.Running;
        }

        //-------------------------------------------------------------------------
        public bool WaitForRunningAct(MainSystem sys)
        {
            // Steps only the first act that is already running, checking the lists in the same
            // order as Update. Unstarted acts are not started, and enemy stay acts are not
            // checked. Returns false when nothing is running.
            for (int i = 0; i < _highPriorityActs.Count; i++)
            {
                if (_highPriorityActs[i].IsRunning)
                {
                    _highPriorityActs[i].UpdateAct(sys);
                    return true;
                }
            }

            for (int i = 0; i < _moveActs.Count; i++)
            {
                if (_moveActs[i].IsRunning)
                {
                    _moveActs[i].UpdateAct(sys);
                    return true;
                }
            }

            for (int i = 0; i < _trapActs.Count; i++)
            {
                if (_trapActs[i].IsRunning)
                {
                    _trapActs[i].UpdateAct(sys);
                    return true;
                }
            }

            for (int i = 0; i < _acts.Count; i++)
            {
                if (_acts[i].IsRunning)
                {
                    _acts[i].UpdateAct(sys);
                    return true;
                }
            }

            return false;
        }
    }
}
