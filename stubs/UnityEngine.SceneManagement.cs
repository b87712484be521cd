// A stand-in for Unity's UnityEngine.SceneManagement, not the engine: loading a scene prints its name and
// unloads the current one; what the next scene holds is the caller's part.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine($"SceneManager.LoadScene: {sceneName}");
            // Unlike Unity, unloads at once, not next frame.
            foreach (var gameObject in GameObject.scene.ToList()) gameObject.Kill();
            GameObject.scene.Clear();
        }
    }
}
