using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace Heteroptera.Kernel
{
    public static class HeteropteraExtensions
    {
        public static string[] GetNames<TEnum>() where TEnum : Enum => Enum.GetNames(typeof(TEnum));

        /// <summary>Names the values 0 to n-1 of an integer parameter.</summary>
        public static void Fill(this Param_Integer param, string[] names)
        {
            for (var i = 0; i < names.Length; i++) param.AddNamedValue(names[i], i);
        }

        /// <summary>Names an integer parameter's values after an enum's members, in order.</summary>
        public static void Fill<TEnum>(this IGH_Param param) where TEnum : Enum => (param as Param_Integer)?.Fill(GetNames<TEnum>());
    }
}
