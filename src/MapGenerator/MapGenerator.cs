/*
 * Builds a random dungeon as a char grid by splitting a rectangle into areas with border lines,
 * placing one room in each area, and joining rooms that share a border with three-part corridors.
 * RandomMapGenerator runs a Map through a fixed order: Divide creates borders and rooms,
 * GenerateDegaultPassages adds edges, and ValidateReachability drops rooms not connected to the
 * first room. Dig then adds extra stubs onto existing border corridors, and Fill writes '#' walls
 * with rooms and passages drawn over them. Map keeps rooms, borders, passages and edges in lists
 * that these steps read and rewrite, and all randomness comes from one shared System.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InGame;

namespace MapGenerator
{
    public class Map
    {
        /// <summary>
        /// Every random choice in the map, including Shuffle and the distributions below, draws
        /// from this instance, so the same seed and the same call order reproduce the same map.
        /// </summary>
        private System.Random _random;
        private const int MinDistance = 2;
        private const int MinLengthOfSide = 3;

        /// <summary>
        /// The order of _rooms matters: ValidateReachability starts its search from _rooms[0], the
        /// first room Divide produced.
        /// </summary>
        private List<Room> _rooms = new List<Room>();
        private List<Border> _borders = new List<Border>();
        private List<Passage> _passages = new List<Passage>();
        /// <summary>
        /// Each edge records two rooms, the border between them and three passages; Visit walks
        /// these, and Dig only attaches to borders that some edge already uses.
        /// </summary>
        private List<Edge> _edges = new List<Edge>();

        /// <summary>
        /// This is the chance that a room pair gets no corridor attempt, split over two tries in
        /// GenerateDegaultPassages. RandomMapGenerator sets it to 0 for four rooms or fewer.
        /// </summary>
        public float PassageDisappearanceRate = 0.05f;

        public Map(System.Random random)
        {
            _random = random;
        }

        /// <summary>
        /// Returns a permuted copy and leaves xs untouched. Each position i is swapped with a
        /// position drawn from the whole array, so arrays of length 0 or 1 come back unchanged.
        /// </summary>
        public T[] Shuffle<T>(T[] xs)
        {
            var copy = (T[]) xs.Clone();
            for (var i = 0; i < copy.Length; i++)
            {
                var j = _random.Next(copy.Length);
                var temp = copy[i];
                copy[i] = copy[j];
                copy[j] = temp;
            }
            return copy;
        }

        /// <summary>
        /// Rows are the first index and columns the second, so g is indexed [y, x]. Every cell is
        /// set to '#' first, then rooms and then passages are drawn, so a passage's writes land
        /// after any room's writes to the same cell.
        /// </summary>
        public void Fill(char[,] g)
        {
            var rows = g.GetLength(0);
            var cols = g.GetLength(1);
            for (var y = 0; y < rows; y++)
            {
                for (var x = 0; x < cols; x++)
                {
                    g[y, x] = '#';
                }
            }
            foreach (var it in _rooms)
            {
                it.Fill(g);
            }
            foreach (var it in _passages)
            {
                it.Fill(g);
            }
        }

        /// <summary>
        /// Registers a room with the given bounds directly and no adjacent borders, so it is drawn
        /// by Fill but finds no neighbours in GetAdjacentRooms and no borders for Dig.
        /// </summary>
        public Room AddRoom(Rectangle rect)
        {
            var r = new Room();
            r.Bounds = rect;
            _rooms.Add(r);
            return r;
        }

        public Border AddBorder(Rectangle rect)
        {
            var b = new Border();
            b.Bounds = rect;
            _borders.Add(b);
            return b;
        }

        public int GetRoomCount()
        {
            return _rooms.Count;
        }

        /// <summary>
        /// Returns a coin that comes up true with probability p and draws a fresh NextDouble on
        /// every call; p at or above 1 is always true, p at or below 0 never.
        /// </summary>
        private Func<bool> BernoulliDist(double p)
        {
            return () => p > _random.NextDouble();
        }

        /// <summary>
        /// Takes the midpoint of low and high by integer division, shifts it by a uniform offset
        /// from −3 to 3, then clamps into [low, high]. Example: low 7, high 32 gives midpoint 19
        /// and a result in 16..22.
        /// </summary>
        private int NormalDist(int low, int high, double a, double b)
        {
            var r = _random.Next(0, 7) - 3;
            var x = (low + high)/2 + r;
            if (x < low) x = low;
            if (x > high) x = high;
            return x;
        }

        /// <summary>
        /// Returns a uniform integer in [low, high] inclusive; the +1 is needed because Random.Next
        /// excludes its upper bound. If high + 1 is below low, Next throws.
        /// </summary>
        private int IntDist(int low, int high)
        {
            return _random.Next(low, high + 1);
        }

        /// <summary>
        /// Recursively splits bounds until the area is down to one planned room or is too small,
        /// then places a room there. remainingNumberOfDivisions is how many rooms this area should
        /// still hold. borders are the split lines passed down to it, so GenerateRoom can keep
        /// clear of them and record them as adjacent.
        /// </summary>
        public void Divide(Rectangle bounds, List<Border> borders, int remainingNumberOfDivisions)
        {
            // プログラムでよく乱数を使うので、ベルヌーイ分布を実現しておくと楽。
            var randomDirection = BernoulliDist(0.5);

            // The shorter side (Right − Left or Bottom − Top) must be at least 15, or the area is
            // not split. A taller area is cut by a horizontal border row, a wider one by a
            // vertical border column, and a square one picks at random.
            var its = DivisionDirection.IMPOSSIBLE;
            if ((bounds.Right - bounds.Left) < (bounds.Bottom - bounds.Top))
            {
                its = ((bounds.Right - bounds.Left) < 15) ? DivisionDirection.IMPOSSIBLE : DivisionDirection.HORIZONTAL;
            }
            else if ((bounds.Right - bounds.Left) > (bounds.Bottom - bounds.Top))
            {
                its = ((bounds.Bottom - bounds.Top) < 15) ? DivisionDirection.IMPOSSIBLE : DivisionDirection.VERTICAL;
            }
            else
            {
                if ((bounds.Right - bounds.Left) < 15)
                    its = DivisionDirection.IMPOSSIBLE;
                else
                    its = randomDirection() ? DivisionDirection.HORIZONTAL : DivisionDirection.VERTICAL;
            }
            // A count of 1 or an unsplittable area ends the recursion with one room attempt. An
            // area asked for several rooms but too small yields at most one, and the map then has
            // fewer rooms than requested.
            if (remainingNumberOfDivisions == 1 || its == DivisionDirection.IMPOSSIBLE)
            {
                GenerateRoom(bounds, borders);
                return;
            }

            // Every new border is recorded in _borders before its position is set, so RemoveEdge
            // can later reach its passage list.
            var border = new Border();
            _borders.Add(border);

            if (its == DivisionDirection.HORIZONTAL)
            {
                // The border row stays at least 7 rows from both edges, and NormalDist places it
                // near the middle. Example: Top 0 and Bottom 39 give min 7, max 32 and a row in
                // 16..22.
                var min = bounds.Top + 7;
                var max = bounds.Bottom - 7;
                var borderBounds = border.Bounds;
                var b = NormalDist(min, max, min + (max - min)/2.0, (max - min)/6.0);
                border.Bounds.Bottom = b;
                borderBounds.Top = b;
                border.Bounds.Left = bounds.Left - 1;
                border.Bounds.Right = bounds.Right + 1;

                int upper = 0, lower = 0;
                // The room count is split evenly. For an odd count, the extra room goes to the
                // taller half, or to a random half on a tie. Example: 5 rooms with the border 18
                // rows from the top and 20 from the bottom gives 2 above and 3 below.
                if ((remainingNumberOfDivisions%2) != 0)
                {
                    if ((border.Bounds.Top - bounds.Top) > (bounds.Bottom - border.Bounds.Bottom))
                        upper = 1;
                    else if((border.Bounds.Top - bounds.Top) < (bounds.Bottom - border.Bounds.Bottom))
                        lower = 1;
                    else
                    {
                        if (randomDirection())
                            upper = 1;
                        else
                            lower = 1;
                    }
                }

                var ubor = new List<Border>();
                // The upper half inherits only the borders whose Top lies above the new border's
                // Top, plus the new border itself.
                foreach (var it in borders)
                {
                    if (it.Bounds.Top < border.Bounds.Top)
                        ubor.Add(it);
                }
                ubor.Add(border);
                var ubdiv = new Rectangle();
                ubdiv.Left = bounds.Left;
                ubdiv.Right = bounds.Right;
                ubdiv.Top = bounds.Top;
                // The child area ends one row above the border, so the border row itself is in
                // neither half.
                ubdiv.Bottom = border.Bounds.Top - 1;
                Divide(ubdiv, ubor, (remainingNumberOfDivisions / 2) + upper);

                var lbor = new List<Border>();
                foreach (var it in borders)
                {
                    if (it.Bounds.Bottom > border.Bounds.Bottom)
                        lbor.Add(it);
                }
                lbor.Add(border);
                var lbdiv = new Rectangle();
                lbdiv.Left = bounds.Left;
                lbdiv.Right = bounds.Right;
                lbdiv.Top = border.Bounds.Bottom + 1;
                lbdiv.Bottom = bounds.Bottom;
                Divide(lbdiv, lbor, (remainingNumberOfDivisions / 2) + lower);
            }
            else
            {
                // This mirrors the horizontal case with columns: the border column stays at least
                // 7 from the left and right edges, and the odd extra room goes to the wider side.
                var min = bounds.Left + 7;
                var max = bounds.Right - 7;
                var borderBounds = border.Bounds;
                var b = NormalDist(min, max, min + (max - min)/2.0, (max - min)/6.0);
                border.Bounds.Right = b;
                borderBounds.Left = b;
                border.Bounds.Top = bounds.Top - 1;
                border.Bounds.Bottom = bounds.Bottom + 1;

                int lefter = 0, righter = 0;
                if ((remainingNumberOfDivisions % 2) != 0)
                {
                    if ((border.Bounds.Left - bounds.Left) > (bounds.Right - border.Bounds.Right))
                        lefter = 1;
                    else if ((border.Bounds.Left - bounds.Left) < (bounds.Right - border.Bounds.Right))
                        righter = 1;
                    else
                    {
                        if (randomDirection())
                            lefter = 1;
                        else
                            righter = 1;
                    }
                }

                var lbor = new List<Border>();
                foreach (var it in borders)
                {
                    if (it.Bounds.Left < border.Bounds.Left)
                        lbor.Add(it);
                }
                lbor.Add(border);
                var lbdiv = new Rectangle();
                lbdiv.Left = bounds.Left;
                lbdiv.Right = border.Bounds.Left - 1;
                lbdiv.Top = bounds.Top;
                lbdiv.Bottom = bounds.Bottom;
                Divide(lbdiv, lbor, (remainingNumberOfDivisions / 2) + lefter);

                var rbor = new List<Border>();
                foreach (var it in borders)
                {
                    if (it.Bounds.Right > border.Bounds.Right)
                        rbor.Add(it);
                }
                rbor.Add(border);
                var rbdiv = new Rectangle();
                rbdiv.Left = border.Bounds.Left + 1;
                rbdiv.Right = bounds.Right;
                rbdiv.Top = bounds.Top;
                rbdiv.Bottom = bounds.Bottom;
                Divide(rbdiv, rbor, (remainingNumberOfDivisions / 2) + righter);
            }
        }

        /// <summary>
        /// Tries to connect each room to every room that shares one of its borders. Each unordered
        /// pair is met twice, once from each room, and each try is skipped with chance √rate, so
        /// both tries are skipped with chance rate. Example: a rate of 0.05 gives about 0.224 per
        /// try.
        /// </summary>
        public void GenerateDegaultPassages()
        {
            var rp = BernoulliDist(Math.Sqrt(PassageDisappearanceRate));

            foreach (var room in _rooms)
            {
                var adjRooms = GetAdjacentRooms(room);
                foreach (var pair in adjRooms)
                {
                    if (rp()) continue; // 低確率で道の生成に失敗する

                    // GenerateEdge can still refuse the pair, for example when the rooms do not
                    // line up across the border or a new stub would crowd an existing passage.
                    GenerateEdge(room, pair.first, pair.second);
                }
            }
        }

        /// <summary>
        /// DFS で到達性を検査。
        /// 到達できない部屋は道を根こそぎ削除して抹消。
        /// </summary>
        public void ValidateReachability()
        {
            // Marks the rooms reachable from _rooms[0] through _edges, then removes each unmarked
            // room together with all its edges. At least one room is required, since _rooms[0]
            // throws on an empty list.
            var flags = new Dictionary<Room, bool>();
            foreach (var room in _rooms)
            {
                flags[room] = false;
            }
            Visit(_rooms[0], flags);

            var removed = true;
            while (removed)
            {
                removed = false;
                for (var i = 0; i < _rooms.Count; i++)
                {
                    var room = _rooms[i];
                    if (!flags[room])
                    {
                        // RemoveEdge replaces _edges with a new list, so the scan restarts from
                        // the beginning after every removal until no edge touches this room.
                        var rerererere = true;
                        while (rerererere)
                        {
                            rerererere = false;
                            for (var j = 0; j < _edges.Count; j++)
                            {
                                var edge = _edges[j];
                                if (edge.prevNode.Equals(room) || edge.nextNode.Equals(room))
                                {
                                    RemoveEdge(edge);
                                    rerererere = true;
                                    break;
                                }
                            }
                        }
                        // Removing a room shifts the later indexes, so the outer scan also
                        // restarts after each removal; the loop ends once a full pass finds only
                        // marked rooms.
                        _rooms.RemoveAt(i);
                        removed = true;
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Adds at most one extra corridor per call. Rooms, and then each room's borders, are tried
        /// in shuffled order, and the first successful Dig ends the call; if none succeeds, nothing
        /// changes.
        /// </summary>
        public void Dig()
        {
            var srcRooms = Shuffle(_rooms.ToArray());
            foreach (var room in srcRooms)
            {
                var adjBorders = Shuffle(room.adjacentBorders.ToArray());
                foreach (var border in adjBorders)
                {
                    if (Dig(room, border))
                        return;
                }
            }
        }

        /// <summary>
        /// Prints the filled map to the console, each cell followed by a space, with a blank line
        /// after the grid. Only the four characters in the switch are expected, and any other value
        /// in the grid throws.
        /// </summary>
        public void Dump(int rows, int cols)
        {
            var g = new char[rows, cols];
            Fill(g);
            for (var y = 0; y < rows; y++)
            {
                for (var x = 0; x < cols; x++)
                {
                    switch (g[y, x])
                    {
                        case '#':
                            Console.Write("x");
                            break;
                        case '.':
                            Console.Write(" ");
                            break;
                        case '+':
                            Console.Write("_");
                            break;
                        case '~':
                           Console.Write("+");
                            break;
                        default:
                            throw new Exception();
                    }
                    Console.Write(" ");
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }
        
        /// <summary>
        /// 部屋生成
        /// </summary>
        private Room GenerateRoom(Rectangle bounds, List<Border> borders)
        {
            var r = new Room();

            foreach (var b in borders)
            {
                // A side that lies exactly one cell from a border is pulled in by 2 more, so the
                // room starts at least 3 cells from that border line. Example: a border at column
                // 20 with bounds.Left 21 makes Left 23.
                if (bounds.Left == b.Bounds.Right + 1)
                    bounds.Left += 2;
                if (bounds.Right == b.Bounds.Left - 1)
                    bounds.Right -= 2;
                if (bounds.Top == b.Bounds.Bottom + 1)
                    bounds.Top += 2;
                if (bounds.Bottom == b.Bounds.Top - 1)
                    bounds.Bottom -= 2;
                r.adjacentBorders.Add(b);
            }

            // cw and ch are inclusive widths; if either is below 3, no room fits.
            var cw = bounds.Right - bounds.Left + 1;
            var ch = bounds.Bottom - bounds.Top + 1;
            if (cw < 3 || ch < 3) // 3 すら無理そう
                return null;
            // NormalDist picks a size near the middle of [3, cw], give or take 3. Example: cw 10
            // gives a width in 3..9 around 6.
            var roomWidth = NormalDist(3, cw, 3 + (cw - 3)*0.5, (cw - 3)*0.25);
            var roomHeight = NormalDist(3, ch, 3 + (ch - 3)*0.5, (ch - 3)*0.25);
            // Top is drawn from bounds.Top up to the last row where roomHeight rows still fit, so
            // Bottom never exceeds bounds.Bottom; the same holds for columns below.
            r.Bounds.Top = IntDist(bounds.Top, bounds.Bottom - roomHeight + 1);
            r.Bounds.Bottom = r.Bounds.Top + roomHeight - 1;
            r.Bounds.Left = IntDist(bounds.Left, bounds.Right - roomWidth + 1);
            r.Bounds.Right = r.Bounds.Left + roomWidth - 1;
            _rooms.Add(r);
            return r;
        }

        private int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        private int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        private int Rand(int fm, int to)
        {
            return _random.Next(fm, to + 1);
        }

        /// <summary>
        /// Builds a corridor from src to dst across border as three passages: stub p0 from src to
        /// the border line, stub p1 from the border line to dst, and segment cp along the border
        /// line joining the two stubs. It returns false, leaving every list untouched, when the
        /// rooms do not line up across the border, an equivalent edge exists, or a stub would come
        /// within 2 cells of a passage already attached to its room.
        /// </summary>
        public bool GenerateEdge(Room src, Room dst, Border border)
        {
            var ok = false;
            // A horizontal border separates rooms above and below, so their column ranges must
            // overlap or be at most one column apart; a vertical border needs the same for rows.
            // Example: src columns 4..10 and dst columns 11..15 pass, since 10 + 1 >= 11.
            if (border.IsHorizontal())
            {
                if ((src.Bounds.Left - 1 <= dst.Bounds.Right && src.Bounds.Right + 1 >= dst.Bounds.Left))
                {
                    ok = true;
                }
            }
            else
            {
                if ((src.Bounds.Top - 1 <= dst.Bounds.Bottom && src.Bounds.Bottom + 1 >= dst.Bounds.Top))
                {
                    ok = true;
                }
            }

            if (!ok)
                return false;

            var edge = new Edge();
            edge.prevNode = src;
            edge.nextNode = dst;

            // Duplicates are rejected with IsEquivalentTo before any passage is built.
            foreach (var it in _edges)
            {
                if (edge.IsEquivalentTo(it))
                    return false;
            }

            var p0 = new Passage();
            var p1 = new Passage();

            // The side of the border src lies on decides the stub direction, and the four branches
            // mirror each other. Here the border is left of src: p0 runs from just right of the
            // border to just left of src, and p1 from just right of dst to just left of the
            // border.
            if (src.Bounds.Left > border.Bounds.Right)
            {
                p0.Bounds.Left = border.Bounds.Right + 1;
                p0.Bounds.Right = src.Bounds.Left - 1;
                var p0Bounds = p0.Bounds;
                // p0's row is one of src's interior rows, narrowed to within 2 of dst's rows.
                // Example: src rows 5..12 and dst rows 8..20 give 6..11. p1's row is drawn
                // separately the other way round, so the stubs can sit on different rows and cp
                // bridges them.
                var y = IntDist(Max(src.Bounds.Top + 1, dst.Bounds.Top - 2),
                    Min(src.Bounds.Bottom - 1, dst.Bounds.Bottom + 2));
                p0.Bounds.Bottom = y;
                p0Bounds.Top = y;
                p1.Bounds.Left = dst.Bounds.Right + 1;
                p1.Bounds.Right = border.Bounds.Left - 1;
                var p1Bounds = p1.Bounds;
                var y2 = IntDist(Max(src.Bounds.Top - 2, dst.Bounds.Top + 1),
                    Min(src.Bounds.Bottom + 2, dst.Bounds.Bottom - 1));
                p1.Bounds.Bottom = y2;
                p1Bounds.Top = y2;
            }
            else if (src.Bounds.Right < border.Bounds.Left)
            {
                p0.Bounds.Left = src.Bounds.Right + 1;
                p0.Bounds.Right = border.Bounds.Left - 1;
                var p0Bounds = p0.Bounds;
                var y3 = IntDist(Max(src.Bounds.Top + 1, dst.Bounds.Top - 2),
                    Min(src.Bounds.Bottom - 1, dst.Bounds.Bottom + 2));
                p0.Bounds.Bottom = y3;
                p0Bounds.Top = y3;
                p1.Bounds.Left = border.Bounds.Right + 1;
                p1.Bounds.Right = dst.Bounds.Left - 1;
                var p1Bounds = p1.Bounds;
                var y4 = IntDist(Max(src.Bounds.Top - 2, dst.Bounds.Top + 1),
                    Min(src.Bounds.Bottom + 2, dst.Bounds.Bottom - 1));
                p1.Bounds.Bottom = y4;
                p1Bounds.Top = y4;
            }
            else if (src.Bounds.Top > border.Bounds.Bottom)
            {
                var p0Bounds = p0.Bounds;
                var x = IntDist(Max(src.Bounds.Left + 1, dst.Bounds.Left - 2),
                    Min(src.Bounds.Right - 1, dst.Bounds.Right + 2));
                p0.Bounds.Right = x;
                p0Bounds.Left = x;
                p0.Bounds.Top = border.Bounds.Bottom + 1;
                p0.Bounds.Bottom = src.Bounds.Top - 1;
                var p1Bounds = p1.Bounds;
                var x2 = IntDist(Max(src.Bounds.Left - 2, dst.Bounds.Left + 1),
                    Min(src.Bounds.Right + 2, dst.Bounds.Right - 1));
                p1.Bounds.Right = x2;
                p1Bounds.Left = x2;
                p1.Bounds.Top = dst.Bounds.Bottom + 1;
                p1.Bounds.Bottom = border.Bounds.Top - 1;
            }
            else if (src.Bounds.Bottom < border.Bounds.Top)
            {
                var p0Bounds = p0.Bounds;
                var x3 = IntDist(Max(src.Bounds.Left + 1, dst.Bounds.Left - 2),
                    Min(src.Bounds.Right - 1, dst.Bounds.Right + 2));
                p0.Bounds.Right = x3;
                p0Bounds.Left = x3;
                p0.Bounds.Top = src.Bounds.Bottom + 1;
                p0.Bounds.Bottom = border.Bounds.Top - 1;
                var p1Bounds = p1.Bounds;
                var x4 = IntDist(Max(src.Bounds.Left - 2, dst.Bounds.Left + 1),
                    Min(src.Bounds.Right + 2, dst.Bounds.Right - 1));
                p1.Bounds.Right = x4;
                p1Bounds.Left = x4;
                p1.Bounds.Top = border.Bounds.Bottom + 1;
                p1.Bounds.Bottom = dst.Bounds.Top - 1;
            }
            else
            {
                // This is reached only when src overlaps the border's extent on both axes, where
                // no stub direction exists.
                throw new Exception();
            }

            // Each stub is widened by 2 cells on both sides across its length and must not
            // intersect any passage already attached to the same room. This keeps parallel stubs
            // from one room at least 3 rows or columns apart.
            var p0b = new Rectangle(p0.Bounds);
            if (p0.IsHorizontal())
            {
                p0b.Top -= 2;
                p0b.Bottom += 2;
            }
            else
            {
                p0b.Left -= 2;
                p0b.Right += 2;
            }

            foreach (var each in src.connectedPassages)
            {
                if (p0b.GetIntersectionWith(each.Bounds) != null)
                    return false;
            }

            var p1b = new Rectangle(p1.Bounds);
            if (p1.IsHorizontal())
            {
                p1b.Top -= 2;
                p1b.Bottom += 2;
            }
            else
            {
                p1b.Left -= 2;
                p1b.Right += 2;
            }

            foreach (var each in dst.connectedPassages)
            {
                if (p1b.GetIntersectionWith(each.Bounds) != null)
                    return false;
            }

            // cp lies on the border line itself and spans from the nearer to the farther stub
            // position, so it meets both stubs where they reach the border.
            var cp = new Passage();
            if (border.IsHorizontal())
            {
                cp.Bounds.Left = Min(p0.Bounds.Left, p1.Bounds.Left);
                cp.Bounds.Right = Max(p0.Bounds.Right, p1.Bounds.Right);
                var cpBounds = cp.Bounds;
                var y = border.Bounds.Top;
                cp.Bounds.Bottom = y;
                cpBounds.Top = y;
            }
            else
            {
                var cpBounds = cp.Bounds;
                var x = border.Bounds.Left;
                cp.Bounds.Right = x;
                cpBounds.Left = x;
                cp.Bounds.Top = Min(p0.Bounds.Top, p1.Bounds.Top);
                cp.Bounds.Bottom = Max(p0.Bounds.Bottom, p1.Bounds.Bottom);
            }

            edge.prevPassage = p0;
            edge.nextPassage = p1;
            edge.connectingPassage = cp;
            edge.border = border;

            // Registration happens only after every check has passed. The stubs are also added to
            // border.connectedPassages, which Dig later uses to size a new border segment; cp is
            // not added there.
            src.connectedBorders.Add(border);
            src.connectedPassages.Add(p0);
            dst.connectedBorders.Add(border);
            dst.connectedPassages.Add(p1);
            border.connectedPassages.Add(p0);
            border.connectedPassages.Add(p1);

            _passages.Add(p0);
            _passages.Add(p1);
            _passages.Add(cp);
            _edges.Add(edge);
            return true;
        }

        /// <summary>
        /// Lists every other room that shares one of room's adjacentBorders, paired with that
        /// border. A room sharing two borders appears once per border, and an identical room and
        /// border pair is kept only once.
        /// </summary>
        private List<Pair<Room, Border>> GetAdjacentRooms(Room room)
        {
            var result = new List<Pair<Room, Border>>();
            foreach (var border in room.adjacentBorders)
            {
                foreach (var each in _rooms)
                {
                    if (each.Equals(room))
                        continue;
                    var ab = each.adjacentBorders.Find(e => e.Equals(border));
                    if (ab != null)
                    {
                        var pair = new Pair<Room, Border> { first = each, second = border };
                        var index = result.FindIndex(e => e.first.Equals(pair.first) && e.second.Equals(pair.second));
                        if (index == -1)
                        {
                            result.Add(pair);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A recursive depth-first search: it marks start, then follows every edge touching it to
        /// an unmarked room. Each call scans all of _edges, and both rooms of every edge must
        /// already be keys in nodes, or the dictionary lookup throws.
        /// </summary>
        private void Visit(Room start, Dictionary<Room, bool> nodes)
        {
            nodes[start] = true;
            foreach (var edge in _edges)
            {
                if (start.Equals(edge.prevNode))
                {
                    if (!nodes[edge.nextNode])
                    {
                        Visit(edge.nextNode, nodes);
                    }
                }
                else if (start.Equals(edge.nextNode))
                {
                    if (!(nodes[edge.prevNode]))
                    {
                        Visit(edge.prevNode, nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the edge's three passages from the draw list and its two stubs from every border,
        /// then removes the edge itself. Each step builds a new list instead of editing in place,
        /// so callers looping over _edges must restart afterwards.
        /// </summary>
        private void RemoveEdge(Edge it)
        {
            var prev = it.prevPassage;
            var next = it.nextPassage;
            var conn = it.connectingPassage;
            // Remove from list to dump
            _passages = _passages.Where(e => !(e.Equals(prev) || e.Equals(next) || e.Equals(conn))).ToList();

            // Remove from list contained by border
            foreach (var border in _borders)
            {
                var l = border.connectedPassages;
                l = l.Where(e => !(e.Equals(prev) || e.Equals(next))).ToList();
                border.connectedPassages = l;
            }

            // Remove from list of edges
            var oldEdgeNum = _edges.Count;
            _edges = _edges.Where(e => !e.Equals(it)).ToList();
            // Throws unless exactly one entry was removed, which happens when the edge was absent
            // or equal to more than one entry.
            if (_edges.Count != (oldEdgeNum - 1))
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Adds a dead-end stub from room toward border, then checks whether an existing edge
        /// already crosses that border. If one does, a new segment along the border covers every
        /// stub on it, so the new stub joins that corridor. It returns false without changes when
        /// the stub would come within 2 cells of one of room's passages or no edge uses the border.
        /// </summary>
        private bool Dig(Room room, Border border)
        {
            var tg = new Passage();
            if (room.Bounds.Left > border.Bounds.Right)
            {
                tg.Bounds.Left = border.Bounds.Right + 1;
                tg.Bounds.Right = room.Bounds.Left - 1;
                var tgBounds = tg.Bounds;
                // The stub's row is any interior row of the room, from Top + 1 to Bottom − 1; the
                // vertical branches below do the same with columns.
                var y = IntDist(room.Bounds.Top + 1, room.Bounds.Bottom - 1);
                tg.Bounds.Bottom = y;
                tgBounds.Top = y;
            }
            else if (room.Bounds.Right < border.Bounds.Left)
            {
                tg.Bounds.Left = room.Bounds.Right + 1;
                tg.Bounds.Right = border.Bounds.Left - 1;
                var tgBounds = tg.Bounds;
                var y2 = IntDist(room.Bounds.Top + 1, room.Bounds.Bottom - 1);
                tg.Bounds.Bottom = y2;
                tgBounds.Top = y2;
            }
            else if (room.Bounds.Top > border.Bounds.Bottom)
            {
                var tgBounds = tg.Bounds;
                var x = IntDist(room.Bounds.Left + 1, room.Bounds.Right - 1);
                tg.Bounds.Right = x;
                tgBounds.Left = x;
                tg.Bounds.Top = border.Bounds.Bottom + 1;
                tg.Bounds.Bottom = room.Bounds.Top - 1;
            }
            else if (room.Bounds.Bottom < border.Bounds.Top)
            {
                var tgBounds = tg.Bounds;
                var x2 = IntDist(room.Bounds.Left + 1, room.Bounds.Right - 1);
                tg.Bounds.Right = x2;
                tgBounds.Left = x2;
                tg.Bounds.Top = room.Bounds.Bottom + 1;
                tg.Bounds.Bottom = border.Bounds.Top - 1;
            }
            else
            {
                throw new InvalidOperationException();
            }

            var tgb = new Rectangle(tg.Bounds);
            if (tg.IsHorizontal())
            {
                tgb.Top -= 2;
                tgb.Bottom += 2;
            }
            else
            {
                tgb.Left -= 2;
                tgb.Right += 2;
            }

            foreach (var each in room.connectedPassages)
            {
                if (tgb.GetIntersectionWith(each.Bounds) != null)
                    return false;
            }

            foreach (var edge in _edges)
            {
                if (ReferenceEquals(edge.border, border))
                {
                    // 新しく通路を作成
                    room.connectedBorders.Add(border);
                    room.connectedPassages.Add(tg);
                    border.connectedPassages.Add(tg);
                    _passages.Add(tg);

                    // 新しく作成した通路を繋げる
                    var cp = new Passage();
                    // tg was added to the border's list just above, so the span from the leftmost
                    // to the rightmost stub on this border includes it.
                    if (border.IsHorizontal())
                    {
                        var minPassage = border.connectedPassages.MinBy(e => e.Bounds.Left);
                        var maxPassage = border.connectedPassages.MaxBy(e => e.Bounds.Right);
                        cp.Bounds.Left = minPassage.Bounds.Left;
                        cp.Bounds.Right = maxPassage.Bounds.Right;
                        var cpBounds = cp.Bounds;
                        var y = border.Bounds.Top;
                        cp.Bounds.Bottom = y;
                        cpBounds.Top = y;
                    }
                    else
                    {
                        var minPassage = border.connectedPassages.MinBy(e => e.Bounds.Top);
                        var maxPassage = border.connectedPassages.MaxBy(e => e.Bounds.Bottom);
                        var cpBounds = cp.Bounds;
                        var x = border.Bounds.Left;
                        cp.Bounds.Right = x;
                        cpBounds.Left = x;
                        cp.Bounds.Top = minPassage.Bounds.Top;
                        cp.Bounds.Bottom = maxPassage.Bounds.Bottom;
                    }
                    _passages.Add(cp);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// HORIZONTAL means the border is a row splitting top from bottom, VERTICAL a column
        /// splitting left from right, and IMPOSSIBLE stops the split.
        /// </summary>
        private enum DivisionDirection
        {
            HORIZONTAL,
            VERTICAL,
            IMPOSSIBLE,// 不可能
        }

        /// <summary>
        /// A plain value pair used by GetAdjacentRooms: first is the neighbouring room and second
        /// the shared border.
        /// </summary>
        private struct Pair<T, U>
        {
            public T first;
            public U second;
        }
    }

    public class RandomMapGenerator
    {
        /// <summary>
        /// Makes up to 10 maps from the same Random and stops early once a map has exactly
        /// NumberOfRooms rooms. The grid is [Height, Width], indexed [y, x], and the whole grid is
        /// the starting rectangle.
        /// </summary>
        public char[,] GenerateRandomMap(RandomMapParams param, System.Random random)
        {
            var grid = new char[param.Scale.Height, param.Scale.Width];

            var rect = new Rectangle();
            rect.Left = rect.Top = 0;
            rect.Right = param.Scale.Width - 1;
            rect.Bottom = param.Scale.Height - 1;
            var ms = new List<Map>();
            for (var i = 0; i < 10; i++)
            {
                ms.Add(new Map(random));
                // With four rooms or fewer no corridor attempt is skipped, so rooms are dropped as
                // unreachable only when GenerateEdge refuses a pair.
                if (param.NumberOfRooms <= 4)
                {
                    ms.Last().PassageDisappearanceRate = 0;
                }

                ms.Last().Divide(rect, new List<Border>(), param.NumberOfRooms);
                ms.Last().GenerateDegaultPassages();
                ms.Last().ValidateReachability();
                if (ms.Last().GetRoomCount() == param.NumberOfRooms)
                    break;
            }

            // When no attempt hit the target, the map with the most surviving rooms is used.
            var m = ms.MaxBy(e => e.GetRoomCount());
            // DiggingRate is the number of Dig calls, and each call adds at most one stub joined
            // to an existing border corridor.
            for (var i = 0; i < param.DiggingRate; i++) m.Dig();
            m.Fill(grid);
            return grid;
        }
    }
}
