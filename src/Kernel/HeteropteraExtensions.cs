using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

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

        /// <summary>The branches of a tree in path order, each as an array of its values.</summary>
        public static int[][] ToMatrix(this GH_Structure<GH_Integer> tree) => tree.Branches.Select(b => b.Select(i => i.Value).ToArray()).ToArray();
        public static Point3d[][] ToMatrix(this GH_Structure<GH_Point> tree) => tree.Branches.Select(b => b.Select(i => i.Value).ToArray()).ToArray();

        /// <summary>The index of the first item with the largest key.</summary>
        public static int MaxIndex<T>(this IList<T> items, Func<T, int> key)
        {
            var best = 0;
            for (var i = 1; i < items.Count; i++)
                if (key(items[i]) > key(items[best])) best = i;
            return best;
        }

        public static string Join<T>(this IEnumerable<T> items, string separator) => string.Join(separator, items);
        public static string JoinToString<T>(this IEnumerable<T> items, string separator) => items.Join(separator);

        /// <summary>The point with each coordinate rounded to the given number of decimals.</summary>
        public static Point3d Round(this Point3d p, double decimals) =>
            new Point3d(Math.Round(p.X, (int)decimals), Math.Round(p.Y, (int)decimals), Math.Round(p.Z, (int)decimals));
    }
}
