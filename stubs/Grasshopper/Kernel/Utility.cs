// Stand-in for Grasshopper's reflection helpers that set properties on objects of other assemblies.
using System;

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
    }
}
