// Stand-in of the Unity engine, not Unity itself: loading a scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: the scenes of the build, each a builder of its objects.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Removes the scene's objects and builds the scene registered under that name.</summary>
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.Unload();
            PlayerLoop.loading = true;
            try
            {
                scenes[sceneName]();
            }
            finally
            {
                PlayerLoop.loading = false;
            }
            foreach(GameObject root in GameObject.all.Where(o => o.transform.parent is null).ToList())
            {
                PlayerLoop.Wake(root);
            }
        }
    }
}
