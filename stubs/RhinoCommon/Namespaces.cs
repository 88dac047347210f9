// Stand-in for RhinoCommon namespaces that the plug-in's using directives name but whose types it
// does not call: each holds one internal marker so that the namespace exists.
namespace Rhino.DocObjects.Tables { internal static class NamespaceMarker { } }
namespace Rhino.UI { internal static class NamespaceMarker { } }
namespace Rhino.UI.Gumball { internal static class NamespaceMarker { } }
namespace Rhino.UI.Controls { internal static class NamespaceMarker { } }
// A using static names this class; nothing calls it.
namespace Rhino.Render.ChangeQueue { public class Light { } }
