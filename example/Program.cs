// The example host: does Grasshopper's part of loading the plug-in, then lists what it registers or
// runs a definition file and prints every object's outputs.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper;
using Grasshopper.Kernel;

namespace Example
{
    public static class Host
    {
        private static System.Collections.Generic.List<IGH_DocumentObject> _plugin;

        /// <summary>The plug-in's objects, loaded once: Grasshopper's own parameters first, then the plug-in.</summary>
        public static System.Collections.Generic.List<IGH_DocumentObject> Load()
        {
            // The lock keeps concurrent callers from loading the assemblies twice.
            lock (typeof(Host))
            {
                if (_plugin != null) return _plugin;
                // Grasshopper's own assembly is loaded before the plug-in's.
                Instances.ComponentServer.LoadAssembly(typeof(GH_Document).Assembly);
                var dir = AppDomain.CurrentDomain.BaseDirectory;
                // The plug-in is loaded from the executable's directory, not from the working
                // directory. Only its objects are returned, so "list" prints just those.
                _plugin = Instances.ComponentServer.LoadAssembly(Assembly.LoadFrom(Path.Combine(dir, "Heteroptera.dll")));
                return _plugin;
            }
        }

        /// <summary>
        /// Exit codes: 0 success, 1 an error in the definition, 2 wrong arguments. Other exceptions
        /// are not caught here.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                if (args.Length == 1 && args[0] == "list")
                {
                    foreach (var o in Load().OrderBy(o => o.Category).ThenBy(o => o.SubCategory).ThenBy(o => o.Exposure).ThenBy(o => o.Name))
                        Console.WriteLine($"{o.Category}\t{o.SubCategory}\t{o.Exposure}\t{o.Name}\t{o.NickName}\t{o.ComponentGuid}");
                    return 0;
                }
                if (args.Length == 2 && args[0] == "run")
                {
                    Load();
                    // Files named by the definition (renders, saves, opens) resolve against the
                    // definition file's own directory.
                    var definition = new Definition(File.ReadAllText(args[1]), Path.GetDirectoryName(Path.GetFullPath(args[1])));
                    definition.Run(Console.Out);
                    return 0;
                }
                Console.Error.WriteLine("usage: Example.exe list | run FILE.json");
                return 2;
            }
            catch (DefinitionException e)
            {
                Console.Error.WriteLine("error: " + e.Message);
                return 1;
            }
        }
    }

    public class DefinitionException : Exception
    {
        public DefinitionException(string message) : base(message) { }
    }
}
