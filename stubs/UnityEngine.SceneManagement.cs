// Stand-in for Unity's SceneManager: a load destroys every object not kept, then builds the scene
// with the builder that the host registered under its name (its index is its place in scenes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();

        public static void LoadScene(string name)
        {
            Action build = scenes.First(s => s.name == name).build;
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Engine.DestroyNow(o);
            build();
        }

        public static AsyncOperation LoadSceneAsync(int index)
        {
            LoadScene(scenes[index].name);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone = true;
        public float progress = 1f;
    }
}
