// Stand-in for Grasshopper's fields: elements that each give a force at a point, a field that sums
// the forces of its elements, the field parameter, and the wire preview that elements draw into.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GH_IO.Serialization;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public enum GH_DifferentialSolver { Euler, RungeKutta }

    /// <summary>What a preview hands to data that draws itself as wires.</summary>
    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(RhinoViewport viewport, DisplayPipeline pipeline, Color color, int thickness)
        {
            Viewport = viewport; Pipeline = pipeline; Color = color; Thickness = thickness;
        }

        public RhinoViewport Viewport { get; }
        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    /// <summary>Data in an output that draws its own preview.</summary>
    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
    }
}

namespace Grasshopper.Kernel.Types
{
    public interface IGH_FieldElement
    {
        Guid ElementGuid { get; }
        bool IsLimited { get; set; }
        Box Limits { get; set; }
        BoundingBox BoundingBox { get; }
        IGH_FieldElement Duplicate();
        Vector3d Force(Point3d location);
        bool IsCoincident(Point3d point, double tolerance);
        void DrawViewportWires(GH_PreviewWireArgs args);
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }

    /// <summary>The base of field elements: a force at every point, optionally limited to a box.</summary>
    public abstract class GH_FieldElement : IGH_FieldElement
    {
        public abstract Guid ElementGuid { get; }
        public bool IsLimited { get; set; }
        public Box Limits { get; set; }
        public abstract BoundingBox BoundingBox { get; }
        public abstract IGH_FieldElement Duplicate();
        public abstract Vector3d Force(Point3d location);
        public virtual bool IsCoincident(Point3d point, double tolerance) => false;
        public virtual void DrawViewportWires(GH_PreviewWireArgs args) { }

        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetInt32("Limited", IsLimited ? 1 : 0);
            var b = Limits.BoundingBox;
            if (IsLimited) writer.SetDoubleArray("Limits", new[] { b.Min.X, b.Min.Y, b.Min.Z, b.Max.X, b.Max.Y, b.Max.Z });
            return true;
        }

        public virtual bool Read(GH_IReader reader)
        {
            var limited = 0;
            reader.TryGetInt32("Limited", ref limited);
            IsLimited = limited != 0;
            if (IsLimited && reader.ItemExists("Limits"))
            {
                var l = reader.GetDoubleArray("Limits");
                Limits = new Box(new BoundingBox(l[0], l[1], l[2], l[3], l[4], l[5]));
            }
            return true;
        }
    }

    /// <summary>A field: the sum of its elements' forces; a limited element acts only inside its box.</summary>
    public class GH_Field : GH_Goo<List<IGH_FieldElement>>, IGH_PreviewData
    {
        public GH_Field() : base(new List<IGH_FieldElement>()) { }

        public List<IGH_FieldElement> Elements => m_value;

        public override IGH_Goo Duplicate()
        {
            var copy = new GH_Field();
            copy.Elements.AddRange(Elements.Select(e => e.Duplicate()));
            return copy;
        }

        public override string TypeName => "Field";
        public override string TypeDescription => "A field of forces";
        public override string ToString() => $"Field ({Elements.Count} elements)";

        public Vector3d TensorAt(Point3d location)
        {
            var sum = Vector3d.Zero;
            foreach (var e in Elements)
                if (!e.IsLimited || e.Limits.Contains(location))
                    sum += e.Force(location);
            return sum;
        }

        /// <summary>The move of one integration step of the given size from a point.</summary>
        public Vector3d SolveStep(Point3d location, double step, GH_DifferentialSolver method)
        {
            var k1 = TensorAt(location);
            if (method == GH_DifferentialSolver.Euler) return k1 * step;
            var k2 = TensorAt(location + k1 * (step / 2));
            var k3 = TensorAt(location + k2 * (step / 2));
            var k4 = TensorAt(location + k3 * step);
            return (k1 + 2 * k2 + 2 * k3 + k4) * (step / 6);
        }

        public BoundingBox ClippingBox
        {
            get
            {
                var box = BoundingBox.Empty;
                foreach (var e in Elements) if (e.BoundingBox.IsValid) box.Union(e.BoundingBox);
                return box;
            }
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            foreach (var e in Elements) e.DrawViewportWires(args);
        }
    }
}

namespace Grasshopper.Kernel.Parameters
{
    using Grasshopper.Kernel.Types;

    public class Param_Field : GH_PersistentParam<GH_Field>
    {
        public Param_Field() : base(new GH_ParamDescription("Field", "Field", "Contains a collection of vector fields")) { }
        public override Guid ComponentGuid => new Guid("3175e3eb-1ae0-4d0b-9395-53fd3e8f8a28");
    }
}
