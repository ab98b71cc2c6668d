/*
 * Holds a finished map: the character grid, its rooms and the stairs location, with row and column
 * counts read from the grid and a read-only cell indexer.
 */
namespace InGame {
    /// <summary>
    /// 仕様: doc/ダンジョンとミニマップ.md 等を参照
    /// </summary>
    public class MapData {
        public MapData(char[,] mapData, Room[] rooms, Loc stairsLoc) {
            Data = mapData;
            Rooms = rooms;
            StairsLoc = stairsLoc;
        }

        public char[,] Data { get; private set; }
        public int Rows { get { return Data.GetLength(0); } }
        public int Cols { get { return Data.GetLength(1); } }
        public Room[] Rooms { get; private set; }
        public Loc StairsLoc { get; private set; }
        public char this[int row, int col] { get { return Data[row, col]; } }
    }
}
