/*
 * Starts an enumerator on MainSystem as a Unity coroutine when constructed, and sets IsFinished
 * once it completes so code that is not a coroutine can poll for completion. DoCallWaitForSeconds
 * runs a callback after a delay.
 */
using System.Collections;
using UnityEngine;

namespace InGame
{
    public class CoroutineWrapper
    {
        public CoroutineWrapper(IEnumerator g, MainSystem sys)
        {
            sys.StartCoroutine(Run(g));
        }

        public bool IsFinished { get; private set; }

        IEnumerator Run(IEnumerator g)
        {
            // Yielding the enumerator makes Unity run it to the end before the flag is set.
            yield return g;
            IsFinished = true;
        }

        public static IEnumerator DoCallWaitForSeconds(float seconds, System.Action act)
        {
            yield return new WaitForSeconds(seconds);
            act();
        }
    }
}
