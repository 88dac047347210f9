// Stand-in for Grasshopper namespaces that the plug-in's using directives name but whose types it
// does not call: each holds one internal marker so that the namespace exists.
namespace Grasshopper.Kernel.Expressions { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.Canvas.Interaction { internal static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Undo.Actions { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.HTML5 { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.Canvas.TooltipSystem { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.Canvas.Snapping { internal static class NamespaceMarker { } }
namespace Grasshopper.Documentation { internal static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Extensions { internal static class NamespaceMarker { } }
namespace Grasshopper.Special { internal static class NamespaceMarker { } }
namespace Grasshopper.GUI.Ribbon.Elements { internal static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Types.Transforms { internal static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Types.Transforms.Morph { internal static class NamespaceMarker { } }
