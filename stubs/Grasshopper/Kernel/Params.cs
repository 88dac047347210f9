// Stand-in for Grasshopper's parameters: wires (sources and recipients), volatile data collected
// from the sources or else from the persistent data, and the typed parameters.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    internal interface IGH_ParamData
    {
        void AppendVolatile(GH_Path path, object data);
        void EnsureVolatilePath(GH_Path path);
        void SetVolatile(GH_Path path, int index, object data);
        void ResetVolatilePath(GH_Path path);
    }

    public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param, IGH_ParamData, IGH_ParamKindSetter, IGH_PreviewObject where T : class, IGH_Goo
    {
        protected GH_Structure<T> m_data = new GH_Structure<T>();
        private readonly List<IGH_Param> _sources = new List<IGH_Param>();
        private readonly List<IGH_Param> _recipients = new List<IGH_Param>();

        protected GH_Param(IGH_InstanceDescription tag) : this(tag, GH_ParamAccess.item) { }
        protected GH_Param(IGH_InstanceDescription tag, GH_ParamAccess access)
            : base(tag.Name, tag.NickName, tag.Description, tag.Category, tag.SubCategory) { Access = access; }
        protected GH_Param(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access)
            : base(name, nickname, description, category, subcategory) { Access = access; }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public GH_ParamKind Kind { get; private set; }
        void IGH_ParamKindSetter.SetKind(GH_ParamKind kind) => Kind = kind;
        public IList<IGH_Param> Sources => _sources;
        public IList<IGH_Param> Recipients => _recipients;
        public int SourceCount => _sources.Count;
        public IGH_Structure VolatileData => m_data;
        public int VolatileDataCount => m_data.DataCount;
        public GH_DataMapping DataMapping { get; set; }
        public bool Simplify { get; set; }
        public bool Reverse { get; set; }
        public bool MutableNickName { get; set; } = true;
        public GH_ParamWireDisplay WireDisplay { get; set; }
        public virtual string TypeName => typeof(T).IsInterface ? "Data" : ((T)Activator.CreateInstance(typeof(T))).TypeName;
        public Type Type => typeof(T);

        public bool Hidden { get; set; }
        /// <summary>
        /// This is always false here, so no parameter draws a preview. In Grasshopper, geometry
        /// parameters such as points and curves draw in the Rhino viewports.
        /// </summary>
        public bool IsPreviewCapable => false;
        public Rhino.Geometry.BoundingBox ClippingBox => Rhino.Geometry.BoundingBox.Empty;
        public void DrawViewportWires(IGH_PreviewArgs args) { }
        public void DrawViewportMeshes(IGH_PreviewArgs args) { }

        public override void CreateAttributes() => m_attributes = new GH_FloatingParamAttributes(this);

        public void AddSource(IGH_Param source)
        {
            if (_sources.Contains(source)) return;
            _sources.Add(source);
            source.Recipients.Add(this);
        }

        public void RemoveSource(IGH_Param source)
        {
            _sources.Remove(source);
            source.Recipients.Remove(this);
        }

        public void RemoveAllSources()
        {
            foreach (var s in _sources.ToList()) RemoveSource(s);
        }

        public override void ClearData()
        {
            base.ClearData();
            m_data.Clear();
        }

        protected override void ExpireDownStreamObjects() => ExpireRecipients(new[] { this });

        /// <summary>Takes the sources' data (or the parameter's own data), then applies the mapping.</summary>
        public override void CollectData()
        {
            ClearRuntimeMessages();
            m_data.Clear();
            if (_sources.Count > 0)
            {
                foreach (var source in _sources)
                foreach (var path in source.VolatileData.Paths)
                {
                    EnsureVolatilePath(path);
                    foreach (var item in source.VolatileData.get_Branch(path)) AppendVolatile(path, item);
                }
            }
            else CollectVolatileData_Custom();

            if (DataMapping == GH_DataMapping.Flatten) m_data.Flatten();
            else if (DataMapping == GH_DataMapping.Graft) m_data.Graft(false);
            if (Simplify) m_data.Simplify();
            if (Reverse) foreach (var b in m_data.Branches) b.Reverse();
            OnVolatileDataCollected();
            base.CollectData();
        }

        protected virtual void CollectVolatileData_Custom() { }
        /// <summary>Called when the data has been collected, before the owner uses it.</summary>
        protected virtual void OnVolatileDataCollected() { }

        /// <summary>Converts a value to this parameter's goo, or null with an error when it can't.</summary>
        protected virtual T Convert(object data)
        {
            if (data == null || data is T) return (T)data;
            if (typeof(T) == typeof(IGH_Goo)) return (T)GH_Convert.ToGoo(data);
            if (typeof(T) == typeof(IGH_GeometricGoo)) return (T)(object)GH_Convert.ToGeometricGoo(data);
            var goo = (T)Activator.CreateInstance(typeof(T));
            if (goo.CastFrom(data)) return goo;
            if (data is IGH_Goo g && g.CastTo(out T t)) return t;
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                $"Data conversion failed from {(data as IGH_Goo)?.TypeName ?? data.GetType().Name} to {TypeName}");
            return null;
        }

        void IGH_ParamData.AppendVolatile(GH_Path path, object data) => AppendVolatile(path, data);
        internal void AppendVolatile(GH_Path path, object data) => m_data.Append(Convert(data), path);
        public void EnsureVolatilePath(GH_Path path) => m_data.EnsurePath(path);
        void IGH_ParamData.ResetVolatilePath(GH_Path path) => m_data.EnsurePath(path).Clear();

        /// <summary>Puts an item at a place in a branch, the places before it filled with nulls.</summary>
        void IGH_ParamData.SetVolatile(GH_Path path, int index, object data)
        {
            var branch = m_data.EnsurePath(path);
            while (branch.Count <= index) branch.Add(null);
            branch[index] = Convert(data);
        }

        public void AddVolatileDataList(GH_Path path, System.Collections.IEnumerable list)
        {
            EnsureVolatilePath(path);
            foreach (var item in list) AppendVolatile(path, item);
        }
    }

    /// <summary>A parameter with data of its own, used when nothing is wired in.</summary>
    public abstract class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        protected GH_PersistentParam(IGH_InstanceDescription tag) : base(tag) { }
        protected GH_PersistentParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }
        protected GH_PersistentParam(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory, GH_ParamAccess.item) { }

        public GH_Structure<T> PersistentData { get; } = new GH_Structure<T>();

        public void SetPersistentData(params object[] values)
        {
            PersistentData.Clear();
            PersistentData.EnsurePath(new GH_Path(0));
            foreach (var v in values) PersistentData.Append(Convert(v), new GH_Path(0));
        }

        protected override void CollectVolatileData_Custom()
        {
            foreach (var path in PersistentData.Paths)
            {
                EnsureVolatilePath(path);
                foreach (var item in PersistentData[path]) AppendVolatile(path, item?.Duplicate());
            }
        }

        // Prompting the user for the parameter's own data, from its menu.
        protected virtual GH_GetterResult Prompt_Singular(ref T value) => GH_GetterResult.cancel;
        /// <summary>
        /// Both prompts give cancel in this stub, so the Set menu items change nothing unless a
        /// subclass overrides them. Grasshopper's parameters ask the user in Rhino for the values.
        /// </summary>
        protected virtual GH_GetterResult Prompt_Plural(ref List<T> values) => GH_GetterResult.cancel;

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, $"Set one {TypeName}", (s, e) =>
            {
                T value = null;
                if (Prompt_Singular(ref value) == GH_GetterResult.success) Internalise(value);
            });
            Menu_AppendItem(menu, $"Set Multiple {TypeName}s", (s, e) =>
            {
                var values = new List<T>();
                if (Prompt_Plural(ref values) == GH_GetterResult.success) Internalise(values.ToArray());
            });
        }

        private void Internalise(params T[] values)
        {
            SetPersistentData(values);
            ExpireSolution(true);
        }
    }

    public enum GH_GetterResult { success, cancel, accept }

    public class GH_ParamDescription : GH_InstanceDescription
    {
        public GH_ParamDescription(string name, string nickname, string description) : base(name, nickname, description, "Params", "Primitive") { }
    }
}

namespace Grasshopper.Kernel.Parameters
{
    using Rhino.Geometry;

    public class Param_Number : GH_PersistentParam<GH_Number>
    {
        public Param_Number() : base(new GH_ParamDescription("Number", "Num", "Contains a collection of numbers")) { }
        public override Guid ComponentGuid => new Guid("3581f42a-9592-4549-bd6b-1c0fc39d067b");
    }

    public class Param_Integer : GH_PersistentParam<GH_Integer>
    {
        public Param_Integer() : base(new GH_ParamDescription("Integer", "Int", "Contains a collection of integer numbers")) { }
        public override Guid ComponentGuid => new Guid("2e3ab970-8545-46bb-836c-1c11e5610bce");

        public SortedDictionary<int, string> NamedValues { get; } = new SortedDictionary<int, string>();
        public void AddNamedValue(string name, int value) => NamedValues[value] = name;
    }

    public class Param_String : GH_PersistentParam<GH_String>
    {
        public Param_String() : base(new GH_ParamDescription("Text", "Txt", "Contains a collection of text fragments")) { }
        public override Guid ComponentGuid => new Guid("3ede854e-c753-40eb-84cb-b48008f14fd4");
    }

    public class Param_Boolean : GH_PersistentParam<GH_Boolean>
    {
        public Param_Boolean() : base(new GH_ParamDescription("Boolean", "Bool", "Contains a collection of boolean values")) { }
        public override Guid ComponentGuid => new Guid("cb95db89-6165-43b6-9c41-5702bc5bf137");
    }

    public class Param_Interval : GH_PersistentParam<GH_Interval>
    {
        public Param_Interval() : base(new GH_ParamDescription("Domain", "Dom", "Contains a collection of numeric domains")) { }
        public override Guid ComponentGuid => new Guid("15b7afe5-d0d0-43e1-b894-34fcfe3be384");
    }

    public class Param_Colour : GH_PersistentParam<GH_Colour>
    {
        public Param_Colour() : base(new GH_ParamDescription("Colour", "Col", "Contains a collection of colours")) { }
        public override Guid ComponentGuid => new Guid("203a91c3-287a-43b6-a9c5-ebb96240a650");
    }

    public class Param_Guid : GH_PersistentParam<GH_Guid>
    {
        public Param_Guid() : base(new GH_ParamDescription("Guid", "ID", "Contains a collection of Guids")) { }
        public override Guid ComponentGuid => new Guid("faf6e3bb-4c84-4cbf-bd88-6d6a0db5667a");
    }

    public class Param_StructurePath : GH_PersistentParam<GH_StructurePath>
    {
        public Param_StructurePath() : base(new GH_ParamDescription("Data Path", "Path", "Contains a collection of data tree paths")) { }
        public override Guid ComponentGuid => new Guid("56c9c942-791f-4eeb-a4f0-82b93f1c0909");
    }

    public class Param_Matrix : GH_PersistentParam<GH_Matrix>
    {
        public Param_Matrix() : base(new GH_ParamDescription("Matrix", "M", "Contains a collection of matrices")) { }
        public override Guid ComponentGuid => new Guid("5c4a8a39-5f8e-4b8e-9d1f-2a6c3e7b9d40");
    }

    public class Param_Transform : GH_PersistentParam<GH_Transform>
    {
        public Param_Transform() : base(new GH_ParamDescription("Transform", "X", "Contains a collection of transformations")) { }
        public override Guid ComponentGuid => new Guid("ca3e1e2a-7b3e-4d5a-9e8f-6f0c1a4b2d31");
    }

    public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        public Param_GenericObject() : base(new GH_ParamDescription("Generic Data", "Data", "Contains a collection of generic data")) { }
        public override Guid ComponentGuid => new Guid("8ec86459-bf01-4409-baee-174d0d2b13d0");
    }

    public class Param_Geometry : GH_PersistentParam<IGH_GeometricGoo>
    {
        public Param_Geometry() : base(new GH_ParamDescription("Geometry", "Geo", "Contains a collection of generic geometry")) { }
        public override Guid ComponentGuid => new Guid("ac2bc2cb-70fb-4dd5-9c78-7e1ea97fe278");
    }

    public class Param_Point : GH_PersistentParam<GH_Point>
    {
        public Param_Point() : base(new GH_ParamDescription("Point", "Pt", "Contains a collection of three-dimensional points")) { }
        public override Guid ComponentGuid => new Guid("fbac3e32-f100-4292-8692-77240a42fd1a");
    }

    public class Param_Vector : GH_PersistentParam<GH_Vector>
    {
        public Param_Vector() : base(new GH_ParamDescription("Vector", "Vec", "Contains a collection of three-dimensional vectors")) { }
        public override Guid ComponentGuid => new Guid("16ef3e75-e315-4899-b531-d3166b42dac9");

        /// <summary>When set, the vectors collected are made unit length.</summary>
        public bool Unitize { get; set; }

        public override void CollectData()
        {
            base.CollectData();
            if (!Unitize) return;
            foreach (var branch in m_data.Branches)
                for (var i = 0; i < branch.Count; i++)
                    if (branch[i] != null && !branch[i].Value.IsZero) branch[i] = new GH_Vector(branch[i].Value / branch[i].Value.Length);
        }
    }

    public class Param_Line : GH_PersistentParam<GH_Line>
    {
        public Param_Line() : base(new GH_ParamDescription("Line", "Ln", "Contains a collection of line segments")) { }
        public override Guid ComponentGuid => new Guid("8529dbdf-9b6f-42e9-8e1f-c7a2bde56a70");
    }

    public class Param_Plane : GH_PersistentParam<GH_Plane>
    {
        public Param_Plane() : base(new GH_ParamDescription("Plane", "Pln", "Contains a collection of three-dimensional planes")) { }
        public override Guid ComponentGuid => new Guid("4f8984c4-7c7a-4d69-b0a2-183cbb330d20");
    }

    public class Param_Circle : GH_PersistentParam<GH_Circle>
    {
        public Param_Circle() : base(new GH_ParamDescription("Circle", "Circle", "Contains a collection of circles")) { }
        public override Guid ComponentGuid => new Guid("d1028c72-ff86-4057-9eb0-36c687a4d98c");
    }

    public class Param_Rectangle : GH_PersistentParam<GH_Rectangle>
    {
        public Param_Rectangle() : base(new GH_ParamDescription("Rectangle", "Rec", "Contains a collection of rectangles")) { }
        public override Guid ComponentGuid => new Guid("abf9c670-5462-4cd8-acb3-f1ab0256dbf3");
    }

    public class Param_Box : GH_PersistentParam<GH_Box>
    {
        public Param_Box() : base(new GH_ParamDescription("Box", "Box", "Contains a collection of boxes")) { }
        public override Guid ComponentGuid => new Guid("c9482db6-bea9-448d-98ff-fed6d69a8efc");
    }

    public class Param_Curve : GH_PersistentParam<GH_Curve>
    {
        public Param_Curve() : base(new GH_ParamDescription("Curve", "Crv", "Contains a collection of generic curves")) { }
        public override Guid ComponentGuid => new Guid("d5967b9f-e8ee-436b-a8ad-29fdcecf32d5");
    }

    public class Param_Mesh : GH_PersistentParam<GH_Mesh>
    {
        public Param_Mesh() : base(new GH_ParamDescription("Mesh", "Mesh", "Contains a collection of polygon meshes")) { }
        public override Guid ComponentGuid => new Guid("1e936df3-0eea-4246-8549-514cb8862b7a");
    }

    public class Param_Surface : GH_PersistentParam<GH_Surface>
    {
        public Param_Surface() : base(new GH_ParamDescription("Surface", "Srf", "Contains a collection of generic surfaces")) { }
        public override Guid ComponentGuid => new Guid("deaf8653-5528-4286-807c-3de8b8dad781");
    }

    public class Param_Brep : GH_PersistentParam<GH_Brep>
    {
        public Param_Brep() : base(new GH_ParamDescription("Brep", "Brep", "Contains a collection of Breps")) { }
        public override Guid ComponentGuid => new Guid("919e146f-30ae-4aae-be34-4d72f555e7da");
    }
}
