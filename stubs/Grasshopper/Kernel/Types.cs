// Stand-in for Grasshopper's goo types (the wrappers that flow through wires) and their casts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        bool IsValid { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        bool CastFrom(object source);
        /// <summary>
        /// This interface takes the target as out, unlike Grasshopper's IGH_Goo, whose CastTo takes
        /// it by ref. The explicit implementation below passes it on to the ref form.
        /// </summary>
        bool CastTo<Q>(out Q target);
        object ScriptVariable();
    }

    /// <summary>Fast conversions of a goo's value to the plain types.</summary>
    public interface IGH_QuickCast
    {
        double QC_Num();
        Color QC_Col();
        Point3d QC_Pt();
        Vector3d QC_Vec();
        Complex QC_Complex();
        Interval QC_Interval();
    }

    public abstract class GH_Goo<T> : IGH_Goo, IGH_QuickCast
    {
        protected T m_value;

        protected GH_Goo() { }
        protected GH_Goo(T value) { m_value = value; }

        public virtual T Value { get => m_value; set => m_value = value; }
        public virtual bool IsValid => m_value != null;
        public virtual string TypeName => typeof(T).Name;
        public virtual string TypeDescription => typeof(T).Name;
        public abstract IGH_Goo Duplicate();
        public override string ToString() => m_value?.ToString() ?? "<null>";
        public virtual object ScriptVariable() => m_value;

        public virtual bool CastFrom(object source)
        {
            if (!GH_Convert.TryConvert(source, typeof(T), out var v)) return false;
            m_value = (T)v;
            return true;
        }

        public virtual bool CastTo<Q>(ref Q target)
        {
            if (typeof(IGH_Goo).IsAssignableFrom(typeof(Q)) && !typeof(Q).IsAbstract && !typeof(Q).IsInterface)
            {
                var goo = (IGH_Goo)Activator.CreateInstance(typeof(Q));
                if (!goo.CastFrom(m_value)) return false;
                target = (Q)goo;
                return true;
            }
            if (!GH_Convert.TryConvert(m_value, typeof(Q), out var v)) return false;
            target = (Q)v;
            return true;
        }

        bool IGH_Goo.CastTo<Q>(out Q target)
        {
            target = default;
            return CastTo(ref target);
        }

        private Q Quick<Q>() => GH_Convert.TryConvert(m_value, typeof(Q), out var v) ? (Q)v
            : throw new InvalidCastException($"{TypeName} can't be taken as {typeof(Q).Name}");
        public double QC_Num() => Quick<double>();
        public Color QC_Col() => Quick<Color>();
        public Point3d QC_Pt() => Quick<Point3d>();
        public Vector3d QC_Vec() => Quick<Vector3d>();
        public Complex QC_Complex() => Quick<Complex>();
        public Interval QC_Interval() => Quick<Interval>();
    }

    public struct Complex
    {
        public Complex(double real, double imaginary) { Real = real; Imaginary = imaginary; }
        public double Real { get; }
        public double Imaginary { get; }
        public static bool operator ==(Complex a, Complex b) => a.Real == b.Real && a.Imaginary == b.Imaginary;
        public static bool operator !=(Complex a, Complex b) => !(a == b);
        public override bool Equals(object obj) => obj is Complex c && c == this;
        public override int GetHashCode() => Real.GetHashCode() ^ Imaginary.GetHashCode();
    }

    public class GH_ComplexNumber : GH_Goo<Complex>
    {
        public GH_ComplexNumber() { }
        public GH_ComplexNumber(Complex value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_ComplexNumber(m_value);
        public override string TypeName => "Complex";
        public override string ToString() => $"{GH_Convert.Num(m_value.Real)}{(m_value.Imaginary < 0 ? "-" : "+")}{GH_Convert.Num(Math.Abs(m_value.Imaginary))}i";
    }

    /// <summary>A two-dimensional domain: one interval in U, one in V.</summary>
    public struct UVInterval
    {
        public UVInterval(Interval u, Interval v) { U = u; V = v; }
        public Interval U { get; }
        public Interval V { get; }
        public static bool operator ==(UVInterval a, UVInterval b) => a.U == b.U && a.V == b.V;
        public static bool operator !=(UVInterval a, UVInterval b) => !(a == b);
        public override bool Equals(object obj) => obj is UVInterval i && i == this;
        public override int GetHashCode() => U.GetHashCode() ^ V.GetHashCode();
    }

    public class GH_Interval2D : GH_Goo<UVInterval>
    {
        public GH_Interval2D() { }
        public GH_Interval2D(UVInterval value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Interval2D(m_value);
        public override string TypeName => "Domain²";
        public override string ToString() => $"{new GH_Interval(m_value.U)} x {new GH_Interval(m_value.V)}";
    }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        IGH_GeometricGoo Transform(Transform xform);
        bool IsReferencedGeometry { get; }
        bool IsGeometryLoaded { get; }
        Guid ReferenceID { get; set; }
    }

    /// <summary>Data that can put itself in the modelling program's document.</summary>
    public interface IGH_BakeAwareData
    {
        bool BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out Guid obj_guid);
    }

    /// <summary>The older bake form that hands the id back through a ref argument.</summary>
    public static class GH_BakeAwareDataExtensions
    {
        public static bool BakeGeometry(this IGH_BakeAwareData data, Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, ref Guid obj_guid)
        {
            var baked = data.BakeGeometry(doc, att, out var id);
            obj_guid = id;
            return baked;
        }
    }

    /// <summary>Geometry goo; transforms a duplicate of its value. It refers to a document object when it has a ReferenceID.</summary>
    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo, IGH_BakeAwareData
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T value) : base(value) { }

        public Guid ReferenceID { get; set; }
        public bool IsReferencedGeometry => ReferenceID != Guid.Empty;
        public bool IsGeometryLoaded => m_value != null;

        /// <summary>Adds the geometry to the document; false when it is no document geometry.</summary>
        public virtual bool BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out Guid obj_guid)
        {
            obj_guid = GH_Convert.TryConvert(m_value, typeof(GeometryBase), out var g) ? doc.Objects.Add((GeometryBase)g, att) : Guid.Empty;
            return obj_guid != Guid.Empty;
        }

        public virtual BoundingBox Boundingbox => GH_Convert.BoundsOf(m_value);
        public BoundingBox ClippingBox => Boundingbox;

        public virtual IGH_GeometricGoo Transform(Transform xform)
        {
            var copy = (GH_GeometricGoo<T>)Duplicate();
            copy.m_value = (T)GH_Convert.Transformed(copy.m_value, xform);
            return copy;
        }
    }

    public class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Number(m_value);
        public override string TypeName => "Number";
        public override string ToString() => m_value.ToString(CultureInfo.InvariantCulture);
    }

    public class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Integer(m_value);
        public override string TypeName => "Integer";
    }

    public class GH_String : GH_Goo<string>
    {
        public GH_String() { }
        public GH_String(string value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_String(m_value);
        public override string TypeName => "Text";
    }

    public class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Boolean(m_value);
        public override string TypeName => "Boolean";
    }

    public class GH_Interval : GH_Goo<Interval>
    {
        public GH_Interval() { }
        public GH_Interval(Interval value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Interval(m_value);
        public override string TypeName => "Domain";
        public override string ToString() => m_value.IsValid ? $"{GH_Convert.Num(m_value.T0)} To {GH_Convert.Num(m_value.T1)}" : "Unset";
    }

    public class GH_Colour : GH_Goo<Color>
    {
        public GH_Colour() { }
        public GH_Colour(Color value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Colour(m_value);
        public override string TypeName => "Colour";
        public override string ToString() => $"{m_value.R},{m_value.G},{m_value.B}";
    }

    public class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_ObjectWrapper(m_value);
        public override string TypeName => m_value?.GetType().Name ?? "Null";
        public override bool CastFrom(object source)
        {
            m_value = source is IGH_Goo g ? g.ScriptVariable() : source;
            return true;
        }

        /// <summary>Adds the wrapped value to the document when it is (or converts to) geometry.</summary>
        public bool BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, ref Guid obj_guid)
        {
            if (!GH_Convert.TryConvert(m_value, typeof(GeometryBase), out var g)) return false;
            obj_guid = doc.Objects.Add((GeometryBase)g, att);
            return obj_guid != Guid.Empty;
        }
    }

    public class GH_Guid : GH_Goo<Guid>
    {
        public GH_Guid() { }
        public GH_Guid(Guid value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Guid(m_value);
        public override string TypeName => "Guid";

        public override bool CastFrom(object source)
        {
            if (GH_Convert.Unwrap(source) is string s && Guid.TryParse(s, out var g)) { m_value = g; return true; }
            return base.CastFrom(source);
        }
    }

    public class GH_StructurePath : GH_Goo<GH_Path>
    {
        public GH_StructurePath() { }
        public GH_StructurePath(GH_Path value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_StructurePath(m_value);
        public override string TypeName => "Path";
    }

    public class GH_Point : GH_GeometricGoo<Point3d>
    {
        public GH_Point() { }
        public GH_Point(Point3d value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Point(m_value);
        public override string TypeName => "Point";
        public override string ToString() => GH_Convert.Xyz(m_value.X, m_value.Y, m_value.Z);
    }

    public class GH_Vector : GH_GeometricGoo<Vector3d>
    {
        public GH_Vector() { }
        public GH_Vector(Vector3d value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Vector(m_value);
        public override string TypeName => "Vector";
        public override string ToString() => GH_Convert.Xyz(m_value.X, m_value.Y, m_value.Z);
    }

    public class GH_Line : GH_GeometricGoo<Line>
    {
        public GH_Line() { }
        public GH_Line(Line value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Line(m_value);
        public override string TypeName => "Line";
        public override string ToString() => $"Line {GH_Convert.Xyz(m_value.FromX, m_value.FromY, m_value.FromZ)} {GH_Convert.Xyz(m_value.ToX, m_value.ToY, m_value.ToZ)}";
    }

    public class GH_Plane : GH_GeometricGoo<Plane>
    {
        public GH_Plane() { }
        public GH_Plane(Plane value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Plane(m_value);
        public override string TypeName => "Plane";
        public override string ToString() => $"O{GH_Convert.Xyz(m_value.OriginX, m_value.OriginY, m_value.OriginZ)} Z{GH_Convert.Xyz(m_value.ZAxis.X, m_value.ZAxis.Y, m_value.ZAxis.Z)}";
    }

    public class GH_Circle : GH_GeometricGoo<Circle>
    {
        public GH_Circle() { }
        public GH_Circle(Circle value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Circle(m_value);
        public override string TypeName => "Circle";
        public override string ToString() => $"Circle (R:{GH_Convert.Num(m_value.Radius)})";
    }

    public class GH_Arc : GH_GeometricGoo<Arc>
    {
        public GH_Arc() { }
        public GH_Arc(Arc value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Arc(m_value);
        public override string TypeName => "Arc";
    }

    public class GH_Rectangle : GH_GeometricGoo<Rectangle3d>
    {
        public GH_Rectangle() { }
        public GH_Rectangle(Rectangle3d value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Rectangle(m_value);
        public override string TypeName => "Rectangle";
        public override string ToString() => $"Rectangle ({GH_Convert.Num(m_value.Width)} x {GH_Convert.Num(m_value.Height)})";
    }

    public class GH_Box : GH_GeometricGoo<Box>
    {
        public GH_Box() { }
        public GH_Box(Box value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Box(m_value);
        public override string TypeName => "Box";
    }

    public class GH_Curve : GH_GeometricGoo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Curve(m_value?.DuplicateCurve());
        public override string TypeName => "Curve";
        public override string ToString() => m_value == null ? "<null>" :
            $"Curve {GH_Convert.Xyz(m_value.PointAtStart.X, m_value.PointAtStart.Y, m_value.PointAtStart.Z)} {GH_Convert.Xyz(m_value.PointAtEnd.X, m_value.PointAtEnd.Y, m_value.PointAtEnd.Z)}";
    }

    public class GH_Mesh : GH_GeometricGoo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Mesh((Mesh)m_value?.Duplicate());
        public override string TypeName => "Mesh";
        public override string ToString() => m_value == null ? "<null>" : $"Mesh (V:{m_value.Vertices.Count} F:{m_value.Faces.Count})";
    }

    public class GH_Brep : GH_GeometricGoo<Brep>
    {
        public GH_Brep() { }
        public GH_Brep(Brep value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Brep((Brep)m_value?.Duplicate());
        public override string TypeName => "Brep";
        public override string ToString() => m_value == null ? "<null>" : $"Brep (F:{m_value.Faces.Count})";
    }

    /// <summary>A surface is carried as a single-face Brep.</summary>
    public class GH_Surface : GH_GeometricGoo<Brep>
    {
        public GH_Surface() { }
        public GH_Surface(Brep value) : base(value) { }
        public GH_Surface(Surface value) : base(value?.ToBrep()) { }
        public BrepFace Face => m_value?.Faces[0];
        public override IGH_Goo Duplicate() => new GH_Surface((Brep)m_value?.Duplicate());
        public override string TypeName => "Surface";
        public override string ToString() => "Surface";
    }

    /// <summary>Any geometry object as goo, keeping the goo it was cast from; its type name is that goo's in braces.</summary>
    public class GH_GeometricGooWrapper : GH_GeometricGoo<GeometryBase>
    {
        public GH_GeometricGooWrapper() { }
        public GH_GeometricGooWrapper(GeometryBase value) : base(value) { InternalGoo = GH_Convert.ToGeometricGoo(value); }
        public IGH_GeometricGoo InternalGoo { get; private set; }
        public override IGH_Goo Duplicate() => new GH_GeometricGooWrapper(m_value?.Duplicate());
        public override string TypeName => "{" + (InternalGoo?.TypeName ?? m_value?.GetType().Name ?? "Geometry") + "}";

        public override bool CastFrom(object source)
        {
            if (!base.CastFrom(source)) return false;
            InternalGoo = source as IGH_GeometricGoo ?? GH_Convert.ToGeometricGoo(m_value);
            return true;
        }
    }

    public class GH_Transform : GH_Goo<Transform>
    {
        public GH_Transform() { }
        public GH_Transform(Transform value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Transform(m_value);
        public override string TypeName => "Transform";
    }

    public class GH_Matrix : GH_Goo<Matrix>
    {
        public GH_Matrix() { }
        public GH_Matrix(Matrix value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Matrix(m_value?.Duplicate());
        public override string TypeName => "Matrix";
        public override string ToString() => m_value == null ? "Null Matrix" : $"{m_value.RowCount}x{m_value.ColumnCount} Matrix";
    }
}

namespace Grasshopper.Kernel
{
    using Grasshopper.Kernel.Types;

    /// <summary>Conversions between plain values and goo, as the goo casts use them.</summary>
    public static class GH_Convert
    {
        public static System.Drawing.Point ToPoint(PointF point) => System.Drawing.Point.Round(point);
        internal static string Num(double d) => Math.Round(d, 10).ToString(CultureInfo.InvariantCulture);
        internal static string Xyz(double x, double y, double z) => "{" + Num(x) + ", " + Num(y) + ", " + Num(z) + "}";

        internal static object Unwrap(object o)
        {
            while (o is IGH_Goo g)
            {
                var inner = g.ScriptVariable();
                if (ReferenceEquals(inner, o)) break;
                o = inner;
            }
            return o;
        }

        /// <summary>Wraps a plain value in the goo that Grasshopper uses for its type.</summary>
        public static IGH_Goo ToGoo(object data)
        {
            switch (data)
            {
                case null: return null;
                case IGH_Goo g: return g;
                case double d: return new GH_Number(d);
                case float f: return new GH_Number(f);
                case int i: return new GH_Integer(i);
                case string s: return new GH_String(s);
                case bool b: return new GH_Boolean(b);
                case Interval iv: return new GH_Interval(iv);
                case Point3d p: return new GH_Point(p);
                case Rhino.Geometry.Point pt: return new GH_Point(pt.Location);
                case Vector3d v: return new GH_Vector(v);
                case Line l: return new GH_Line(l);
                case Plane pl: return new GH_Plane(pl);
                case Circle c: return new GH_Circle(c);
                case Arc a: return new GH_Arc(a);
                case Rectangle3d r: return new GH_Rectangle(r);
                case Box bx: return new GH_Box(bx);
                case Polyline poly: return new GH_Curve(new PolylineCurve(poly));
                case Curve cv: return new GH_Curve(cv);
                case Mesh m: return new GH_Mesh(m);
                case Brep br: return new GH_Brep(br);
                case Surface sf: return new GH_Surface(sf);
                case Color col: return new GH_Colour(col);
                case Complex cx: return new GH_ComplexNumber(cx);
                case UVInterval uv: return new GH_Interval2D(uv);
                case Transform t: return new GH_Transform(t);
                case Matrix mx: return new GH_Matrix(mx);
                case GH_Path path: return new GH_StructurePath(path);
                case Guid id: return new GH_Guid(id);
                default: return new GH_ObjectWrapper(data);
            }
        }

        /// <summary>Geometry goo for the data; the id of a document object gives that object's geometry, referring to it.</summary>
        public static IGH_GeometricGoo ToGeometricGoo(object data)
        {
            if (data is IGH_GeometricGoo geometric) return geometric;
            var value = Unwrap(data);
            if (!(value is Guid id) || !(Rhino.RhinoDoc.ActiveDoc?.Objects.FindId(id) is Rhino.DocObjects.RhinoObject o))
                return ToGoo(value) as IGH_GeometricGoo;
            var goo = ToGoo(o.Geometry.Duplicate()) as IGH_GeometricGoo;
            if (goo != null) goo.ReferenceID = id;
            return goo;
        }

        /// <summary>A geometry object as bytes (its openNURBS JSON), for an archive.</summary>
        public static byte[] CommonObjectToByteArray(Rhino.Runtime.CommonObject data) =>
            data == null ? null : System.Text.Encoding.UTF8.GetBytes(data.ToJSON(new Rhino.FileIO.SerializationOptions()));

        /// <summary>
        /// This stub reads back UTF-8 JSON, as its CommonObjectToByteArray writes. Grasshopper's
        /// own pair uses Rhino's binary serialization, so bytes from one cannot be read by the
        /// other.
        /// </summary>
        public static T ByteArrayToCommonObject<T>(byte[] data) where T : Rhino.Runtime.CommonObject =>
            data == null ? null : Rhino.Runtime.CommonObject.FromJSON(System.Text.Encoding.UTF8.GetString(data)) as T;

        /// <summary>Converts a value (plain or goo) to the target type, the way goo casts do.</summary>
        public static bool TryConvert(object source, Type target, out object result)
        {
            result = null;
            var s = Unwrap(source);
            if (s == null) return false;
            if (target.IsInstanceOfType(s)) { result = s; return true; }
            var inv = CultureInfo.InvariantCulture;

            if (target == typeof(double))
            {
                switch (s)
                {
                    case int i: result = (double)i; return true;
                    case float f: result = (double)f; return true;
                    case bool b: result = b ? 1.0 : 0.0; return true;
                    case string str when double.TryParse(str, NumberStyles.Float, inv, out var d): result = d; return true;
                }
                return false;
            }
            if (target == typeof(int))
            {
                switch (s)
                {
                    case double d when !double.IsNaN(d) && !double.IsInfinity(d): result = (int)Math.Round(d); return true;
                    case bool b: result = b ? 1 : 0; return true;
                    case string str when int.TryParse(str, NumberStyles.Integer, inv, out var i): result = i; return true;
                    case string str when double.TryParse(str, NumberStyles.Float, inv, out var d2): result = (int)Math.Round(d2); return true;
                }
                return false;
            }
            if (target == typeof(bool))
            {
                switch (s)
                {
                    case double d: result = d != 0.0; return true;
                    case int i: result = i != 0; return true;
                    case string str:
                        var t = str.Trim().ToLowerInvariant();
                        if (t == "true" || t == "yes" || t == "1") { result = true; return true; }
                        if (t == "false" || t == "no" || t == "0") { result = false; return true; }
                        return false;
                }
                return false;
            }
            if (target == typeof(string))
            {
                result = s is IFormattable f ? f.ToString(null, inv) : ToGoo(s)?.ToString() ?? s.ToString();
                if (s is Point3d || s is Vector3d || s is Line || s is Curve) result = ToGoo(s).ToString();
                return true;
            }
            if (target == typeof(Interval))
            {
                switch (s)
                {
                    case double d: result = new Interval(0, d); return true;
                    case int i: result = new Interval(0, i); return true;
                    case string str:
                        var parts = str.Split(new[] { "To", "to" }, StringSplitOptions.None);
                        if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, inv, out var a) &&
                            double.TryParse(parts[1], NumberStyles.Float, inv, out var b)) { result = new Interval(a, b); return true; }
                        return false;
                }
                return false;
            }
            if (target == typeof(Point3d))
            {
                switch (s)
                {
                    case Vector3d v: result = new Point3d(v); return true;
                    case Rhino.Geometry.Point p: result = p.Location; return true;
                    case Plane pl: result = pl.Origin; return true;
                    case Circle c: result = c.Center; return true;
                }
                return false;
            }
            if (target == typeof(Vector3d))
            {
                switch (s)
                {
                    case Point3d p: result = new Vector3d(p); return true;
                    case Line l: result = l.Direction; return true;
                    case Plane pl: result = pl.ZAxis; return true;
                }
                return false;
            }
            if (target == typeof(Line))
            {
                switch (s)
                {
                    case LineCurve lc: result = lc.Line; return true;
                    case Curve c when c.IsLinear(): result = new Line(c.PointAtStart, c.PointAtEnd); return true;
                    case Polyline pl when pl.Count == 2: result = new Line(pl[0], pl[1]); return true;
                }
                return false;
            }
            if (target == typeof(Polyline))
            {
                switch (s)
                {
                    case Line l: result = new Polyline(new[] { l.From, l.To }); return true;
                    case Curve c when c.TryGetPolyline(out Polyline pl): result = pl; return true;
                }
                return false;
            }
            if (typeof(Curve).IsAssignableFrom(target))
            {
                Curve c = null;
                switch (s)
                {
                    case Line l: c = new LineCurve(l); break;
                    case Polyline pl: c = new PolylineCurve(pl); break;
                    case Circle ci: c = new ArcCurve(ci); break;
                    case Arc a: c = new ArcCurve(a); break;
                    case Rectangle3d r: c = new PolylineCurve(new[] { r.Corner(0), r.Corner(1), r.Corner(2), r.Corner(3), r.Corner(0) }); break;
                    case Curve cv when target == typeof(NurbsCurve): c = cv.ToNurbsCurve(); break;
                }
                if (c == null || !target.IsInstanceOfType(c)) return false;
                result = c;
                return true;
            }
            if (target == typeof(Plane))
            {
                switch (s)
                {
                    case Rectangle3d r: result = r.Plane; return true;
                    case Circle c: result = c.Plane; return true;
                    case Arc a: result = a.Plane; return true;
                    case Box b: result = b.Plane; return true;
                }
                return false;
            }
            if (target == typeof(Circle))
            {
                if (s is Curve c && c.TryGetCircle(out Circle ci)) { result = ci; return true; }
                return false;
            }
            if (target == typeof(Arc))
            {
                if (s is Curve c && c.TryGetArc(out Arc a)) { result = a; return true; }
                return false;
            }
            if (target == typeof(Box))
            {
                if (s is BoundingBox bb) { result = new Box(bb); return true; }
                if (s is Rectangle3d r) { result = new Box(r.Plane, new Interval(r.X.Min, r.X.Max), new Interval(r.Y.Min, r.Y.Max), new Interval(0, 0)); return true; }
                return false;
            }
            if (target == typeof(Brep))
            {
                switch (s)
                {
                    case Surface sf: result = sf.ToBrep(); return true;
                    case Box b: result = Brep.CreateFromBox(b); return result != null;
                }
                return false;
            }
            if (typeof(Surface).IsAssignableFrom(target))
            {
                if (s is Brep b && b.Faces.Count == 1 && target.IsInstanceOfType(b.Faces[0].UnderlyingSurface()))
                { result = b.Faces[0].UnderlyingSurface(); return true; }
                return false;
            }
            if (target == typeof(GeometryBase))
            {
                switch (s)
                {
                    case Point3d p: result = new Rhino.Geometry.Point(p); return true;
                    case Line _: case Polyline _: case Circle _: case Arc _: case Rectangle3d _:
                        return TryConvert(s, typeof(Curve), out result);
                    case Box b: result = Brep.CreateFromBox(b); return result != null;
                }
                return false;
            }
            if (target == typeof(Color))
            {
                switch (s)
                {
                    case int i: result = Color.FromArgb(i); return true;
                    case string str:
                        var c = Color.FromName(str.Trim());
                        if (c.IsKnownColor) { result = c; return true; }
                        return false;
                }
                return false;
            }
            if (target == typeof(GH_Path))
            {
                if (s is string str && GH_Path.TryParse(str, out var p)) { result = p; return true; }
                return false;
            }
            return false;
        }

        internal static BoundingBox BoundsOf(object value)
        {
            switch (Unwrap(value))
            {
                case Point3d p: return new BoundingBox(p, p);
                case Line l: return l.BoundingBox;
                case Plane pl: return new BoundingBox(pl.Origin, pl.Origin);
                case Circle c: return c.BoundingBox;
                case Rectangle3d r: return r.BoundingBox;
                case Box b: return b.BoundingBox;
                case GeometryBase g: return g.GetBoundingBox(true);
                default: return BoundingBox.Empty;
            }
        }

        internal static object Transformed(object value, Transform xform)
        {
            switch (value)
            {
                case Point3d p: p.Transform(xform); return p;
                case Vector3d v: v.Transform(xform); return v;
                case Line l: l.Transform(xform); return l;
                case Plane pl: pl.Transform(xform); return pl;
                case Circle c: c.Transform(xform); return c;
                case Arc a: a.Transform(xform); return a;
                case Rectangle3d r: r.Transform(xform); return r;
                case Box b: b.Transform(xform); return b;
                case GeometryBase g: g.Transform(xform); return g;
                default: return value;
            }
        }
    }
}
