// Stand-in for the Unity engine (not Unity itself): the host's part, which the Unity player plays
// and the stand-in's own: run one frame, register an asset for Resources.Load, empty the scene.
namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Time advances by 1/targetFrameRate (1/60 when unset); then Start and Update, due
        /// coroutines and playing audio.
        /// </summary>
        public static void RunFrame()
        {
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.Now += Time.deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in ActiveComponents<MonoBehaviour>())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviour.Call("Update");
            }
            foreach (MonoBehaviour behaviour in ActiveComponents<MonoBehaviour>())
            {
                behaviour.RunDueCoroutines();
            }
            foreach (AudioSource source in ActiveComponents<AudioSource>())
            {
                source.Advance(Time.deltaTime);
            }
        }

        public static void RunSeconds(float seconds)
        {
            for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end - 1e-4f;)
            {
                RunFrame();
            }
        }

        public static void RegisterAsset(string path, Object asset)
        {
            Resources.Assets[path] = asset;
        }

        public static void ClearScene()
        {
            foreach (GameObject gameObject in GameObject.Scene.ToArray())
            {
                if (gameObject.transform.parent == null) Object.DestroyImmediate(gameObject);
            }
        }

        private static System.Collections.Generic.List<T> ActiveComponents<T>() where T : Component
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (GameObject gameObject in GameObject.Scene.ToArray())
            {
                if (!gameObject.activeInHierarchy) continue;
                foreach (Component component in gameObject.Components)
                {
                    if (component is T match) found.Add(match);
                }
            }
            return found;
        }
    }
}
