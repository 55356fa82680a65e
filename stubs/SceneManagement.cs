// Stand-in for the Unity engine's scene loading: a scene's objects give way to those of the scene
// loaded, which the start builds in code.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public static class SceneManager
    {
        // The start's builder of the scene of each index.
        public static Action<int> build;
        static AsyncOperation pending;
        static int pendingScene, requested;

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = null;
            foreach (var o in Engine.objects.Where(o => o.transform.parent == null).ToList())
                Engine.Kill(o);
            build(sceneBuildIndex);
        }

        // Done at the end of the next frame.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            (pending, pendingScene, requested) = (new AsyncOperation(), sceneBuildIndex, Engine.frameCount);
            return pending;
        }

        internal static void EndOfFrame()
        {
            if (pending == null || requested >= Engine.frameCount)
                return;
            var done = pending;
            LoadScene(pendingScene);
            done.isDone = true;
        }
    }
}
