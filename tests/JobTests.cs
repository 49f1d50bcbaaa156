using System;
using System.IO;
using System.Reflection;
using BepInEx;
using Xunit;

namespace Tests
{
    // One class, so that the tests that take Console.Out never run at the same time.
    public class JobTests
    {
        private static string Output(Action action)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // This runs in finally, so an action that throws does not leave later tests
                // writing into this buffer.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        // The host's part: BepInEx sets the paths and creates the plugin, Unity calls its Awake.
        private static string AwakePlugin(string game)
        {
            Paths.GameRootPath = game;
            Paths.BepInExRootPath = Path.Combine(game, "BepInEx");
            var plugin = new MagatsubaraiFont.Plugin();
            return Output(() => typeof(MagatsubaraiFont.Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null));
        }

        [Fact]
        public void PluginLoadsTranslatorWithGameConfig()
        {
            string game = AppContext.BaseDirectory;
            string output = AwakePlugin(game);
            Assert.Contains("loaded with config " + Path.Combine(game, "AutoTranslator", "Config.ini") + ", forceReinitialize False", output);
            Assert.Contains("[Info:MagatsubaraiFont] XUnity AutoTranslator Load invoked via Load", output);
        }

        [Fact]
        public void PluginLogsMissingTranslator()
        {
            // A new empty temp folder holds no translator DLL, so the plugin has to report it as
            // missing.
            string game = Directory.CreateTempSubdirectory().FullName;
            string output = AwakePlugin(game);
            Assert.Contains("[Error:MagatsubaraiFont] XUnity.AutoTranslator.Plugin.Core.dll not found: " + Path.Combine(game, "Magatsubarai_Data", "Managed", "XUnity.AutoTranslator.Plugin.Core.dll"), output);
        }

        [Fact]
        public void DoorstopStartInitializesTranslator()
        {
            Assert.Contains("XUnity AutoTranslator stand-in initialized", Output(Doorstop.Entrypoint.Start));
        }
    }
}
