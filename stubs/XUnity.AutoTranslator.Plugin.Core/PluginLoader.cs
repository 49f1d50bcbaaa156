// Stand-in for the translator's core library: only the members that the plugin and the Doorstop entrypoint call.
using System;

namespace XUnity.AutoTranslator.Plugin.Core
{
    public static class PluginLoader
    {
        public static void Load(string configPath, bool forceReinitialize)
        {
            Console.WriteLine("XUnity AutoTranslator stand-in loaded with config " + configPath + ", forceReinitialize " + forceReinitialize);
        }

        public static void Initialize()
        {
            Console.WriteLine("XUnity AutoTranslator stand-in initialized");
        }
    }
}
