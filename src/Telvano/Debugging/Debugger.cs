/*
 * Writes tagged log lines, such as "[FPS] 60 FPS", through Debug.Log.
 */
using UnityEngine;

namespace Telvano.Debugging
{
    public static class Debugger
    {
        public static void Log(string tag, string message)
        {
            Debug.Log("[" + tag + "] " + message);
        }
    }
}
