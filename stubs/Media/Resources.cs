// Stand-in for Unity's Resources, used to run the game's scripts off the engine: assets are files
// in the Resources folder beside the running assembly (PNG as Texture2D, WAV as AudioClip).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T).IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                Texture2D tex = Texture2D.FromPngFile(file + ".png");
                tex.name = Path.GetFileName(path);
                return tex as T;
            }
            if (typeof(T).IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
                return AudioClip.FromWavFile(file + ".wav") as T;
            return null;
        }
    }
}
