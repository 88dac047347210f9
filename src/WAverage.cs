/*
 * Blends a sequence of values of one type into their weighted average, using weights fixed at
 * construction. The scalar overloads pair each weight with a value through Zip, multiply and sum.
 * Composite overloads split each value into parts, average each part through the scalar, point or
 * plane overloads, and rebuild the result. The curve, surface and mesh overloads copy the first
 * input and replace its points with averages of the matching points of all inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;

namespace Heteroptera
{
  /// <summary>
  /// A computation class that performs Weighted Average calculations.
  /// </summary>
  public class WAverage
  {
    private List<double> Weights;

    public WAverage(IEnumerable<double> w)
    {
      // Weights are divided by their sum so they total 1; {1, 3} becomes {0.25, 0.75}.
      double s = w.Sum();
      Weights = w.Select(i => i / s).ToList();
    }

    /// <summary>
    /// Zip stops at the shorter sequence, so extra values or extra weights are ignored.
    /// </summary>
    public double Call(IEnumerable<double> v) => Weights.Zip(v, (w, k) => w * k).Sum();
    /// <summary>
    /// The cast truncates toward zero, so 2.7 becomes 2.
    /// </summary>
    public int Call(IEnumerable<int> v) => (int) Weights.Zip(v, (w, k) => w * k).Sum();
    /// <summary>
    /// Serves the color channels: the sum is rounded to the nearest integer and clamped to 0..255.
    /// </summary>
    private int Call(IEnumerable<byte> v) => Math.Min(Math.Max(Convert.ToInt32(Weights.Zip(v, (w, k) => w * k).Sum()),0),255);
    public float Call(IEnumerable<float> v) => (float)Weights.Zip(v, (double w, float k) => w * k).Sum();
    public Vector3d Call(IEnumerable<Vector3d> vs)
    {
      var vl = new RadioVectorList(vs);
      return vl.WeightedAverage(this).ToVector3d();
    }

    public Point3d Call (IEnumerable<Point3d> ps) => 
      new Point3d(Call(ps.Select(i => i.X)), Call(ps.Select(i => i.Y)), Call(ps.Select(i => i.Z)));

    private Point3f Call(IEnumerable<Point3f> ps) =>
      new Point3f(Call(ps.Select(i => i.X)), Call(ps.Select(i => i.Y)), Call(ps.Select(i => i.Z)));

    public Plane Call(IEnumerable<Plane> v) => 
      new Plane(Call(v.Select(i => i.Origin)), Call(v.Select(i => i.XAxis)), Call(v.Select(i => i.YAxis)));

    public Interval Call(IEnumerable<Interval> v) => 
      new Interval(Call(v.Select(i => i.T0)), Call(v.Select(i => i.T1)));

    public Circle Call(IEnumerable<Circle> v) => 
      new Circle(Call(v.Select(i => i.Plane)), Call(v.Select(i => i.Radius)));

    /// <summary>
    /// Each channel goes through the byte overload.
    /// </summary>
    public System.Drawing.Color Call(IEnumerable<System.Drawing.Color> v) => 
      System.Drawing.Color.FromArgb(Call(v.Select(i => i.A)), Call(v.Select(i => i.R)), Call(v.Select(i => i.G)),
        Call(v.Select(i => i.B)));

    public Complex Call(IEnumerable<Complex> v) => new Complex(Call(v.Select(i => i.Real)), Call(v.Select(i => i.Imaginary)));

    public Line Call(IEnumerable<Line> v) => new Line(Call(v.Select(i => i.From)), Call(v.Select(i =>  i.To)));

    public Rectangle3d Call(IEnumerable<Rectangle3d> v) => 
      new Rectangle3d(Call(v.Select(i => i.Plane)), Call(v.Select(i =>  i.X)), Call(v.Select(i => i.Y)));

    public UVInterval Call(IEnumerable<UVInterval> v) => 
      new UVInterval(Call(v.Select(i =>  i.U)), Call(v.Select(i => i.V)));

    public Arc Call(IEnumerable<Arc> v) => 
      new Arc(Call(v.Select(i => i.Plane)), Call(v.Select(i => i.Radius)), Call(v.Select(i => i.Angle)));

    public Box Call(IEnumerable<Box> v) => 
      new Box(Call(v.Select(i => i.Plane)), Call(v.Select(i => i.X)), Call(v.Select(i => i.Y)), Call(v.Select(i => i.Z)));

    /// <summary>
    /// The point count comes from the first list, and point i of every list is averaged.
    /// </summary>
    public Point3dList Call(IEnumerable<Point3dList> v) => 
      new Point3dList(Enumerable.Range(0, v.First().Count).Select(i => Call(v.Select(u => u[i]))));

    public Transform Call(IEnumerable<Transform> v)
    {
      var t = new Transform();
      for (var i = 0; i < 4; i++)
      for (var j = 0; j < 4; j++)
        t[i, j] = Call(v.Select(u => u[i, j]));
      return t;
    }

    public Mesh Call(IEnumerable<Mesh> v)
    {
      // The first mesh supplies faces and topology; only vertex positions are replaced, and vertex
      // u of every mesh is averaged.
      var m = v.First().DuplicateMesh();
      var mvl = m.Vertices;
      for (var u = 0; u < mvl.Count; u++)
        mvl.SetVertex(u, Call(v.Select(i => i.Vertices[u])));
      return m;
    }

    public NurbsCurve Call(IEnumerable<NurbsCurve> v)
    {
      var o = v.First().DuplicateCurve().ToNurbsCurve();
      var pc = o.Points.Count;
      var cpl = o.Points;

      for (var index = 0; index < pc; index++)
        o.Points.SetPoint(index, Call(v.Select(i => i.Points[index].Location)), cpl[index].Weight);
      return o;
    }

    public NurbsSurface Call(IEnumerable<NurbsSurface> vs)
    {
      var o = vs.First().ToNurbsSurface();
      var cp = o.Points;
      for (var u = 0; u < cp.CountU; u++)
      {
        for (var v = 0; v < cp.CountV; v++)
        {
          Point3d tp;
          // tp receives control point (u, v) of each surface before it is handed to the average.
          cp.SetPoint(u, v,Call(vs.Select(i => { i.Points.GetPoint(u, v, out tp); return tp; } )));
        }
      }

      return o;
    }

  }
}
