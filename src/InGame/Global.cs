/*
 * Holds one static Transform shared across the game, null until it is assigned.
 */
using UnityEngine;

namespace InGame
{
    public static class Global
    {
        public static Transform SpriteStudioView = null;
    }
}
