/*
 * Tracks which character stands on each cell of a 128 by 128 grid, where a quad character covers
 * the 2 by 2 block whose top-left cell is the given location. _map holds a stamp and _characterMap
 * a reference for each cell, and a cell counts as occupied only while its stamp equals _uid, so
 * Reset empties the grid by changing _uid alone. Move clears the source footprint, then places the
 * character again through Occupy.
 */
using System.Linq;

namespace InGame
{
    public class CharacterMap
    {
        const int Size = 128;
        int _uid;
        int[,] _map = new int[Size, Size];
        CharacterBase[,] _characterMap = new CharacterBase[Size, Size];

        /// <summary>
        /// For a quad, the cells Row to Row + 1 by Col to Col + 1 are written, so the top-left cell
        /// must be at most Size - 2 on both axes.
        /// </summary>
        void SetMap(Loc loc, int value, bool isQuad)
        {
            if (isQuad)
            {
                _map[loc.Row, loc.Col] = value;
                _map[loc.Row + 1, loc.Col] = value;
                _map[loc.Row, loc.Col + 1] = value;
                _map[loc.Row + 1, loc.Col + 1] = value;
            }
            else
            {
                _map[loc.Row, loc.Col] = value;
            }
        }

        void SetCharacterMap(Loc loc, CharacterBase character, bool isQuad)
        {
            if (isQuad)
            {
                _characterMap[loc.Row, loc.Col] = character;
                _characterMap[loc.Row + 1, loc.Col] = character;
                _characterMap[loc.Row, loc.Col + 1] = character;
                _characterMap[loc.Row + 1, loc.Col + 1] = character;
            }
            else
            {
                _characterMap[loc.Row, loc.Col] = character;
            }
        }

        public void Reset()
        {
            _uid++;
        }

        /// <summary>
        /// _characterMap keeps stale references after Reset, so only an occupied cell's entry is
        /// meaningful.
        /// </summary>
        public CharacterBase GetCharacter(Loc loc)
        {
            Assert.IsTrue(IsOccupied(loc));

            return _characterMap[loc.Row, loc.Col];
        }

        public bool IsOccupied(Loc loc)
        {
            return _map[loc.Row, loc.Col] == _uid;
        }

        public bool IsOccupiedQuadAny(Loc loc)
        {
            return loc.Quad().Any(e => IsOccupied(e));
        }

        /// <summary>
        /// Returns true when every quad cell is free or already held by this character, so a quad
        /// can test a spot that overlaps its own.
        /// </summary>
        public bool CanOccupyQuad(Loc loc, CharacterBase character)
        {

            Assert.IsTrue(character.IsQuad);

            if (loc.Quad().Any(e => IsOccupied(e) &&
                                    GetCharacter(e) != character))
            {
                // 違うキャラがいるので占有できない
                return false;
            }

            // 空いているか自分自身なので占有できる
            return true;
        }

        public bool IsOccupiedQuad(Loc loc, CharacterBase character)
        {
            var charaList = loc.Quad();

            if (charaList.All(e => IsOccupied(e)))
            {
                return charaList.All(e => _characterMap[e.Row, e.Col] == character);
            }

            return false;
        }


        public void Occupy(Loc loc, CharacterBase character)
        {
            Assert.IsFalse(IsOccupied(loc));

            // 自身は上の行でチェックされている
            if (character.IsQuad)
            {
                Assert.IsFalse(IsOccupiedQuadAny(loc));
            }

            SetMap(loc, _uid, character.IsQuad);
            SetCharacterMap(loc, character, character.IsQuad);
        }

        public void Move(Loc fm, Loc to, CharacterBase character)
        {
            Assert.IsTrue(IsOccupied(fm));

            Assert.IsTrue(_characterMap[fm.Row, fm.Col] == character);

            // Clearing the source first lets a quad shift by one cell onto a block that overlaps
            // its old one without failing the asserts in Occupy.
            SetMap(fm, 0, character.IsQuad);
            SetCharacterMap(fm, null, character.IsQuad);

            Occupy(to, character);
        }
    }
}
