// Stand-in for Unity's MonoBehaviour, coroutines and Invoke, which can't be had here. The stand-in
// engine (Engine.cs) calls the messages and resumes the coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine, null);
        }

        public void StartCoroutine(string methodName)
        {
            Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopRoutines(routine => routine.owner == this && routine.method == methodName);
        }

        // Runs as a coroutine, so switching the object off cancels it.
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeAfter(methodName, time));
        }

        private IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly long millis;

        public WaitForSeconds(float seconds)
        {
            millis = (long)System.Math.Round(seconds * 1000);
        }
    }

    public class WaitForEndOfFrame
    {
    }
}
