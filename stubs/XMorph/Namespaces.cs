// Stand-in for the morph library's namespaces that the plug-in's using directives name but whose
// types it does not call: each holds one internal marker so that the namespace exists.
namespace XformComponents.XformCode.Componentry { internal static class NamespaceMarker { } }
namespace Xform { internal static class NamespaceMarker { } }
