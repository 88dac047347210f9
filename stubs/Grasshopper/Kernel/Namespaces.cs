// Stand-in for Grasshopper namespaces that the plug-in's using directives name but whose types it
// does not call: each holds one internal marker so that the namespace exists.
namespace Grasshopper.Kernel.Expressions { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.Canvas.Interaction { internal static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Undo.Actions { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.HTML5 { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.Canvas.TooltipSystem { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.Canvas.Snapping { internal static class NamespaceMarker { } }
