/*
 * Loads the XUnity AutoTranslator core assembly from the game's Managed folder at start-up and
 * runs its static loader through reflection. Awake finds the folder and DLL, installs a resolver
 * so the core's dependencies load from that folder, then picks a loader method and invokes it with
 * arguments built from each parameter's type. Failures are logged and end start-up without
 * throwing.
 */
using System;
using System.IO;
using BepInEx;
using BepInEx.Logging;
using UnityEngine;

namespace MagatsubaraiFont
{
    [BepInPlugin("com.mgs.font", "MagatsubaraiFont", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        private void Awake()
        {
            try
            {
                // The Managed folder sits under the directory above the BepInEx root; GetFullPath
                // removes the ".." so logged paths are absolute.
                string managed = Path.Combine(Paths.BepInExRootPath, "..", "Magatsubarai_Data", "Managed");
                managed = Path.GetFullPath(managed);
                string coreDll = Path.Combine(managed, "XUnity.AutoTranslator.Plugin.Core.dll");
                if (!File.Exists(coreDll))
                {
                    Logger.LogError("XUnity.AutoTranslator.Plugin.Core.dll not found: " + coreDll);
                    return;
                }
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                {
                    string name = new System.Reflection.AssemblyName(e.Name).Name + ".dll";
                    string dependencyDll = Path.Combine(managed, name);
                    return File.Exists(dependencyDll) ? System.Reflection.Assembly.LoadFrom(dependencyDll) : null;
                };
                var asm = System.Reflection.Assembly.LoadFrom(coreDll);
                var loaderType = asm.GetType("XUnity.AutoTranslator.Plugin.Core.PluginLoader");
                if (loaderType == null) { Logger.LogError("PluginLoader type not found"); return; }
                // A parameterless LoadWithConfig is preferred, then a parameterless Load; the loop
                // below takes the first static Load of any signature.
                var loadMethod = loaderType.GetMethod("LoadWithConfig", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static, null, Type.EmptyTypes, null)
                              ?? loaderType.GetMethod("Load", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static, null, Type.EmptyTypes, null);
                if (loadMethod == null)
                {
                    foreach (var m in loaderType.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
                        if (m.Name == "Load" && m.IsStatic) { loadMethod = m; break; }
                }
                if (loadMethod == null) { Logger.LogError("No Load method on PluginLoader"); return; }
                var prms = loadMethod.GetParameters();
                var args = new object[prms.Length];
                for (int i = 0; i < prms.Length; i++)
                {
                    var t = prms[i].ParameterType;
                    // Every string parameter gets the Config.ini path under the game root, bools
                    // get false, anything else null.
                    if (t == typeof(string)) args[i] = Path.Combine(Paths.GameRootPath, "AutoTranslator", "Config.ini");
                    else if (t == typeof(bool)) args[i] = false;
                    else args[i] = null;
                }
                loadMethod.Invoke(null, args);
                Logger.LogInfo("XUnity AutoTranslator Load invoked via " + loadMethod.Name);
            }
            catch (Exception ex)
            {
                // Keeps a load or reflection error from escaping Awake.
                Logger.LogError(ex.ToString());
            }
        }
    }
}
