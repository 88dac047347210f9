/*
 * Computes weighted averages over many Rhino and Grasshopper value types. The constructor scales
 * the weights to sum to one, and the scalar overloads pair each weight with a value and add the
 * products. Compound values are split into parts such as coordinates, axes, radii, channels or
 * matrix entries, and each part goes back through a simpler overload. Meshes, curves and surfaces
 * start from the first input and replace each vertex or control point with the average of the
 * same-index points, so the inputs need matching point counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A;
using Rhino.Collections;
using Rhino.Geometry;

namespace Heteroptera.Components.Maths
{
	public class WAverage
	{
		List<double> Weights;
		/// <summary>
		/// Each weight is divided by the total, so weights {1,3} become {0.25,0.75}.
		/// </summary>
		public WAverage(IEnumerable<double> w)
		{
			var SUMW = w.Sum();
			Weights = w.Select(i => i / SUMW).ToList();
		}
		/// <summary>
		/// Zip stops at the shorter sequence; weights {0.25,0.75} with values {4,8} give 1 + 6 = 7.
		/// </summary>
		public double Call(IEnumerable<double> v) => Weights.Zip(v, (w, k) => w * k).Sum();
		/// <summary>
		/// The cast drops the fraction, so a weighted sum of 6.9 returns 6.
		/// </summary>
		public int Call(IEnumerable<int> v) => (int)Weights.Zip(v, (w, k) => w * k).Sum();
		/// <summary>
		/// Rounds to the nearest integer and clamps to 0..255, which keeps the channels passed to
		/// Color.FromArgb in range.
		/// </summary>
		int Call(IEnumerable<byte> v) => Math.Min(Math.Max(Convert.ToInt32(Weights.Zip(v, (w, k) => w * k).Sum()), 0), 255);
		public float Call(IEnumerable<float> v) => (float)Weights.Zip(v, (w, k) => w * k).Sum();
		public Vector3d Call(IEnumerable<Vector3d> vs)
		{
			Radio_VectorList l = new Radio_VectorList(vs);
			return l.WeightedAverage(this).ToVector3d();
		}
		/// <summary>
		/// Each coordinate is averaged on its own, so the point sequence is enumerated three times.
		/// </summary>
		public Point3d Call(IEnumerable<Point3d> ps)
		{
			return new Point3d(
				Call(ps.Select(i => i.X)),
				Call(ps.Select(i => i.Y)),
				Call(ps.Select(i => i.Z))
				);
		}
		Point3f Call(IEnumerable<Point3f> ps)
		{
			return new Point3f(
				Call(ps.Select(i => i.X)),
				Call(ps.Select(i => i.Y)),
				Call(ps.Select(i => i.Z))
				);
		}
		public Plane Call(IEnumerable<Plane> v)
		{
			return new Plane(
				Call(v.Select(i => i.Origin)),
				Call(v.Select(i => i.XAxis)),
				Call(v.Select(i => i.YAxis))
				);
		}
		public Interval Call(IEnumerable<Interval> v)
		{
			return new Interval(
				Call(v.Select(i => i.T0)),
				Call(v.Select(i => i.T1))
				);
		}
		public Circle Call(IEnumerable<Circle> v)
		{
			return new Circle(
				Call(v.Select(i => i.Plane)),
				Call(v.Select(i => i.Radius))
				);
		}
		public Color Call(IEnumerable<Color> v)
		{
			return Color.FromArgb(
				Call(v.Select(i => i.A)),
				Call(v.Select(i => i.R)),
				Call(v.Select(i => i.G)),
				Call(v.Select(i => i.B))
				);
		}
		public Complex Call(IEnumerable<Complex> v) => new Complex(
				Call(v.Select(i => i.Real)),
				Call(v.Select(i => i.Imaginary))
				);
		public Line Call(IEnumerable<Line> v)
		{
			return new Line(
				Call(v.Select(i => i.From)),
				Call(v.Select(i => i.To))
				);
		}
		public Rectangle3d Call(IEnumerable<Rectangle3d> v)
		{
			return new Rectangle3d(
				Call(v.Select(i => i.Plane)),
				Call(v.Select(i => i.X)),
				Call(v.Select(i => i.Y))
				);
		}
		public UVInterval Call(IEnumerable<UVInterval> v)
		{
			return new UVInterval(
				Call(v.Select(i => i.U)),
				Call(v.Select(i => i.V))
				);
		}
		public Arc Call(IEnumerable<Arc> v)
		{
			return new Arc(
				Call(v.Select(i => i.Plane)),
				Call(v.Select(i => i.Radius)),
				Call(v.Select(i => i.Angle))
				);
		}
		public Box Call(IEnumerable<Box> v)
		{
			return new Box(
				Call(v.Select(i => i.Plane)),
				Call(v.Select(i => i.X)),
				Call(v.Select(i => i.Y)),
				Call(v.Select(i => i.Z))
				);
		}
		/// <summary>
		/// The point count comes from the first list, and every index is averaged across all lists.
		/// </summary>
		public Point3dList Call(IEnumerable<Point3dList> v) => new Point3dList(Enumerable.Range(0, v.First().Count).Select(i => Call(v.Select(u => u[i]))));
		public Transform Call(IEnumerable<Transform> v)
		{
			Transform t = new Transform();
			// Each of the sixteen matrix entries is averaged on its own.
			for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) t[i, j] = Call(v.Select(u => u[i,j]));
				return t;
		}
		public Mesh Call(IEnumerable<Mesh> v)
		{
			var m = v.First().DuplicateMesh();
			var vs = m.Vertices;
			// Vertices are Point3f, so each one goes through the Point3f overload; the faces stay
			// those of the first mesh.
			for (int u = 0; u < vs.Count; u++) vs.SetVertex(u, Call(v.Select(i => i.Vertices[u])));
			return m;
		}
		public NurbsCurve Call(IEnumerable<NurbsCurve> v)
		{
			var c = v.First().DuplicateCurve().ToNurbsCurve();
			var l = c.Points.Count;
			var pl = c.Points;
			// Control point locations are averaged, while each weight stays that of the first
			// curve.
			for (int index = 0; index < l; index++) pl.SetPoint(index, Call(v.Select(i => i.Points[index].Location)), pl[index].Weight);
			return c;
		}
		public NurbsSurface Call(IEnumerable<NurbsSurface> vs)
		{
			var s = vs.First().ToNurbsSurface();
			var pl = s.Points;
			// tp is shared by every lambda call; each call fills it and returns it at once.
			Point3d tp;
			for(int u = 0;u<pl.CountU; u++) for (int v = 0; v < pl.CountV; v++)
			{
					pl.SetPoint(u, v, Call(vs.Select(i =>
					{
						i.Points.GetPoint(u, v, out tp);
						return tp;
					})));
				}
			return s;
		}
    }

}
