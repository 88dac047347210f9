// Stand-in for Grasshopper's component server and plug-in loading: priorities, assembly info,
// category icons, and every object type an assembly offers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel
{
    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => "";
        public virtual Bitmap Icon => null;
        public virtual Bitmap AssemblyIcon => Icon;
        public virtual string Description => "";
        public virtual string Version => "";
        public virtual string AssemblyName => Name;
        public virtual string AssemblyVersion => Version;
        public virtual string AssemblyDescription => Description;
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => "";
        public virtual string AuthorContact => "";
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    public class GH_ComponentServer
    {
        private readonly Dictionary<Guid, Type> _types = new Dictionary<Guid, Type>();

        public Dictionary<string, Bitmap> CategoryIcons { get; } = new Dictionary<string, Bitmap>();
        public List<GH_AssemblyInfo> Libraries { get; } = new List<GH_AssemblyInfo>();
        /// <summary>One instance of every object type loaded, in load order.</summary>
        public List<IGH_DocumentObject> ObjectProxies { get; } = new List<IGH_DocumentObject>();
        /// <summary>The graph types (for the Graph Mapper) of the assemblies loaded.</summary>
        public List<Type> GraphTypes { get; } = new List<Type>();

        public void AddCategoryIcon(string category, Bitmap icon) => CategoryIcons[category] = icon;

        /// <summary>
        /// Loads an assembly as the host does: its priorities first (an Abort stops the load), then
        /// its assembly info and every public concrete document object with a parameterless constructor.
        /// Returns the objects it added.
        /// </summary>
        public List<IGH_DocumentObject> LoadAssembly(Assembly assembly)
        {
            var types = assembly.GetTypes();
            foreach (var t in types.Where(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t) && !t.IsAbstract))
                if (((GH_AssemblyPriority)Activator.CreateInstance(t)).PriorityLoad() == GH_LoadingInstruction.Abort)
                    return new List<IGH_DocumentObject>();
            foreach (var t in types.Where(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t) && !t.IsAbstract))
                Libraries.Add((GH_AssemblyInfo)Activator.CreateInstance(t));
            var added = new List<IGH_DocumentObject>();
            foreach (var t in types.Where(t => t.IsPublic && !t.IsAbstract && typeof(IGH_DocumentObject).IsAssignableFrom(t)
                                               && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var o = (IGH_DocumentObject)Activator.CreateInstance(t);
                if (_types.ContainsKey(o.ComponentGuid)) continue;
                _types[o.ComponentGuid] = t;
                added.Add(o);
            }
            ObjectProxies.AddRange(added);
            GraphTypes.AddRange(types.Where(t => t.IsPublic && !t.IsAbstract && typeof(Graphs.GH_AbstractGraph).IsAssignableFrom(t)
                                                 && t.GetConstructor(Type.EmptyTypes) != null));
            return added;
        }

        public IGH_DocumentObject EmitObject(Guid id) =>
            _types.TryGetValue(id, out var t) ? (IGH_DocumentObject)Activator.CreateInstance(t) : null;
    }
}

namespace Grasshopper
{
    public static class Instances
    {
        public static GH_ComponentServer ComponentServer { get; } = new GH_ComponentServer();
        public static GH_DocumentServer DocumentServer { get; } = new GH_DocumentServer();
        public static GUI.GH_DocumentEditor DocumentEditor { get; } = new GUI.GH_DocumentEditor();
        public static GH_Canvas ActiveCanvas { get; set; }
    }
}

namespace Grasshopper.Kernel
{
    /// <summary>The open documents' server: it tells listeners when the host closes a document.</summary>
    public class GH_DocumentServer
    {
        public delegate void DocumentRemovedEventHandler(GH_DocumentServer sender, GH_Document doc);
        public event DocumentRemovedEventHandler DocumentRemoved;

        public void RemoveDocument(GH_Document doc) => DocumentRemoved?.Invoke(this, doc);
    }
}

namespace Grasshopper.GUI
{
    /// <summary>The editor window: it shows the document on the active canvas.</summary>
    public class GH_DocumentEditor
    {
        public Kernel.GH_Document Document => Instances.ActiveCanvas?.Document;
    }
}
