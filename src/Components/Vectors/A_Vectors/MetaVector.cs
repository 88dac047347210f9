/*
 * Defines MetaVector, a set of distinct vectors with helpers that rank its elements by angle to a
 * query vector or sum and average them. GH_MetaVector wraps it for Grasshopper. Single vectors
 * cast in as one-element meta-vectors, and a cast out to a vector goes through Average.
 * MetavectorParam lets the user draw meta-vectors in Rhino: GetVectors asks for one start point,
 * then repeats VectorGetter picks until Enter, adding one vector per picked point or Unit option.
 */
using Grasshopper.Kernel;
using Heteroptera.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    public class GH_MetaVector : Grasshopper.Kernel.Types.GH_Goo<MetaVector>
    {
        /// <summary>
        /// The duplicate wraps the same MetaVector instance rather than a copy.
        /// </summary>
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            if (this.Value != null)
            {
                return new GH_MetaVector((MetaVector)this.Value);
            }
            return new GH_MetaVector();
        }

        public GH_MetaVector(MetaVector metavector)
        {
            this.Value = metavector;
        }

        public GH_MetaVector()
        {
        }

        /// <summary>
        /// The checks run in order: a MetaVector is stored as is, a GH_Vector becomes a one-element
        /// meta-vector, and anything GH_Vector can cast from is wrapped the same way.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source == null)
                return false;
            if (source is MetaVector)
            {
                this.Value = (MetaVector)source;
                return true;
            }
            if (source is Grasshopper.Kernel.Types.GH_Vector)
            {
                var t = (Grasshopper.Kernel.Types.GH_Vector)source;
                this.Value = new MetaVector(new[] { t.Value });
                return true;
            }
            var tp = new Grasshopper.Kernel.Types.GH_Vector();
            if (tp.CastFrom(source))
            {
                this.Value = new MetaVector(new[] { tp.Value });
                return true;
            }
            return false;
        }

        /// <summary>
        /// The MetaVector check comes first, so a request for object gets the MetaVector itself. A
        /// GH_Vector request gets Average(), which merges the elements into one vector.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q).IsAssignableFrom(typeof(MetaVector)))
            {
                object obj = (Q)((object)this.Value);
                target = (Q)obj;
                return true;
            }
            if (typeof(Q).IsAssignableFrom(typeof(Grasshopper.Kernel.Types.GH_Vector)))
            {
                var t = new Grasshopper.Kernel.Types.GH_Vector(Value.Average());
                object obj = (Q)((object)t);
                target = (Q)obj;
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return Value?.ToString() ?? $"Empty Constrain";
        }

        /// <summary>
        /// IsValid reports false when Value is null, as ToString allows for it.
        /// </summary>
        public override bool IsValid => this.Value != null && this.Value.Elements.Length != 0;
        public override string TypeName => Resources.gn_MetaV;

        public override string TypeDescription => $"{Resources.gn_MetaV} constraint";
    }

    public class MetaVector
    {
        /// <summary>
        /// Distinct compares components exactly, so vectors that differ only slightly remain
        /// separate elements.
        /// </summary>
        public MetaVector(IEnumerable<Vector3d> vectors) => Elements = vectors.Distinct().ToArray();

        public class Vex
        {
            public double Size;
            public Vector3d UnitVector;
            public double Product;
            public double InputSize;
            public int Index;

            public Vector3d CherryVec => UnitVector * (Product * InputSize);
            public Vector3d PsychoVec => UnitVector * (Size * InputSize);
            /// <summary>
            /// For element (2,0,0) and query (3,4,0): Size is 2, InputSize is 5, UnitVector is
            /// (1,0,0) and Product is 3/5 = 0.6. CherryVec is then (3,0,0) and PsychoVec is
            /// (10,0,0).
            /// </summary>
            public Vex(Vector3d vec, int index, Vector3d other)
            {
                Index = index;
                Size = vec.Length;
                InputSize = other.Length;
                UnitVector = vec / Size;
                // Dividing by the query length turns the dot product into the cosine of the angle,
                // in the range -1 to 1, whatever the query size.
                Product = (UnitVector * other) / other.Length;
            }
        }

        public override string ToString()
        {
            var n = Elements.Length;
            return n == 1 ? $"A single element {Resources.gn_MetaV}" : n == 0 ? $"Empty {Resources.gn_MetaV}" : $"{Resources.gn_MetaV} with {n} elements";
        }

        public Vector3d[] Elements { get; }

        /// <summary>
        /// Vectors count as equal within a tolerance via EpsilonEquals. The hash uses only X and Y,
        /// and + binds before ^, so Z never affects it.
        /// </summary>
        class EpsilonComparer : EqualityComparer<Vector3d>
        {
            double Epsilon;
            public EpsilonComparer(double epsilon) => Epsilon = epsilon;

            public override bool Equals(Vector3d x, Vector3d y) => x.EpsilonEquals(y, Epsilon);

            public override int GetHashCode(Vector3d v)
            {
                return (int)(103d * v.X) * 23 + (int)(v.Y * 23d) ^ (int)(v.Y * 283d);
            }
        }

        /// <summary>
        /// Needs at least one element, and gives the element at the smallest angle to the vector.
        /// </summary>
        public Vex ClosestTo(Vector3d vector) => SortBy(vector)[0];

        /// <summary>
        /// Ranks by cosine only, so element length does not change the order, and OrderByDescending
        /// keeps the element order for ties.
        /// </summary>
        public List<Vex> SortBy(Vector3d v) => Elements.Select((i, c) => new Vex(i, c, v)).OrderByDescending(i => i.Product).ToList();

        public Vector3d Sum() => Elements.Aggregate(Vector3d.Add);

        /// <summary>
        /// Gives the direction of the sum with the mean element length. Elements (2,0,0) and
        /// (0,4,0) sum to (2,4,0), length about 4.472; the mean length is 3, giving about (1.342,
        /// 2.683, 0). The seedless Aggregate in Sum needs at least one element.
        /// </summary>
        public Vector3d Average()
        {
            var s = Sum();
            var avr = Elements.Average(i => i.Length);
            return avr / s.Length * s;
        }
    }

    /// <summary>
    /// Represents the Grasshopper Param class for MetaVector-typed Geometry.
    /// </summary>
    public class MetavectorParam : GH_PersistentParam<GH_MetaVector>
    {
        public MetavectorParam() : base(
            new GH_InstanceDescription(
            Resources.gn_MetaV, 
            Resources.gn_MetaV, 
            $"{Resources.gn_MetaV} Constrain", 
            "Params", "Geometry"))
        { }

        public override Guid ComponentGuid => new Guid("{73E3BACF-9809-4593-B4EC-3A799168CCA7}");
        protected override Bitmap Icon => Resources.p_MetaVector;

        protected override Grasshopper.Kernel.GH_GetterResult Prompt_Singular(ref GH_MetaVector value)
        {
            // A null from GetVectors counts as no vectors; value is still set to an empty
            // meta-vector, but the result is cancel.
            var l = (GetVectors() ?? new List<Grasshopper.Kernel.Types.GH_Vector>()).Select(i => i.Value).ToList();
            value = new GH_MetaVector(new MetaVector(l));
            return l.Count > 0 ? GH_GetterResult.success : GH_GetterResult.cancel;
        }

        protected override Grasshopper.Kernel.GH_GetterResult Prompt_Plural(ref List<GH_MetaVector> values)
        {
            values = new List<GH_MetaVector>();
            // Each round collects one meta-vector. An empty round, including a cancelled one, ends
            // the whole prompt, and success is reported only if at least one meta-vector was collected.
            while (true)
            {
                var l = (GetVectors() ?? new List<Grasshopper.Kernel.Types.GH_Vector>()).Select(i => i.Value).ToList();
                if (!l.Any()) break;
                values.Add(new GH_MetaVector(new MetaVector(l)));
            }
            return values.Count > 0 ? GH_GetterResult.success : GH_GetterResult.cancel;
        }

        static List<Grasshopper.Kernel.Types.GH_Vector> GetVectors()
        {
            // pre collects the preview arrows drawn for picked vectors while the loop runs and is
            // disposed when GetVectors returns.
            using (var pre = new Grasshopper.Kernel.GH_PreviewUtil(true))
            {
                var base_point = new Point3d(0, 0, 0);
                var output = new List<Grasshopper.Kernel.Types.GH_Vector>();
                // If this prompt leaves base_point invalid, VectorGetter uses the world origin as
                // its base.
                Rhino.Input.RhinoGet.GetPoint("Vector start point", true, out base_point);
                while (true)
                {
                    // A fresh getter each round shares the same base, so every picked vector
                    // starts at the one start point.
                    var g = new VectorGetter("End point of vector", Plane.Unset, base_point);
                    var result = g.Get();
                    switch (result)
                    {
                        // Enter returns the vectors collected so far. Any result not listed, such
                        // as a cancel, falls to default and returns null, which drops the earlier
                        // picks.
                        case Rhino.Input.GetResult.Nothing: return output;
                        case Rhino.Input.GetResult.Option:
                            {
                                var o = g.Option();
                                // These names must match the options added in VectorGetter. Each
                                // adds a unit vector whatever the base point is.
                                switch (o.EnglishName)
                                {
                                    case "Unit_X":
                                        output.Add(new Grasshopper.Kernel.Types.GH_Vector(new Vector3d(1, 0, 0)));
                                        pre.AddVector(new Line(base_point, new Vector3d(1, 0, 0)));
                                        break;
                                    case "Unit_Y":
                                        output.Add(new Grasshopper.Kernel.Types.GH_Vector(new Vector3d(0, 1, 0)));
                                        pre.AddVector(new Line(base_point, new Vector3d(0, 1, 0)));
                                        break;
                                    case "Unit_Z":
                                        output.Add(new Grasshopper.Kernel.Types.GH_Vector(new Vector3d(0, 0, 1)));
                                        pre.AddVector(new Line(base_point, new Vector3d(0, 0, 1)));
                                        break;
                                }
                                pre.Redraw();
                                break;
                            }
                        case Rhino.Input.GetResult.Point:
                            {
                                // The line is built from the picked point, so typed coordinates
                                // are used as given.
                                var line = new Line(g.m_base, g.Point());
                                output.Add(new Grasshopper.Kernel.Types.GH_Vector(line.Direction));
                                pre.AddVector(line);
                                pre.Redraw();
                                break;
                            }
                        default: return null;
                    }
                }
            }
        }

        /// <summary>
        /// This class provides a vector sampler for 
        /// our GetVectors() script component get method
        /// </summary>
        internal class VectorGetter : Rhino.Input.Custom.GetPoint
        {
            internal Point3d m_base;
            internal Line m_line;
            public VectorGetter(string prompt, Plane base_plane, Point3d base_point)
            {
                SetCommandPrompt(prompt);
                // Lets Enter end a pick with GetResult.Nothing, which is how the loop in
                // GetVectors stops.
                AcceptNothing(true);
                // GetVectors passes Plane.Unset, so it applies no constraint.
                if (base_plane.IsValid) Constrain(base_plane, false);
                m_base = base_point.IsValid ? base_point : Point3d.Origin;
                SetBasePoint(m_base, true);
                AddOption("Unit_X");
                AddOption("Unit_Y");
                AddOption("Unit_Z");
                // MouseMove keeps m_line running from the base to the cursor, and DynamicDraw
                // draws it as an arrow.
                MouseMove += LocalMouseMove;
                DynamicDraw += LocalDynamicDraw;
            }

            void LocalMouseMove(object sender, Rhino.Input.Custom.GetPointMouseEventArgs e)
            {
                m_line = new Line(m_base, e.Point);
            }

            void LocalDynamicDraw(object sender, Rhino.Input.Custom.GetPointDrawEventArgs e)
            {
                e.Display.DrawPoint(m_base, Grasshopper.CentralSettings.PreviewPointStyle, 3, System.Drawing.Color.DarkBlue);
                // m_line starts as a zero-length default line and stays invalid until the first
                // mouse move, so until then only the base point is drawn.
                if (!m_line.IsValid) return;
                e.Display.DrawArrow(m_line, System.Drawing.Color.DarkBlue);
            }
        }
    }
}
