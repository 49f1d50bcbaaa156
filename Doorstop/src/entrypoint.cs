/*
 * Finds a plugin core assembly in a "Managed" data folder, loads it and runs one parameterless
 * static initializer found by reflection. It looks under the app domain base directory first, then
 * beside the executing assembly. A fixed list of type and method names is searched in order, and
 * only the first match is invoked. Any exception is caught.
 */
using System;
using System.IO;
using System.Reflection;

namespace Doorstop
{
    public static class Entrypoint
    {
        public static void Start()
        {
            try
            {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                string pluginCoreDll = Path.Combine(baseDir, "Magatsubarai_Data", "Managed", "XUnity.AutoTranslator.Plugin.Core.dll");

                if (!File.Exists(pluginCoreDll))
                {
                    // The second search root; the ?? keeps baseDir if no directory can be taken
                    // from the assembly location.
                    string executingDllDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? baseDir;
                    pluginCoreDll = Path.Combine(executingDllDir, "Magatsubarai_Data", "Managed", "XUnity.AutoTranslator.Plugin.Core.dll");
                }

                if (!File.Exists(pluginCoreDll))
                {
                    // No plugin at either path, so it returns with nothing loaded.
                    return;
                }

                Assembly pluginCore = Assembly.LoadFrom(pluginCoreDll);
                Type loaderType = pluginCore.GetType("XUnity.AutoTranslator.Plugin.Core.PluginLoader");

                if (loaderType != null)
                {
                    MethodInfo initialize = loaderType.GetMethod("Initialize", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                    // Invoking with null arguments needs a method that has no parameters.
                    if (initialize != null && initialize.GetParameters().Length == 0)
                    {
                        initialize.Invoke(null, null);
                        return;
                    }
                }

                // PluginLoader appears again so that EnsureInitialized and Awake are still tried
                // on it.
                string[] candidateTypes = new string[]
                {
                    "XUnity.AutoTranslator.Plugin.Core.PluginLoader",
                    "XUnity.AutoTranslator.Plugin.Core.AutoTranslator",
                    "XUnity.AutoTranslator.Plugin.Core.Initializer"
                };

                foreach (string typeName in candidateTypes)
                {
                    Type type = pluginCore.GetType(typeName);
                    if (type == null)
                    {
                        continue;
                    }

                    string[] methodNames = new string[] { "Initialize", "EnsureInitialized", "Awake" };
                    // The order sets priority: a type with both Initialize and Awake only has
                    // Initialize run.
                    foreach (string methodName in methodNames)
                    {
                        MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                        if (method != null && method.GetParameters().Length == 0)
                        {
                            method.Invoke(null, null);
                            return;
                        }
                    }
                }
            }
            catch
            {
                // Swallow all exceptions, doorstop must not crash the host process
            }
        }
    }
}
