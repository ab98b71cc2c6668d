/*
 * A Unity component whose Awake hook is empty, so attaching it has no effect.
 */
using UnityEngine;

namespace BrateVo.DotRike.Game
{
    public class DiagnosticsBehaviour : MonoBehaviour
    {
        void Awake()
        {
        }
    }
}
