/*
 * Supplies shared helpers for the components: Sumerdoms splits [0, 1] into consecutive intervals
 * sized by each value's share of the total, and Domfinder maps a parameter back to the index of
 * its interval.
 */
using System.Linq;
using Rhino.Geometry;
using System.Collections.Generic;

/// <summary>
/// The Heterotools class is used as a central toolkit for other components within this package
/// </summary>
namespace Heteroptera
{
  internal static class Heterotools
  {
    #region helper methods

    /// <summary>
    /// For c = {1, 3} the total is 4, giving [0, 0.25] and [0.25, 1]; each interval starts where
    /// the previous one ended.
    /// </summary>
    public static List<Interval> Sumerdoms(List<double> c)
    {
      var sd = new List<Interval>();
      var l = c.Sum();
      var cs = (double)0;
      foreach (var ce in c)
      {
        var ns = cs + ce / l;
        sd.Add(new Interval(cs, ns));
        cs = ns;
      }
      return sd;

    }

    //find an interval containing the parameter in order to choose a component correspondingly
    public static int Domfinder(List<Interval> x, double y)
    {
      // Scans in list order and returns the first interval that includes y.
      var i = 0;
      while (!x[i].IncludesParameter(y)) i++;
      return i;
    }

    /// <summary>
    /// Rescales in place between the list's own minimum and maximum, so {2, 4, 6} becomes {0, 0.5,
    /// 1}; the same list object is returned.
    /// </summary>
    public static List<double> Normalize(this List<double> n)
    {
      var o = new Interval(n.Min(), n.Max());
      for (var i = 0; i < n.Count; i++)
        n[i] = o.NormalizedParameterAt(n[i]);

      return n;
    }

    public static List<double> Normalize(this List<double> n, double min, double max)
    {
      var o = new Interval(min, max);
      for (var i = 0; i < n.Count; i++)
        n[i] = o.NormalizedParameterAt(n[i]);

      return n;
    }

    public static double Bound(double x, double a, double b)
    {
      if (x > b) x = b;
      else if (x < a) x = a;
      return x;
    }

    public static double Bound(this double x)
    {
      return Bound(x, 0, 1);
    }

    public static List<object> Diceholder = new List<object> { 1, 2, 3, 4, 5, 6 };

    public static void ForEach<T>(this IEnumerable<T> items, System.Action<T> action)
    {
      foreach (var item in items) action(item);
    }
    #endregion
  }
}
