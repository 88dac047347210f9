// Stand-in for Grasshopper's reflection helpers that set properties on, and call methods of, objects of
// other assemblies.
using System;
using System.Linq;

namespace Grasshopper
{
    public static class Utility
    {
        public static bool InvokeSetter(object target, string propertyName, object value)
        {
            var p = target?.GetType().GetProperty(propertyName);
            if (p == null || !p.CanWrite) return false;
            p.SetValue(target, Convert.ChangeType(value, p.PropertyType));
            return true;
        }

        public static bool InvokeMethod(object target, string methodName, params object[] arguments)
        {
            var m = target?.GetType().GetMethod(methodName, arguments.Select(a => a.GetType()).ToArray());
            if (m == null) return false;
            m.Invoke(target, arguments);
            return true;
        }
    }
}
