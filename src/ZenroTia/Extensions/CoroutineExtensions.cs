/*
 * Stops a coroutine on the given behaviour, and does nothing when the handle is null.
 */
using UnityEngine;

namespace ZenroTia.Extensions
{
    public static class CoroutineExtensions
    {
        public static void Stop(this Coroutine routine, MonoBehaviour mono)
        {
            if (routine != null)
                mono.StopCoroutine(routine);
        }

        public static void StopIfNotNull(this Coroutine routine, MonoBehaviour mono)
        {
            routine.Stop(mono);
        }
    }
}
