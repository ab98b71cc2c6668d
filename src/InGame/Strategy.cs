/*
 * Decides one turn of actions for every enemy, against the cell the player is about to move into.
 * Decide sets the per-turn state (_floor, _random, _acts, _cmap), sorts the enemies and marks
 * those that cannot act. It then makes repeated passes, calling Logic_Decide for each undecided
 * enemy. Logic_Decide picks a handler from the strategy type and status effects. Handlers append
 * Act objects to _acts, and every chosen move is written into _cmap, so enemies decided later
 * treat that cell as taken. An enemy with more than one action is decided a second time from where
 * its first move ends, and the two acts are then merged or trimmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio;
using BrateVo.DotRike;

namespace InGame {

	public class Strategy {

		/// <summary>
		/// Assigned at the start of each Decide call and read by every helper, so the helpers only
		/// work during Decide.
		/// </summary>
		Floor _floor;
		WelneLio.Randoms.RandomBase _random;
		/// <summary>
		/// Indexed by position in the sorted enemy list, not by enemy identity. It grows to twice
		/// the enemy count when too small and is cleared on every Decide.
		/// </summary>
		bool[] _actDecided = new  bool[128];
		/// <summary>
		/// Per-turn occupancy. The player sits at its predicted cell and enemies at their current
		/// cells, and entries are updated as moves are chosen.
		/// </summary>
		CharacterMap _cmap = new CharacterMap();
		/// <summary>
		/// Decide returns this same list instance, so the caller's result is cleared by the next
		/// Decide call.
		/// </summary>
		List<Act> _acts = new List<Act>();

		public Strategy() {}


		/// <summary>
		/// Takes the five cells Forwards5 yields in the direction of `to` and orders them from
		/// nearest to farthest from `to` by squared distance. Equal distances have no guaranteed
		/// order, because Array.Sort is not stable.
		/// </summary>
		Loc[] Approach(Loc fm, Loc to) {
			var dir = fm.Toward(to);
			var locs = fm.Forwards5(dir);
			Array.Sort(locs, (a, b) => a.SquareDistance(to).CompareTo(b.SquareDistance(to)));
			return locs;
		}

		
		/// <summary>
		/// Preference order for advancing: straight, then one step either side, then two steps
		/// either side, then straight back. Clockwise(3) and Anticlockwise(3) are never tried.
		/// </summary>
		Dir[] AdvanceDirs(Dir dir) {
			return new []{
				dir,
				dir.Clockwise(1),
				dir.Anticlockwise(1),
				dir.Clockwise(2),
				dir.Anticlockwise(2),
				dir.Opposite()
			};
		}

		/// <summary>
		/// Returns on the first Approach cell that TryMoveTo accepts, so at most one move act is
		/// appended.
		/// </summary>
		bool TryApproach(Enemy enemy, Loc enemyLoc, Loc dest, Loc playerNextLoc) {
			foreach (var loc in Approach(enemyLoc, dest)) {
				if (TryMoveTo(enemy, enemyLoc, loc, playerNextLoc))
					return true;
			}
			return false;
		}
		
		bool TryAdvance(Enemy enemy, Loc enemyLoc, Loc playerNextLoc) {
			// On a second action enemyLoc differs from enemy.Loc, and the heading becomes the
			// direction of the first move instead of the stored facing.
			var dir = (enemy.Loc == enemyLoc) ?  enemy.Dir  : enemy.Loc.Toward(enemyLoc);
			var dirs = AdvanceDirs(dir);
			
			for (int i = 0;  i < dirs.Length;  ++i) {
				var d = dirs[i];
				if (TryMoveDir(enemy, enemyLoc, d, playerNextLoc)) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Only for single-cell enemies stepping to an adjacent cell (asserted). It fails when the
		/// target is occupied in _cmap. From a passage cell it also fails when the target lies in
		/// an enemy-house room that is not yet entered. Finally the floor must allow the step,
		/// which depends on whether the enemy can move on water.
		/// </summary>
		bool TryMoveTo(Enemy enemy, Loc enemyLoc, Loc to, Loc playerNextLoc) {
			Assert.IsTrue(enemyLoc.IsNeighbor(to) && !enemy.IsQuad);
			
			if (_cmap.IsOccupied(to))
				return false;
			//　敵の家には入れない
			if (_floor.IsPassageCell(enemyLoc)) {
				var room = _floor.FindRoom(to);
				if (room != null && room.IsEnemyHouse && !room.IsEntered) {
					return false;
				}
			}

			var dir = enemyLoc.Toward(to);
			if (_floor.CanAdvance(enemyLoc, dir, enemy.CanMoveWater)) {
				_acts.Add(new ActEnemyMove(enemy, to, playerNextLoc));
				// Updating occupancy here is what stops later enemies, and this enemy's own second
				// action, from picking the same cell.
				_cmap.Move(enemyLoc, to, enemy);
				return true;
			}
			
			return false;
		}
		
		bool TryMoveDir(Enemy enemy, Loc enemyLoc, Dir front, Loc playerNextLoc) {
			if (enemy.IsQuad) {
				return TryMoveQuadDir(enemy, enemyLoc, front, playerNextLoc);
			}
			return TryMoveTo(enemy, enemyLoc, enemyLoc.Forward(front), playerNextLoc);
		}

		/// <summary>
		/// A quad enemy covers several cells, so IsOccupied is not enough. The floor must accept
		/// the whole block moving, and _cmap must let this enemy take the block anchored at the new
		/// cell.
		/// </summary>
		bool TryMoveQuadDir(Enemy enemy, Loc enemyLoc, Dir front, Loc playerNextLoc) {
			Assert.IsTrue(enemy.IsQuad);
			var to = enemyLoc.Forward(front);
			if (_floor.CanAdvanceQuad(enemyLoc, front, enemy.CanMoveWater) && _cmap.CanOccupyQuad(to, enemy)) {
				_acts.Add(new ActEnemyMove(enemy, to, playerNextLoc));
				_cmap.Move(enemyLoc, to, enemy);
				return true;
			}
			return false;
		}

		struct DirectAttackSearchResult {
			public CharacterBase target;
			public Loc targetLoc;
		}

		/// <summary>
		/// Returns the first occupant found that can be hit, which may be another enemy as well as
		/// the player. For a quad enemy the candidates are its FrontQuad cells. When facing
		/// diagonally, two more cells are added: step back once from the first front cell, then
		/// once to each side. For a quad the floor check runs from the target cell back toward the
		/// enemy; for a single enemy it runs from the enemy forward.
		/// </summary>
		DirectAttackSearchResult? CanDirectAttack(Enemy enemy, Loc enemyLoc, Dir front) {
			if (enemy.IsQuad) {
				var locs = enemyLoc.FrontQuad(front);
				if (front.IsDiagonal()) {
					var loc = locs[0].Forward(front.Opposite());
					locs = locs.Concat(new Loc[]{loc.Forward(front.Clockwise(1)), loc.Forward(front.Anticlockwise(1))}).ToArray();
				}
				
				foreach (var loc in locs) {
					if (_cmap.IsOccupied(loc)) {
						if (_floor.CanDirectAttack(loc, front.Opposite())) {
							var c = _cmap.GetCharacter(loc);
							// Quad enemies are never expected to be direct-attack targets of
							// another quad.
							Assert.IsFalse(c.IsQuad);
							return new DirectAttackSearchResult {
								target = c,
								targetLoc = loc
							};
						}
					}
				}
				return null;
			} else {
				var to = enemyLoc.Forward(front);
				if (_cmap.IsOccupied(to)) {
					if (_floor.CanDirectAttack(enemyLoc, front)) {
						var c = _cmap.GetCharacter(to);
						return new DirectAttackSearchResult {
							target = c,
							targetLoc = to
						};
					}
				}
				return null;
			}
		}


		bool TryDirectAttack(Enemy enemy, Loc enemyLoc, Dir front) {
			// Enemies with direct attack disabled never attack here. This also covers the
			// confusion and blindness paths.
			if (!enemy.DirectAttackEnabled) return false;
			var result = CanDirectAttack(enemy, enemyLoc, front);
			if (result.HasValue) {
				_acts.Add(enemy.CreateActAttack(result.Value.target, result.Value.targetLoc, _random));
				return true;
			}
			return false;
		}

		enum HitResultType {
			Player,
			Enemy,
			Wall,
		}

		struct HitResult {
			public HitResultType type;
			public int distance;
		}

		/// <summary>
		/// Walks outward one cell at a time, with the first cell counted as distance 1. The player
		/// test must come before the occupancy test because the player is also recorded in _cmap.
		/// Example: two free cells and then the player give Player at distance 3.
		/// </summary>
		HitResult FindHitTarget(Loc src, Dir dir, Loc playerLoc) {
			var loc = src.Forward(dir);
			var d = 1;
			while (!_floor.IsWallCell(loc)) {
				if (loc == playerLoc) {
					return new HitResult{type = HitResultType.Player, distance = d};
				}
				if (_cmap.IsOccupied(loc)) {
					return new HitResult{type = HitResultType.Enemy, distance = d};
				}
				loc = loc.Forward(dir);
				++d;
			}
			return new HitResult{type = HitResultType.Wall, distance = d};
		}
		
		/// <summary>
		/// Adjacency returns true whatever the range. Otherwise the enemy must be in a room, and
		/// the player's room, counting its outer entrances, must be the same one.
		/// </summary>
		bool PositionRelation_StraightLine(Enemy enemy, Loc enemyLoc, Loc playerNextLoc, int range) {
			if (IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc)) {
				return true;
			}
			var room = _floor.FindRoom(enemyLoc);
			if (room == null) {
				return false;
			}
			var playerRoom = _floor.FindRoomIncludingOuterEntrance(playerNextLoc);
			if (room != playerRoom) {
				return false;
			}
			if (enemy.IsQuad) {
				var tuple = Utils.CalcFrontQuad(enemyLoc, playerNextLoc);
				var locs = tuple.Item1;
				var front = tuple.Item2;
				// One ray is cast from each front cell of the quad along the shared front
				// direction.
				var hitResults = locs.Select(e => FindHitTarget(e, front, playerNextLoc)).ToArray();
				var idx = Array.FindIndex(hitResults, e => e.type == HitResultType.Player);
				if (idx != -1) {
					var target = hitResults[idx];
					// The player's ray must be the shortest of all rays. With hits at 2 (wall) and
					// 4 (player), this is false even inside range.
					if (target.distance == hitResults.Min(e => e.distance) && target.distance <= range) {
						return true;
					}
				}
				return false;
			} else {
				// Toward gives a single direction, so when the player is off every straight or
				// diagonal line the ray can end at a wall or an enemy and fail.
				var hit = FindHitTarget(enemyLoc, enemyLoc.Toward(playerNextLoc), playerNextLoc);
				if (hit.type == HitResultType.Player && hit.distance <= range) {
					return true;
				}
				return false;
			}
		}

		/* 正方形サイズの敵専用 */
		bool IsStraightLineInRoom(Enemy enemy, Loc enemyLoc, Loc playerNextLoc) {
			// Returns false for single-cell enemies; the player's next cell must also be in the
			// same room.
			if (!enemy.IsQuad) return false;
			if (!_floor.IsSameRoom(enemyLoc, playerNextLoc)) {
				return false;
			}
			var tuple = Utils.CalcFrontQuad(enemyLoc, playerNextLoc);
			var locs = tuple.Item1;
			var front = tuple.Item2;
			// At least one front cell must share a straight line with the player.
			if (!locs.Any(e => e.IsLine(playerNextLoc))) {
				return false;
			}
			// Shifts the whole front row forward one step per loop. It succeeds on the first step
			// that puts a front cell on the player with no front cell in a wall. Any wall cell
			// ends the loop on the next check. The locs array is shifted in place.
			while (locs.All(e => !_floor.IsWallCell(e))) {
				var wallCount = 0;
				var containsPlayerNextLoc = false; 
				for (int i = 0;  i < locs.Length;  ++i) {
					locs[i] = locs[i].Forward(front);
					if (_floor.IsWallCell(locs[i])) {
						++wallCount;
					}
					if (locs[i] == playerNextLoc) {
						containsPlayerNextLoc = true;
					}
				}
				if (containsPlayerNextLoc && wallCount == 0) {
					return true;
				}
			}
			return false;
		}

		bool IsNeighborEnemyTo(Enemy enemy, Loc enemyLoc, Loc to) {
			if (enemy.IsQuad) {
				return enemyLoc.Quad().Any(e => e.IsNeighbor(to));
			} else {
				return enemyLoc.IsNeighbor(to);
			}
		}

		/// <summary>
		/// SkillConditionValue is used as the range for StraightLine, SameRoom and
		/// NeighborOrSameRoom. Types not listed return false.
		/// </summary>
		bool IsMatchSkillCondition(Enemy enemy, Loc enemyLoc, Loc playerNextLoc) {
			switch (enemy.SkillConditionType) {
				case SkillConditionType.None: {
					return false;
				}
				case SkillConditionType.NeighborAndDirectAttack: {
					if (enemy.IsQuad) {
						// For a quad the attack check runs from the player's cell toward the
						// covered cell, the reverse of the single-cell case.
						if (enemyLoc.Quad().Any(e => e.IsNeighbor(playerNextLoc) && _floor.CanDirectAttack(playerNextLoc, playerNextLoc.Toward(e)))) {
							return true;
						}
					} else {
						return IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc) && 
						_floor.CanDirectAttack(enemyLoc, enemyLoc.Toward(playerNextLoc));
					}
					return false;
				}
				case SkillConditionType.Neighbor: {
					return IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc);
				}
				case SkillConditionType.SameRoomOrNeighbor: {
					return (
						IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc) ||
						_floor.IsSameRoom(enemyLoc, playerNextLoc)
					);
				}
				case SkillConditionType.StraightLine: {
					return PositionRelation_StraightLine(enemy, enemyLoc, playerNextLoc, enemy.SkillConditionValue);
				}
				case SkillConditionType.Anytime: {
					return true;
				}
				case SkillConditionType.SameRoom: {
					return _floor.IsSameRoomInRange(playerNextLoc, enemyLoc, enemy.IsQuad, enemy.SkillConditionValue);
				}
				case SkillConditionType.StraightLineInRoom: {
					return IsStraightLineInRoom(enemy, enemyLoc, playerNextLoc);
				}
				case SkillConditionType.NeighborOrSameRoom: {
					if (IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc)) {
						return true;
					}
					if (_floor.IsSameRoomInRange(playerNextLoc, enemyLoc, enemy.IsQuad, enemy.SkillConditionValue)) {
						return true;
					}
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// The &amp;&amp; evaluates the condition first, so a random number is drawn only when the
		/// condition holds.
		/// </summary>
		bool ShouldInvokeSkillAttack(Enemy enemy, Loc enemyLoc, Loc playerNextLoc) {
			Assert.IsTrue(enemy.CanInvokeSkill());
			var isMatchSkillCondition = IsMatchSkillCondition(enemy, enemyLoc, playerNextLoc);
			return isMatchSkillCondition && enemy.SkillInvokeProbability.IsFire(_random);
		}

		/// <summary>
		/// Skill id 4100 only. A poisoned player gets the skill with no probability roll. Otherwise
		/// the enemy with the lowest HP that is not at full HP is the heal target, and the strict
		/// comparison keeps the earliest such enemy in the sorted list on ties. Healing then needs
		/// a successful probability roll.
		/// </summary>
		bool Logic_Healer(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, List<Enemy> enemies) {
			Assert.IsTrue((int)enemy.SkillId == 4100);  // みならい魔法使い
			Assert.IsTrue(enemy.CanInvokeSkill());
			var isPlayerPoison = player.IsStatus(StatusType.毒);
			
			// In a passage, both the skill on the player and any heal require the player's next
			// cell to be adjacent.
			if (_floor.IsPassageCell(enemyLoc)) {
				if (isPlayerPoison) {
					if (enemyLoc.IsNeighbor(playerNextLoc)) {
						_acts.Add(enemy.CreateActSkillAttack(player));
						return true;
					} else {
						return false;
					}
				} else {
					// 隣接味方の回復
					if (enemyLoc.IsNeighbor(playerNextLoc)) {			
						Enemy healTarget = null;
						int minimumHp = int.MaxValue;
						for (int i = 0;  i < enemies.Count;  ++i) {
							var e = enemies[i];
							// Heal targets are judged by their current Loc, not by moves already
							// chosen this turn.
							if (e.Loc.IsNeighbor(enemyLoc) && !e.IsFullHp && minimumHp > e.Hp) {
								minimumHp = e.Hp;
								healTarget = e;
							}
						}
						if (healTarget != null && enemy.SkillInvokeProbability.IsFire(_random)) {
							_acts.Add(enemy.CreateActSkillAttack(healTarget));
							return true;
						}
					}					
					return false;
				}
			} else {
				Assert.IsTrue(_floor.InRoom(enemyLoc));
				// Inside a room the skill's Value1 is a Chebyshev range. Example: Value1 2 reaches
				// an enemy two cells away diagonally.
				var range = enemy.Skill.Value1;
				if (isPlayerPoison) {
					if (_floor.IsSameRoomIncludeingOuterEntrance(enemyLoc, playerNextLoc) && enemyLoc.ChebyshevDistance(playerNextLoc) <= range) {
						_acts.Add(enemy.CreateActSkillAttack(player));
						return true;
					}
					return false;
				} else {
					if (_floor.IsSameRoom(enemyLoc, playerNextLoc)) {
						var room = _floor.FindRoom(enemyLoc);
						Enemy healTarget = null;
						int minimumHp = int.MaxValue;
						for (int i = 0;  i < enemies.Count;  ++i) {
							var e = enemies[i];
							if (room.IsInside(e.Loc) && !e.IsFullHp && minimumHp > e.Hp) {
								var distance = enemyLoc.ChebyshevDistance(e.Loc);
								// Distance 0 excludes the caster itself from healing.
								if (0 < distance && distance <= range) {
									minimumHp = e.Hp;
									healTarget = e;	
								}
							}
						}
						if (healTarget != null && enemy.SkillInvokeProbability.IsFire(_random)) {
							_acts.Add(enemy.CreateActSkillAttack(healTarget));
							return true;
						}
						return false;
					} else {
						return false;					
					}
				}
			}
		}
		
		/// <summary>
		/// Skill id 4403 only. It gives up when the player's next cell is 4 or more cells away by
		/// Chebyshev distance. Partners are other enemies whose Id appears in StrategyRestValues
		/// and whose NextLoc is adjacent and directly attackable. The first partner that qualifies
		/// and passes its own roll is chosen.
		/// </summary>
		bool Logic_SkillSwordSlimeFusion(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc,
			List<Enemy> enemies) {
			Assert.IsTrue((int)enemy.SkillId == 4403); // ソードスライム
			if (enemyLoc.ChebyshevDistance(playerNextLoc) >= 4) {
				return false;
			}
			var values = enemy.StrategyRestValues;
			
			var isNeighborPlayerAndDirectAttack = (enemyLoc.IsNeighbor(playerNextLoc) && _floor.CanDirectAttack(enemyLoc, enemyLoc.Toward(playerNextLoc)));
			
			foreach (var e in enemies) {
				if (e == enemy) {
					continue;
				}
				// A partner whose Id is absent from the values is skipped, so an empty array means
				// no fusion ever happens.
				if (Array.IndexOf(values, e.Id) == -1) {
					continue;
				}
				var eNextPos = e.NextLoc;
				var isNeighborEnemyAndDirectAttack = (enemyLoc.IsNeighbor(eNextPos) && _floor.CanDirectAttack(enemyLoc, enemyLoc.Toward(eNextPos)));
				if (isNeighborEnemyAndDirectAttack) {
					bool shouldSkillAttack = false;
					if (isNeighborPlayerAndDirectAttack) {
						// 合体しなかったら仲間が死ぬ場合は合体する
						if (eNextPos.IsNeighbor(playerNextLoc)) {
							shouldSkillAttack = true;
						}
					} else {
						// 合体しなければプレイヤーに攻撃できない時は合体する
						shouldSkillAttack = true;
					}
					if (shouldSkillAttack && enemy.SkillInvokeProbability.IsFire(_random)) {
						_acts.Add(enemy.CreateActSkillAttack(e));
						return true;
					}
				}
			}
			return false;
		}
		
		// スキル攻撃を行うか判定。trueは行う。
		bool Logic_SkillAttack(Enemy enemy, Loc enemyLoc, Player player,
			Loc playerNextLoc, List<Enemy> enemies) {
			// The two special skill ids have their own rules and skip the generic condition and
			// IsValidApply check.
			if (!enemy.CanInvokeSkill()) {
				return false;
			}
			
			if ((int)enemy.SkillId == 4100) {  // みならい魔法使い
				return Logic_Healer(enemy, enemyLoc, player, playerNextLoc, enemies);
			}
			if ((int)enemy.SkillId == 4403) {  // ソードスライム
				return Logic_SkillSwordSlimeFusion(enemy, enemyLoc, player, playerNextLoc, enemies);
			}
			
			if (ShouldInvokeSkillAttack(enemy, enemyLoc, playerNextLoc)) {
				// The roll happens before IsValidApply, so a passed roll can still end with no
				// skill.
				if (enemy.Skill.IsValidApply(player, playerNextLoc)) {
					_acts.Add(enemy.CreateActSkillAttack(player, (Loc?)playerNextLoc));
					return true;
				}
			}
			
			return false;
		}

		bool Logic_ShootArrowAttack(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth) {
			Assert.IsTrue(enemy.StrategyType == StrategyType.尻尾);

			if (isPlayerStealth) {
				// 隠密状態の時は矢を放たない
				return false;
			}
			// StrategyValue1 is the shooting range passed to the straight-line test.
			if (PositionRelation_StraightLine(enemy, enemyLoc, playerNextLoc, enemy.StrategyValue1)) {
				_acts.Add(enemy.CreateActAttack(player, playerNextLoc, _random));
				return true;
			}
			return false;
		}

		bool Logic_Confusion(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc) {
			// For each random direction a move is tried before an attack. Since CanDirectAttack
			// returns any occupant, a confused enemy can hit another enemy. This always returns
			// true and falls back to staying.
			foreach (var dir in Dirs.RandomDirs(_random)) {
				if (TryMoveDir(enemy, enemyLoc, dir, playerNextLoc)) {
					return true;
				}
				
				if (TryDirectAttack(enemy, enemyLoc, dir)) {
					return true;
				}
			}
			// 混乱時、動けない場合は待機
			_acts.Add(new ActEnemyStay(enemy));
			return true;
		}

		bool Logic_BlindnessForward(Enemy enemy, Loc enemyLoc, Dir front, Loc playerNextLoc) {
			if (TryDirectAttack(enemy, enemyLoc, front)) {
				return true;
			}
			if (TryMoveDir(enemy, enemyLoc, front, playerNextLoc)) {
				return true;
			}
			return false;
		}

		bool Logic_Blindness(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc) {
			// The current heading is tried first, attack before move. Then the other directions in
			// random order.
			var dir = (enemy.Loc == enemyLoc) ?  enemy.Dir : enemy.Loc.Toward(enemyLoc);
			if (Logic_BlindnessForward(enemy, enemyLoc, dir, playerNextLoc)) {
				return true;
			}
			foreach (var e in Dirs.RandomDirs(_random).Where(e => e != enemy.Dir)) {
				if (Logic_BlindnessForward(enemy, enemyLoc, e, playerNextLoc)) {
					return true;
				}					
			}
			// 暗闇時、動けない場合は待機
			_acts.Add(new ActEnemyStay(enemy));
			return true;
		}

		/// <summary>
		/// Returns false when no direction is free, leaving the caller to decide.
		/// </summary>
		bool Logic_MoveRandom(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc) {
			foreach (var dir in Dirs.RandomDirs(_random)) {
				if (TryMoveDir(enemy, enemyLoc, dir, playerNextLoc)) {
					return true;
				}
			}
			return false;
		}

		bool Logic_Runaway(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth) {

			// While stealthed or out of sight, the enemy behaves like a normal mover.
			if (isPlayerStealth || !enemy.InSight(playerNextLoc, _floor)) {
				return Logic_MoveDefault(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
			}

			// 通路を移動
			if (_floor.IsPassageCell(enemyLoc)) {
				// In a passage the directions are ordered by Forwards8 around the direction away
				// from the player. This branch returns false when every cell is skipped or
				// blocked.
				var front = DirExtensions.Opposite(enemyLoc.Toward(playerNextLoc));

				foreach (var loc in enemyLoc.Forwards8(front)) {				
					// プレイヤーに隣接して、壁に接していないならスキップ
					if (loc.IsNeighbor(playerNextLoc) && _floor.CanAdvance(loc, loc.Toward(playerNextLoc), enemy.CanMoveWater)) {
						continue;
					}
					if (TryMoveTo(enemy, enemyLoc, loc, playerNextLoc)) {
						return true;
					}
				}
				return false;

			} else {
				// In a room this branch always ends in an act. It tries fleeing through an
				// entrance, then moving away from the player, then heading to the nearest entrance
				// or any neighbour, and finally staying.
				var room = _floor.FindRoom(enemyLoc);
				if (room != null && room.OuterEntrances.Length > 0) {
					// 出入り口から逃げる

					var currentSquareDistance = enemyLoc.SquareDistance(playerNextLoc);
					// Entrances are tried nearest first, and for each one the three forward cells
					// are tried nearest to that entrance first.
					foreach (var entranceLoc in room.OuterEntrances.OrderBy(e => e.SquareDistance(enemyLoc))) {
						var dir = enemyLoc.Toward(entranceLoc);
						foreach (var loc in enemyLoc.Forwards3(dir).OrderBy(e => e.SquareDistance(entranceLoc))) {
							// 部屋の中でプレイヤーに隣接するセルには進まない
							if (_floor.IsRoomCell(loc) && loc.IsNeighbor(playerNextLoc)) {
								continue;
							}

							// プレイヤーに近づく方向で、プレイヤーまで3マス未満なら進まない
							if (currentSquareDistance > loc.SquareDistance(playerNextLoc) && loc.ChebyshevDistance(playerNextLoc) < 3) {
								continue;
							}
							
							// 部屋の角は通らない
							if (!room.IsCorner(loc)) {
								if (TryMoveTo(enemy, enemyLoc, loc, playerNextLoc)) {
									return true;
								}
							}
						}
					}
				}
				// プレイヤーから逃げる
				var revFrom = DirExtensions.Opposite(enemyLoc.Toward(playerNextLoc));
				foreach (var loc in enemyLoc.Forwards8(revFrom)) {
					// プレイヤーに隣接する場合は、間に壁がある時だけ進む
					if (loc.IsNeighbor(playerNextLoc)) {
						// These are the two corner cells between loc and the player. Example: loc
						// (5,5) with the player at (6,6) checks (5,6) and (6,5).
						var vertLoc = new Loc(loc.Row, playerNextLoc.Col);
						var horLoc = new Loc(playerNextLoc.Row, loc.Col);
						if (_floor.IsWallCell(vertLoc) || _floor.IsWallCell(horLoc)) {
							// OK
						} else {
							continue;
						}
					}
					if (TryMoveTo(enemy, enemyLoc, loc, playerNextLoc)) {
						return true;
					}
				}

				// 一番近い出口へ向かう
				if (room != null && room.OuterEntrances.Length > 0) {
					var nearestEntrance = enemyLoc.NearestLoc(room.OuterEntrances);
					foreach (var loc in Approach(enemyLoc, nearestEntrance)) {
						if (TryMoveTo(enemy, enemyLoc, loc, playerNextLoc)) {
							return true;
						}
					}
				} else {
					foreach (var loc in enemyLoc.Neighbors()) {
						if (TryMoveTo(enemy, enemyLoc, loc, playerNextLoc)) {
							return true;
						}
					}
				}
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
		}

		bool Logic_MovePassage(Enemy enemy, Loc enemyLoc, Loc playerNextLoc) {			
			Assert.IsTrue(_floor.IsPassageCell(enemyLoc));
			// 分岐が3つ以上ならランダムに分岐の選択
			if (_floor.GetNumberOfPassages(enemyLoc) > 2) {
				var dir = enemy.Dir;
				var shuffleDirs = new []{dir, dir.Left(), dir.Right()}.InplaceShuffle(_random);
				foreach (var e in shuffleDirs) {
					if (TryMoveDir(enemy, enemyLoc, e, playerNextLoc)) {
						return true;
					}
				}
			}
			// 通常の前進
			return TryAdvance(enemy, enemyLoc, playerNextLoc);
		}

		/// <summary>
		/// The room must exist (asserted). With no outer entrance the enemy stays.
		/// </summary>
		bool Logic_MoveRoom(Enemy enemy, Loc enemyLoc, Loc playerNextLoc) {
			var room = _floor.FindRoom(enemyLoc);
			Assert.IsNotNull(room);
			// 出入り口を目標にする
			var goals = room.OuterEntrances;
			if (goals.Length == 0) {
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			// 自分に隣接する出入り口は除外
			if (goals.Length > 1) {
				// Entrances adjacent along an axis are dropped only when there are several. A room
				// with one entrance keeps it even when adjacent, while two entrances that are both
				// adjacent make the enemy stay.
				goals = goals.Where(e => e.ManhattanDistance(enemyLoc) != 1).ToArray();
				if (goals.Length == 0) {
					_acts.Add(new ActEnemyStay(enemy));
					return true;
				}
			}

			// The chosen entrance becomes the follow target, so when the player is out of sight
			// later calls keep approaching it through the IsFollow branch.
			var goLoc = goals.Choose(_random);
			enemy.Follow(goLoc);
			return TryApproach(enemy, enemyLoc, goLoc, playerNextLoc);
		}

		/// <summary>
		/// Moves only when sharing a room with the player. It tries five directions around the
		/// direction toward the player and never steps away.
		/// </summary>
		bool Logic_MoveQuad(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc) {
			Assert.IsTrue(enemy.IsQuad);
			
			if (_floor.IsSameRoom(enemyLoc, playerNextLoc)) {
				var front = enemy.Toward(playerNextLoc);
				var dirs = new[] {
					front,
					front.Clockwise(1),
					front.Anticlockwise(1),
					front.Clockwise(2),
					front.Anticlockwise(2),
				};
				foreach (var e in dirs) {
					if (TryMoveDir(enemy, enemyLoc, e, playerNextLoc)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The enemy must be recorded in _cmap (asserted). When the player is visible, following is
		/// kept only if the player stands on an outer entrance of the enemy's room. Otherwise the
		/// enemy approaches the player directly.
		/// </summary>
		bool Logic_MoveDefault(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth) {
			Assert.IsTrue(_cmap.IsOccupied(enemyLoc));
			
			if (!isPlayerStealth && enemy.InSight(playerNextLoc, _floor)) {
				var room = _floor.FindRoom(enemyLoc);
				if (room != null && room.IsOuterEntrance(playerNextLoc)) {
					// 家内部まで出て来た時は追尾
					enemy.Follow(playerNextLoc);
				} else {
					enemy.CancelFollow();
				}
				if (TryApproach(enemy, enemyLoc, playerNextLoc, playerNextLoc)) {
					return true;
				}
			} else {
				if (_floor.IsPassageCell(enemyLoc)) {
					// 通路にいる時はランダムな移動
					enemy.CancelFollow();
					if (Logic_MovePassage(enemy, enemyLoc, playerNextLoc)) {
						return true;
					}						
				} else if (enemy.IsFollow) {
					// When the player is out of sight, a follow target set on an earlier call
					// still drives movement here.
					if (TryApproach(enemy, enemyLoc, enemy.FollowLoc, playerNextLoc)) {
						return true;
					}
				} else if (_floor.IsRoomCell(enemyLoc)) {
					return Logic_MoveRoom(enemy, enemyLoc, playerNextLoc);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Triggers when any covered cell touches the player's next cell and the floor allows an
		/// attack from the player's cell back toward the enemy.
		/// </summary>
		bool TryDirectBossAttack(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc) {
			var locs = enemyLoc.Quad();
			if (locs.Any(e => e.IsNeighbor(playerNextLoc))) {
				var front = enemy.Toward(playerNextLoc);
				if (_floor.CanDirectAttack(playerNextLoc, front.Opposite())) {
					_acts.Add(enemy.CreateActAttack(player, playerNextLoc, _random));
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The enemy stays if it is not a quad boss or the player is stealthed. Otherwise it tries
		/// a direct attack, then a quad move, and stays as the last resort. This always returns
		/// true.
		/// </summary>
		bool Logic_DevilOrDevilDragon(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth) {
			Assert.IsTrue(enemy.StrategyType == StrategyType.部屋から出ない);
			
			if (!enemy.IsBoss || !enemy.IsQuad) {
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			Assert.IsTrue(_cmap.IsOccupiedQuad(enemyLoc, enemy));
			
			if (isPlayerStealth) {
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			
			if (TryDirectBossAttack(enemy, enemyLoc, player, playerNextLoc)) {
				return true;
			}
			
			if (Logic_MoveQuad(enemy, enemyLoc, player, playerNextLoc)) {
				return true;
			}
			
			_acts.Add(new ActEnemyStay(enemy));
			return true;
		}

		/// <summary>
		/// Same flow as Logic_DevilOrDevilDragon, gated on the queen strategy type.
		/// </summary>
		bool Logic_QueenSlime(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth) {
			Assert.IsTrue(enemy.StrategyType == StrategyType.女王スライム);
			
			if (!enemy.IsBoss || !enemy.IsQuad) {
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			Assert.IsTrue(_cmap.IsOccupiedQuad(enemyLoc, enemy));
			
			if (isPlayerStealth) {
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			
			if (TryDirectBossAttack(enemy, enemyLoc, player, playerNextLoc)) {
				return true;
			}
			
			if (Logic_MoveQuad(enemy, enemyLoc, player, playerNextLoc)) {
				return true;
			}
			
			_acts.Add(new ActEnemyStay(enemy));
			return true;			
		}

		/// <summary>
		/// Same flow as the other boss handlers, gated on the knight strategy type.
		/// </summary>
		bool Logic_BossKnight(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth) {
			Assert.IsTrue(enemy.StrategyType == StrategyType.呪神騎士);
			
			if (!enemy.IsBoss || !enemy.IsQuad) {
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			Assert.IsTrue(_cmap.IsOccupiedQuad(enemyLoc, enemy));
			
			if (isPlayerStealth) {
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			
			if (TryDirectBossAttack(enemy, enemyLoc, player, playerNextLoc)) {
				return true;
			}
			
			if (Logic_MoveQuad(enemy, enemyLoc, player, playerNextLoc)) {
				return true;
			}
			
			_acts.Add(new ActEnemyStay(enemy));
			return true;	
		}

		bool Logic_Blocker(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc,
			List<Enemy> enemies, Floor floor) {
			Assert.IsTrue(enemy.StrategyType == StrategyType.壁);
			
			// Blinded blockers do nothing else that turn.
			if (enemy.IsStatus(StatusType.暗闇)) {
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			
			if (enemy.IsStatus(StatusType.混乱)) {
				// 混乱時はスキルの対象をランダムに選ぶ
				var isInvokedSkill = false;
				if (enemy.CanInvokeSkill()) {
					// Each candidate target, the player and every other enemy that is not a boss
					// or quad, passes the condition and rolls separately. One passing candidate is
					// then picked at random.
					var healTargets = new List<CharacterBase>();
					if (ShouldInvokeSkillAttack(enemy, enemyLoc, playerNextLoc)) {
						healTargets.Add(player);
					}
					foreach (var e in enemies) {
						if (e == enemy) {
							continue;
						}
						if (e.IsBoss || e.IsQuad) {
							continue;
						}
						if (ShouldInvokeSkillAttack(enemy, enemyLoc, e.Loc)) {
							healTargets.Add(e);
						}
					}
					if (healTargets.Count > 0) {
						isInvokedSkill = true;
						var healTarget = healTargets.Choose(_random);
						_acts.Add(enemy.CreateActSkillAttack(healTarget));
					}
				}
				if (!isInvokedSkill) {
					_acts.Add(new ActEnemyStay(enemy));
				}
				return true;
			}
			
			// Stealth only blocks the skill here; the enemy still turns to face the player below.
			if (!player.IsStatus(StatusType.隠密)) {
				if (Logic_SkillAttack(enemy, enemyLoc, player, playerNextLoc, enemies)) {
					return true;
				}
			}
			// スキル攻撃以外は方向転換して終了（通路に進むことはない）
			_acts.Add(new ActEnemyStay(enemy, enemyLoc.Toward(playerNextLoc)));
			return true;
		}

		// 行動決定
		bool Logic_Decide(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc,
			List<Enemy> enemies, Floor floor) {							

			// The order of checks decides priority. The 通常 type is handled first, so confusion and
			// blindness never affect it. Blockers come before status effects, and status effects
			// come before fleeing. Skills come before the boss handlers, then direct attack,
			// arrows and movement. It returns false only when nothing was chosen.
			var isPlayerStealth = player.IsStatus(StatusType.隠密);

			// プレイヤーに隣接している時は待機
			if (enemy.StrategyType == StrategyType.通常) {
				// An adjacent 通常 enemy only stays; it never attacks through this path.
				if (enemyLoc.IsNeighbor(playerNextLoc)) {
					_acts.Add(new ActEnemyStay(enemy));
					return true;
				} else {
					if (Logic_MoveDefault(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth)) {
						return true;
					}					
				}
				_acts.Add(new ActEnemyStay(enemy));
				return true;
			}
			
			// 壁行動
			if (enemy.StrategyType == StrategyType.壁) {
				return Logic_Blocker(enemy, enemyLoc, player, playerNextLoc, enemies, floor);
			}

			// 混乱
			if (enemy.IsStatus(StatusType.混乱)) {
				return Logic_Confusion(enemy, enemyLoc, player, playerNextLoc);
			}

			// 暗闇
			if (enemy.IsStatus(StatusType.暗闇)) {
				return Logic_Blindness(enemy, enemyLoc, player, playerNextLoc);
			}

			// 遠ざかる
			if (enemy.StrategyType == StrategyType.逃げない ||
				enemy.StrategyType == StrategyType.死にかけたら逃げる) {
				return Logic_Runaway(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
			}
			
			// スキル攻撃
			if (!isPlayerStealth) {
				if (Logic_SkillAttack(enemy, enemyLoc, player, playerNextLoc, enemies)) {
					return true;
				}
			}
			
			// 部屋からでない
			if (enemy.StrategyType == StrategyType.部屋から出ない) {
				return Logic_DevilOrDevilDragon(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
			}
			
			// 女王スライム
			if (enemy.StrategyType == StrategyType.女王スライム) {
				return Logic_QueenSlime(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
			}
			
			// 呪神騎士
			if (enemy.StrategyType == StrategyType.呪神騎士) {
				return Logic_BossKnight(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
			}

			// 隣接しているなら直接攻撃
			if (!isPlayerStealth) {
				// A direct attack is attempted only when the player's next cell is adjacent and
				// the player is not stealthed.
				if (enemyLoc.IsNeighbor(playerNextLoc)) {
					if (TryDirectAttack(enemy, enemyLoc, enemyLoc.Toward(playerNextLoc))) {
						return true;
					}
				}
			}

			// 矢攻撃
			if (enemy.StrategyType == StrategyType.尻尾 && Logic_ShootArrowAttack(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth)) {
				return true;
			}

			// ランダム移動
			if (enemy.StrategyType == StrategyType.ランダム移動) {
				if (Logic_MoveRandom(enemy, enemyLoc, player, playerNextLoc)) {
					return true;
				}
			}
			
			// 通常移動
			if (Logic_MoveDefault(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth)) {
				return true;
			}

			// 移動できない時は何もしない
			return false;
		}

		/// <summary>
		/// Must run before any helper, since it binds floor, random and occupancy for the turn.
		/// </summary>
		public List<Act> Decide(List<Enemy> enemies, Player player, Loc playerNextLoc, Floor floor, WelneLio.Randoms.RandomBase random) {			
			_cmap.Reset();
			_floor = floor;
			_random = random;
			_acts.Clear();
			if (enemies.Count > _actDecided.Length) {
				// Doubling leaves headroom so the array is not reallocated on small later growth.
				_actDecided = new bool[enemies.Count * 2];
			}
			
			// 敵を優先順位でソートする
			enemies.Sort((a, b) => {
				var dista = a.Loc.SquareDistance(playerNextLoc);
				var distb = b.Loc.SquareDistance(playerNextLoc);
				if (dista == distb) {
					// プレイヤーまでの距離がおなじなら行が大きいほうを先に判定する
					return b.Row.CompareTo(a.Row);
				}
				return dista.CompareTo(distb);
			});

			// Cleared after sorting because its indices refer to sorted positions.
			System.Array.Clear(_actDecided, 0, _actDecided.Length);
			
			var roomNum = floor.Rooms.Length;
			
			// 処理対象から最初に除外するやつ
			_cmap.Occupy(playerNextLoc, player);
			for (int i = 0;  i < enemies.Count;  ++i ) {
				var enemy = enemies[i];
				if (enemy.ActCount <= 0 ||
					enemy.Hp <= 0 ||
					enemy.CannotAct()) {
					// 凍結の時（チャージ中など）も除外
					_actDecided[i] = true;
				}
				// Excluded enemies still occupy their cells so others route around them.
				_cmap.Occupy(enemy.Loc, enemy);
			}
			
			var allActed = false;
			// An enemy whose decision returned false is retried in the next pass, after others may
			// have moved out of its way. The loop ends after a pass that decides no one. Enemies
			// still undecided at that point get no act.
			while (!allActed) {
				allActed = true;
				for (int i = 0;  i < enemies.Count;  ++i) {
					if (_actDecided[i]) continue;
					var enemy = enemies[i];
					
					Assert.IsTrue(enemy.ActCount > 0);
					if (Logic_Decide(enemy, enemy.Loc, player, playerNextLoc, enemies, floor)) {
						// 行動が決定した
						if (enemy.ActCount > 1) {
							// 2回目の行動生成
							var latestAction = _acts.Last();
							Assert.IsTrue(latestAction.Actor == enemy);
							// Without a move the second decision starts from the enemy's current
							// cell.
							var nextLoc = enemy.Loc;
							if (latestAction is ActEnemyMove actEnemyMove) {
								nextLoc = actEnemyMove.NextLoc;
							}
							if (Logic_Decide(enemy, nextLoc, player, playerNextLoc, enemies, floor)) {
								var back = _acts.Count;
								Assert.IsTrue(_acts[back - 1].Actor == enemy);
								Assert.IsTrue(_acts[back - 2].Actor == enemy);
								Assert.IsTrue(back >= 2);
								// Two moves become one ActEnemyDoubleMove that runs from the first
								// destination to the second.
								if (_acts[back - 2] is ActEnemyMove && _acts[back - 1] is ActEnemyMove) {
									// 2回連続移動はまとめて扱う
									var actSecond = (ActEnemyMove)_acts.Pop();
									var actFirst = (ActEnemyMove)_acts.Pop();
									_acts.Add(new ActEnemyDoubleMove(enemy, actFirst.NextLoc, actSecond.NextLoc, playerNextLoc, Config.WalkingDuration));
								} else {
									// After a skill attack both acts are kept. When a non-move act
									// is followed by a move, the first act is removed, one action
									// is consumed, and only the move remains. Other pairs are kept
									// as they are.
									if (_acts[back - 2] is ActEnemySkillAttack) {
									} else if (!(_acts[back - 2] is ActEnemyMove) && _acts[back - 1] is ActEnemyMove) {
										// 1回目の行動を取り消して移動だけ残す
										var actMove = _acts.Pop();
										_acts.Pop();
										enemy.ConsumeActCount(1);
										_acts.Add(actMove);
									}
								}
							}
						}						
						// The enemy is marked only when its decision succeeded, and that success
						// is what triggers another pass.
						_actDecided[i] = true;
						allActed = false;
					}
				}
			}
			
			return _acts;
		}
	}
}
