// Stand-in for the game with Unity, BepInEx and the Doorstop injector: it starts the parts installed in a game folder as those hosts do.
using System;
using System.IO;
using System.Reflection;
using BepInEx;

namespace Game
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string game = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "SampleGame"));
            string doorstop = Path.Combine(game, "Doorstop.dll");
            if (File.Exists(doorstop))
            {
                Assembly.LoadFrom(doorstop).GetType("Doorstop.Entrypoint").GetMethod("Start").Invoke(null, null);
            }

            Paths.GameRootPath = game;
            Paths.BepInExRootPath = Path.Combine(game, "BepInEx");
            // Only .dll files directly in plugins are loaded, whereas BepInEx also searches its
            // subfolders.
            foreach (string dll in Directory.GetFiles(Path.Combine(Paths.BepInExRootPath, "plugins"), "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(dll).GetTypes())
                {
                    if (type.IsAbstract || !type.IsSubclassOf(typeof(BaseUnityPlugin)))
                    {
                        continue;
                    }
                    object plugin = Activator.CreateInstance(type);
                    type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(plugin, null);
                }
            }
        }
    }
}
