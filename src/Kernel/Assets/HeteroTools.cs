/*
 * Static numeric helpers for weighted selection, normalization and clamping. Sumerdoms splits
 * [0,1] into consecutive intervals sized in proportion to the given weights, and Domfinder returns
 * the index of the first interval containing a parameter, so together they map a value in [0,1] to
 * a weighted index; Normalize rescales in place and Bound clamps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Newtonsoft.Json;
using Rhino;
using Rhino.Geometry;
using RH_IO = Rhino.FileIO;

namespace Heteroptera.Kernel.Assets
{
    internal static class Heterotools
    {
        public static List<object> Diceholder = new List<object> {1, 2, 3, 4, 5, 6};

        #region 区间

        /// <summary>
        /// Example: weights 1, 3 give [0, 0.25] and [0.25, 1].
        /// </summary>
        public static List<Interval> Sumerdoms(List<double> c)
        {
            List<Interval> so = new List<Interval>();
            double all = c.Sum();
            double sum = 0;
            foreach (double d in c)
            {
                double sum1 = sum + d / all;
                so.Add(new Interval(sum, sum1));
                sum = sum1;
            }

            return so;
        }

        /// <summary>
        /// Returns the first match, so a shared endpoint such as 0.25 selects the earlier interval.
        /// </summary>
        public static int Domfinder(List<Interval> x, double y)
        {
            int i = 0;
            while (!x[i].IncludesParameter(y))
                i++;
            return i;
        }

        #endregion

        #region 归一化

        /// <summary>
        /// Overwrites and returns the same list: 2, 4, 6 become 0, 0.5, 1.
        /// </summary>
        public static List<double> Normalize(List<double> n)
        {
            Interval inter = new Interval(n.Min(), n.Max());
            for (int i = 0; i < n.Count; i++)
            {
                n[i] = inter.NormalizedParameterAt(n[i]);
            }

            return n;
        }

        public static List<double> Normalize(List<double> n, double min, double max)
        {
            Interval inter = new Interval(min, max);
            for (int i = 0; i < n.Count; i++)
            {
                n[i] = inter.NormalizedParameterAt(n[i]);
            }

            return n;
        }

        #endregion

        #region 防爆区间 

        public static double Bound(double x, double a, double b)
        {
            if (x > b)
                x = b;
            else if (x < a)
                x = a;

            return x;
        }

        public static double Bound(double x)
        {
            return Bound(x, 0, 1);
        }

        #endregion
    }
}
