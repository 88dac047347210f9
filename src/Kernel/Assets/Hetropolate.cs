/*
 * Evaluates one interpolation rule, picked once at construction, at a fixed parameter T across a
 * sequence of values of one type. Scalar overloads load the values into the inherited list of
 * doubles and evaluate there. Every other overload splits its values into numbers, points, planes
 * or control points, interpolates each part with the same rule and T, and builds the result back.
 * Each call clears and refills the same list, so no samples carry over from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.Collections;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A;

namespace Heteroptera.Kernel.Assets;

/// <summary>
/// The inherited list is the working buffer: each scalar Call empties it, adds one double per input
/// item and then evaluates, so an instance serves one evaluation at a time.
/// </summary>
internal class Hetropolate : Interpolator
{
    public readonly string[] ModStrings;
    Method C;
    Func<double,double> CalcF;
    double T = 0;

    /// <summary>
    /// Method.Nearest and any value outside the enum both reach the nearest-neighbour branch of the
    /// switch.
    /// </summary>
    public Hetropolate(Method c, double t) : base(new RhinoList<double>())
    {
        C = c;
        T = t;
        CalcF = c switch
        {
            Method.Catmull => InterpolateCatmullRom,
            Method.Linear => InterpolateLinear,
            Method.Cubic => InterpolateCubic,
            Method.Cosine => InterpolateCosine,
            _ => InterpolateNearestNeighbour,
        };
        Clear();
    }

    public double Call(IEnumerable<double> w)
    {
        Clear();
        AddRange(w);
        return CalcF(T);
    }

    /// <summary>
    /// Float samples are widened to double with i*1.0 before entering the list, and the result is
    /// narrowed back to float.
    /// </summary>
    public float Call(IEnumerable<float> w)
    {
        Clear();
        AddRange(w.Select(i => i*1.0));
        return (float) CalcF(T);
    }

    public int Call(IEnumerable<int> w)
    {
        Clear();
        AddRange(w.Select(i => i*1.0));
        // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
        return (int) CalcF(T);
    }

    int Call(IEnumerable<byte> w)
    {
        Clear();
        AddRange(w.Select(i => i*1.0));
        // Unlike the int overload, Convert.ToInt32 rounds (to even on .5) and the result is
        // clamped to 0..255: 255.6 becomes 256, then 255, and -0.4 becomes 0.
        return Math.Min(Math.Max(Convert.ToInt32(CalcF(T)),0),255);
    }

    /// <summary>
    /// Composite values are split into components, each interpolated on its own with the same
    /// method and T, then rebuilt.
    /// </summary>
    public Point3d Call(IEnumerable<Point3d> w) => new(
        x: Call(w.Select(i=>i.X)),
        y: Call(w.Select(i=>i.Y)),
        z: Call(w.Select(i=>i.Z))
    );

    public Point3f Call(IEnumerable<Point3f> w) => new(
        x: Call(w.Select(i=>i.X)),
        y: Call(w.Select(i=>i.Y)),
        z: Call(w.Select(i=>i.Z))
    );

    Vector3d Call(IEnumerable<Vector3d> w) => new(
        x: Call(w.Select(i=>i.X)),
        y: Call(w.Select(i=>i.Y)),
        z: Call(w.Select(i=>i.Z))
    );

    /// <summary>
    /// The vector is interpolated in radius, phi and theta rather than in x, y, z, and is converted
    /// back only at the end.
    /// </summary>
    public Vector3d Call(Radio_VectorList w) => new Radio_Vector(
        Call(w.Select(i=>i.Radius)),
        Call(w.Select(i=>i.Phi)),
        Call(w.Select(i=>i.Theta))
    ).ToVector3d();

    public Plane Call(IEnumerable<Plane> w) => new (
        Call(w.Select(i=>i.Origin)),
        Call(w.Select(i=>i.XAxis)),
        Call(w.Select(i=>i.YAxis))
    );

    public Interval Call(IEnumerable<Interval> v) => new (
        t0: Call(v.Select(i=>i.T0)),
        t1: Call(v.Select(i=>i.T1))
    );

    public Circle Call(IEnumerable<Circle> v) => new (
        plane: Call(v.Select(i=>i.Plane)),
        radius: Call(v.Select(i=>i.Radius))
    );

    /// <summary>
    /// Each channel is a byte, so it goes through the clamped byte overload and FromArgb always
    /// gets values in 0..255.
    /// </summary>
    public System.Drawing.Color Call(IEnumerable<System.Drawing.Color> v) => System.Drawing.Color.FromArgb(
        alpha: Call(v.Select(i=>i.A)),
        red: Call(v.Select(i=>i.R)),
        green: Call(v.Select(i=>i.G)),
        blue: Call(v.Select(i=>i.B))
    );

    public Complex Call(IEnumerable<Complex> v) => new (
        Call(v.Select(i=>i.Real)),
        Call(v.Select(i=>i.Imaginary))
    );

    public Line Call(IEnumerable<Line> v) => new (
        from: Call(v.Select(i=>i.From)),
        to: Call(v.Select(i=>i.To))
    );

    public Rectangle3d Call(IEnumerable<Rectangle3d> v) => new (
        Call(v.Select(i=>i.Plane)),
        Call(v.Select(i=>i.X)),
        Call(v.Select(i=>i.Y))
    );

    public UVInterval Call(IEnumerable<UVInterval> v) => new (
        Call(v.Select(i=>i.U)),
        Call(v.Select(i=>i.V))
    );

    public Arc Call(IEnumerable<Arc> v) => new (
        plane: Call(v.Select(i=>i.Plane)),
        radius: Call(v.Select(i=>i.Radius)),
        angleRadians: Call(v.Select(i=>i.Angle))
    );

    public Box Call(IEnumerable<Box> v) => new (
        Call(v.Select(i=>i.Plane)),
        Call(v.Select(i=>i.X)),
        Call(v.Select(i=>i.Y)),
        Call(v.Select(i=>i.Z))
    );

    /// <summary>
    /// The point count comes from the first list, and index i takes the i-th point of every list,
    /// so each list needs at least that many points; an empty input throws at First.
    /// </summary>
    public Point3dList Call(IEnumerable<Point3dList> v) => new (
        Enumerable.Range(0,v.First().Count()).Select(i=>
            Call(v.Select(u=>u[i]))
    ));

    public Transform Call(IEnumerable<Transform> v)
    {
        // All sixteen entries of the new Transform are overwritten, each interpolated on its own.
        var O = new Transform();
        for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++)
            O[i,j] = Call(v.Select(u => u[i,j]));
        return O;
    }

    public Mesh Call(IEnumerable<Mesh> v)
    {
        // Faces and everything except vertex positions come from a copy of the first mesh;
        // vertices are matched by index, so each other mesh needs at least as many.
        var O = v.First().DuplicateMesh();
        var l = O.Vertices.Count;
        for (int i = 0; i < l; i++)
            O.Vertices.SetVertex(i,Call(v.Select(u=>u.Vertices[i])));
        return O;
    }

    public NurbsCurve Call(IEnumerable<NurbsCurve> v)
    {
        var O = v.First().DuplicateCurve().ToNurbsCurve();
        var l = O.Points.Count;
        for (int i = 0; i < l; i++)
            O.Points.SetPoint(i,Call(v.Select(u=>u.Points[i].Location)),O.Points[i].Weight);
        return O;
    }

    public NurbsSurface Call(IEnumerable<NurbsSurface> vs)
    {
        NurbsSurface O = vs.First().ToNurbsSurface();
        var ss = O.Points;
        try
        {
            // The grid size comes from the first surface, and every surface's control point is
            // read at the same (i, j).
            for (int i = 0; i < ss.CountU; i++)
                for (int j = 0; j < ss.CountV; j++)
                {
                    ss.SetPoint(i,j,Call(vs.Select(u=>{
                        u.Points.GetPoint(i,j,out Point3d tp);
                        return tp;
                    })));
                }
        }
        catch{}
        return O;
    }

    public enum Method {
        Nearest,
        Linear,
        Cubic,
        Cosine,
        Catmull
    }
}
