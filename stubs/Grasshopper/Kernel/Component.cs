// Stand-in for Grasshopper's GH_Component: parameter registration and the solution of one
// component, with Grasshopper's data matching (item access iterates items, list access branches,
// tree access runs once; the shorter input repeats its last item or branch).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_Component : IGH_ActiveObject, IGH_PreviewObject
    {
        GH_ComponentParamServer Params { get; }
        string Message { get; set; }
    }

    /// <summary>A component whose parameters can be added and removed (on the canvas, or by itself).</summary>
    public interface IGH_VariableParameterComponent
    {
        bool CanInsertParameter(GH_ParameterSide side, int index);
        bool CanRemoveParameter(GH_ParameterSide side, int index);
        IGH_Param CreateParameter(GH_ParameterSide side, int index);
        bool DestroyParameter(GH_ParameterSide side, int index);
        void VariableParameterMaintenance();
    }

    /// <summary>An object that can put its geometry in the modelling program's document.</summary>
    public interface IGH_BakeAwareObject
    {
        bool IsBakeCapable { get; }
        void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids);
        void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids);
    }

    public interface IGH_DataAccess
    {
        int Iteration { get; }
        bool GetData<T>(int index, ref T destination);
        bool GetData<T>(string name, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataList<T>(string name, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool GetDataTree<T>(string name, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int index, object data);
        bool SetData(string name, object data);
        bool SetData(int index, object data, int itemIndexOverride);
        bool SetDataList(int index, IEnumerable data);
        bool SetDataList(int index, IEnumerable data, int listIndexOverride);
        bool SetDataList(string name, IEnumerable data);
        bool SetDataTree(int index, IGH_DataTree tree);
        bool SetDataTree(int index, IGH_Structure tree);
        GH_Path ParameterTargetPath(int index);
    }

    public class GH_ComponentParamServer : IEnumerable<IGH_Param>
    {
        private readonly GH_Component _owner;
        internal GH_ComponentParamServer(GH_Component owner) { _owner = owner; }

        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();

        public bool RegisterInputParam(IGH_Param p) => Register(p, Input, GH_ParamKind.input);
        public bool RegisterOutputParam(IGH_Param p) => Register(p, Output, GH_ParamKind.output);
        public bool RegisterInputParam(IGH_Param p, int index) => Register(p, Input, GH_ParamKind.input, index);
        public bool RegisterOutputParam(IGH_Param p, int index) => Register(p, Output, GH_ParamKind.output, index);

        public bool UnregisterOutputParameter(IGH_Param p)
        {
            p.RemoveAllSources();
            foreach (var r in p.Recipients.ToList()) r.RemoveSource(p);
            return Output.Remove(p);
        }

        /// <summary>Adopts the parameters the component put into its lists itself, as registered ones are, and lays it out anew.</summary>
        public void OnParametersChanged()
        {
            foreach (var p in Input.Where(p => ((GH_DocumentObject)p).Owner != _owner).ToList()) Register(p, Input, GH_ParamKind.input);
            foreach (var p in Output.Where(p => ((GH_DocumentObject)p).Owner != _owner).ToList()) Register(p, Output, GH_ParamKind.output);
            _owner.Attributes.ExpireLayout();
        }

        private bool Register(IGH_Param p, List<IGH_Param> side, GH_ParamKind kind, int index = int.MaxValue)
        {
            var o = (GH_DocumentObject)p;
            o.Owner = _owner;
            if (p is IGH_ParamKindSetter k) k.SetKind(kind);
            if (!side.Contains(p)) side.Insert(Math.Min(Math.Max(index, 0), side.Count), p);
            p.Attributes = new GH_LinkedParamAttributes(p, _owner.Attributes);
            return true;
        }

        public IEnumerator<IGH_Param> GetEnumerator() => Input.Concat(Output).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    internal interface IGH_ParamKindSetter { void SetKind(GH_ParamKind kind); }

    public abstract class GH_Component : GH_ActiveObject, IGH_Component, IGH_PreviewObject, IGH_BakeAwareObject
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; }
        public string Message { get; set; }
        /// <summary>How many times SolveInstance has been called in this solution, the current call included.</summary>
        public int RunCount { get; private set; }

        public static double DocumentTolerance() => Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
        public static double DocumentAngleTolerance() => Rhino.RhinoDoc.ActiveDoc.ModelAngleToleranceRadians;

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }

        public override void CreateAttributes() => m_attributes = new GH_ComponentAttributes(this);

        // Preview: by default the geometry in the outputs.
        public bool Hidden { get; set; }
        private IEnumerable<IGH_Goo> OutputData =>
            Params.Output.Where(p => !((IGH_PreviewObject)p).Hidden).SelectMany(p => p.VolatileData.AllData(true));
        private IEnumerable<IGH_GeometricGoo> PreviewData => OutputData.OfType<IGH_GeometricGoo>();
        public virtual bool IsPreviewCapable => PreviewData.Any() || OutputData.OfType<IGH_PreviewData>().Any();
        public virtual BoundingBox ClippingBox
        {
            get
            {
                var box = BoundingBox.Empty;
                foreach (var g in PreviewData) box.Union(g.Boundingbox);
                foreach (var d in OutputData.OfType<IGH_PreviewData>()) box.Union(d.ClippingBox);
                return box;
            }
        }

        public virtual void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Hidden) return;
            var data = PreviewData.ToList();
            var points = data.OfType<GH_Point>().Select(g => g.Value).ToList();
            if (points.Count > 0) args.Display.DrawPoints(points, Rhino.Display.PointStyle.X, 2, args.WireColour);
            var lines = data.OfType<GH_Line>().Select(g => g.Value).ToList();
            if (lines.Count > 0) args.Display.DrawLines(lines, args.WireColour, 1);
            foreach (var c in data.OfType<GH_Curve>()) args.Display.DrawCurve(c.Value, args.WireColour, 1);
            var wires = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour, 1);
            foreach (var d in OutputData.OfType<IGH_PreviewData>()) d.DrawViewportWires(wires);
        }

        public virtual void DrawViewportMeshes(IGH_PreviewArgs args) { }

        // Baking: the geometry in the outputs goes into the document, from the "Bake..." menu item;
        // a component that bakes in its own way can always bake.
        public virtual bool IsBakeCapable => PreviewData.Any() ||
            GetType().GetMethod(nameof(BakeGeometry), new[] { typeof(Rhino.RhinoDoc), typeof(List<Guid>) }).DeclaringType != typeof(GH_Component);
        public virtual void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids) => BakeGeometry(doc, null, obj_ids);

        public virtual void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
        {
            foreach (var g in PreviewData.OfType<IGH_BakeAwareData>())
                if (g.BakeGeometry(doc, att, out var id)) obj_ids.Add(id);
        }

        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            if (IsBakeCapable) Menu_AppendItem(menu, "Bake...", (s, e) => BakeGeometry(Rhino.RhinoDoc.ActiveDoc, new List<Guid>()));
            return true;
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu) => AppendAdditionalComponentMenuItems(menu);
        protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) { }

        public override void ClearData()
        {
            base.ClearData();
            foreach (var p in Params) p.ClearData();
        }

        protected override void ExpireDownStreamObjects() => ExpireRecipients(Params.Output);

        public override void CollectData()
        {
            foreach (var p in Params.Input) p.CollectData();
            base.CollectData();
        }

        /// <summary>Runs SolveInstance once per iteration that the inputs' data matching gives.</summary>
        public override void ComputeData()
        {
            foreach (var p in Params.Output) p.ClearData();
            var mark = ClearCount;
            var missing = Params.Input.Where(p => !p.Optional && p.VolatileDataCount == 0).ToList();
            if (missing.Count > 0)
            {
                foreach (var p in missing)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {p.NickName} failed to collect data");
                Phase = GH_SolutionPhase.Computed;
                return;
            }
            try { Solve(); }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message); }
            // Expired while it ran (by itself or by what it touched): it solves again.
            Phase = ClearCount == mark ? GH_SolutionPhase.Computed : GH_SolutionPhase.Blank;
        }

        private void Solve()
        {
            RunCount = 0;
            BeforeSolveInstance();
            var access = new GH_DataAccess(this);
            var matched = Params.Input.Where(p => p.Access != GH_ParamAccess.tree).ToList();
            var master = matched.OrderByDescending(p => p.VolatileData.PathCount).FirstOrDefault();
            var branches = matched.Count == 0 ? 1 : Math.Max(1, matched.Max(p => p.VolatileData.PathCount));
            for (var b = 0; b < branches; b++)
            {
                access.Branch = b;
                var items = Params.Input.Where(p => p.Access == GH_ParamAccess.item).Select(p => access.BranchOf(p)?.Count ?? 0);
                var count = Math.Max(1, items.DefaultIfEmpty(0).Max());
                access.MasterPath = master == null || master.VolatileData.PathCount == 0
                    ? new GH_Path(0)
                    : master.VolatileData.Paths[Math.Min(b, master.VolatileData.PathCount - 1)];
                access.ItemCount = count;
                for (var i = 0; i < count; i++)
                {
                    access.Item = i;
                    RunCount++;
                    try { SolveInstance(access); }
                    catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message); }
                    access.Iteration++;
                }
            }
            AfterSolveInstance();
        }

        public class GH_InputParamManager : GH_ParamManager
        {
            internal GH_InputParamManager(GH_Component owner) : base(owner, true) { }
        }

        public class GH_OutputParamManager : GH_ParamManager
        {
            internal GH_OutputParamManager(GH_Component owner) : base(owner, false) { }
        }

        /// <summary>Adds parameters to one side of a component.</summary>
        public abstract class GH_ParamManager
        {
            private readonly GH_Component _owner;
            private readonly bool _input;

            internal GH_ParamManager(GH_Component owner, bool input) { _owner = owner; _input = input; }

            private List<IGH_Param> Side => _input ? _owner.Params.Input : _owner.Params.Output;
            public IGH_Param this[int index] => Side[index];
            public int ParamCount => Side.Count;

            public int AddParameter(IGH_Param p)
            {
                if (_input) _owner.Params.RegisterInputParam(p); else _owner.Params.RegisterOutputParam(p);
                return Side.Count - 1;
            }

            public int AddParameter(IGH_Param p, string name, string nickname, string description, GH_ParamAccess access)
            {
                p.Name = name; p.NickName = nickname; p.Description = description; p.Access = access;
                return AddParameter(p);
            }

            public void RegisterParam(IGH_Param p) => AddParameter(p);
            public void RegisterParam(IGH_Param p, string name, string nickname, string description) =>
                AddParameter(p, name, nickname, description, p.Access);
            public void RegisterParam(IGH_Param p, string name, string nickname, string description, GH_ParamAccess access) =>
                AddParameter(p, name, nickname, description, access);

            /// <summary>Hides a parameter's preview; an index past the parameters is passed over.</summary>
            public void HideParameter(int index) { if (index >= 0 && index < Side.Count && Side[index] is IGH_PreviewObject po) po.Hidden = true; }

            private int Add<TParam, TGoo, TValue>(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<TValue> defaults)
                where TParam : GH_PersistentParam<TGoo>, new() where TGoo : class, IGH_Goo
            {
                var p = new TParam();
                if (defaults != null) p.SetPersistentData(defaults.Cast<object>().ToArray());
                return AddParameter(p, name, nickname, description, access);
            }

            private int Add<TParam, TGoo>(string name, string nickname, string description, GH_ParamAccess access, object def)
                where TParam : GH_PersistentParam<TGoo>, new() where TGoo : class, IGH_Goo =>
                Add<TParam, TGoo, object>(name, nickname, description, access, def == null ? null : new[] { def });

            public int AddNumberParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Number, GH_Number>(n, nn, d, a, null);
            public int AddNumberParameter(string n, string nn, string d, GH_ParamAccess a, double def) => Add<Param_Number, GH_Number>(n, nn, d, a, def);
            public int AddNumberParameter(string n, string nn, string d, GH_ParamAccess a, IEnumerable<double> def) => Add<Param_Number, GH_Number, double>(n, nn, d, a, def);
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Integer, GH_Integer>(n, nn, d, a, null);
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a, int def) => Add<Param_Integer, GH_Integer>(n, nn, d, a, def);
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a, IEnumerable<int> def) => Add<Param_Integer, GH_Integer, int>(n, nn, d, a, def);
            public int AddTextParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_String, GH_String>(n, nn, d, a, null);
            public int AddTextParameter(string n, string nn, string d, GH_ParamAccess a, string def) => Add<Param_String, GH_String>(n, nn, d, a, def);
            public int AddBooleanParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Boolean, GH_Boolean>(n, nn, d, a, null);
            public int AddBooleanParameter(string n, string nn, string d, GH_ParamAccess a, bool def) => Add<Param_Boolean, GH_Boolean>(n, nn, d, a, def);
            public int AddIntervalParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Interval, GH_Interval>(n, nn, d, a, null);
            public int AddIntervalParameter(string n, string nn, string d, GH_ParamAccess a, Interval def) => Add<Param_Interval, GH_Interval>(n, nn, d, a, def);
            public int AddPointParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Point, GH_Point>(n, nn, d, a, null);
            public int AddPointParameter(string n, string nn, string d, GH_ParamAccess a, Point3d def) => Add<Param_Point, GH_Point>(n, nn, d, a, def);
            public int AddVectorParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Vector, GH_Vector>(n, nn, d, a, null);
            public int AddVectorParameter(string n, string nn, string d, GH_ParamAccess a, Vector3d def) => Add<Param_Vector, GH_Vector>(n, nn, d, a, def);
            public int AddPlaneParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Plane, GH_Plane>(n, nn, d, a, null);
            public int AddPlaneParameter(string n, string nn, string d, GH_ParamAccess a, Plane def) => Add<Param_Plane, GH_Plane>(n, nn, d, a, def);
            public int AddColourParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Colour, GH_Colour>(n, nn, d, a, null);
            public int AddColourParameter(string n, string nn, string d, GH_ParamAccess a, Color def) => Add<Param_Colour, GH_Colour>(n, nn, d, a, def);
            public int AddGenericParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_GenericObject(), n, nn, d, a);
            public int AddGeometryParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_Geometry(), n, nn, d, a);
            public int AddCurveParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Curve, GH_Curve>(n, nn, d, a, null);
            public int AddLineParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Line, GH_Line>(n, nn, d, a, null);
            public int AddRectangleParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Rectangle, GH_Rectangle>(n, nn, d, a, null);
            public int AddRectangleParameter(string n, string nn, string d, GH_ParamAccess a, Rectangle3d def) => Add<Param_Rectangle, GH_Rectangle>(n, nn, d, a, def);
            public int AddCircleParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Circle, GH_Circle>(n, nn, d, a, null);
            public int AddBoxParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Box, GH_Box>(n, nn, d, a, null);
            public int AddMeshParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Mesh, GH_Mesh>(n, nn, d, a, null);
            public int AddSurfaceParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Surface, GH_Surface>(n, nn, d, a, null);
            public int AddBrepParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Brep, GH_Brep>(n, nn, d, a, null);
            public int AddTransformParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Transform, GH_Transform>(n, nn, d, a, null);
            public int AddPathParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_StructurePath, GH_StructurePath>(n, nn, d, a, null);
            public int AddFieldParameter(string n, string nn, string d, GH_ParamAccess a) => Add<Param_Field, GH_Field>(n, nn, d, a, null);

            // The older registration names; outputs default to item access.
            public void Register_DoubleParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddNumberParameter(n, nn, d, a);
            public void Register_IntegerParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddIntegerParameter(n, nn, d, a);
            public void Register_StringParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddTextParameter(n, nn, d, a);
            public void Register_BooleanParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddBooleanParameter(n, nn, d, a);
            public void Register_IntervalParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddIntervalParameter(n, nn, d, a);
            public void Register_PointParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddPointParameter(n, nn, d, a);
            public void Register_VectorParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddVectorParameter(n, nn, d, a);
            public void Register_PlaneParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddPlaneParameter(n, nn, d, a);
            public void Register_ColourParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddColourParameter(n, nn, d, a);
            public void Register_GenericParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddGenericParameter(n, nn, d, a);
            public void Register_GeometryParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddGeometryParameter(n, nn, d, a);
            public void Register_CurveParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddCurveParameter(n, nn, d, a);
            public void Register_LineParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddLineParameter(n, nn, d, a);
            public void Register_RectangleParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddRectangleParameter(n, nn, d, a);
            public void Register_BRepParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddBrepParameter(n, nn, d, a);
            public void Register_FieldParam(string n, string nn, string d, GH_ParamAccess a = GH_ParamAccess.item) => AddFieldParameter(n, nn, d, a);
            public void Register_MatrixParam(string n, string nn = null, string d = "", GH_ParamAccess a = GH_ParamAccess.item) => Add<Param_Matrix, GH_Matrix>(n, nn ?? n, d, a, null);
        }
    }

    /// <summary>What one SolveInstance call sees: the current branch and item of every input.</summary>
    internal class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component _owner;
        internal GH_DataAccess(GH_Component owner) { _owner = owner; }

        public int Iteration { get; set; }
        internal int Branch, Item, ItemCount;
        internal GH_Path MasterPath;

        internal IList BranchOf(IGH_Param p)
        {
            var data = p.VolatileData;
            return data.PathCount == 0 ? null : data.get_Branch(Math.Min(Branch, data.PathCount - 1));
        }

        private int In(string name) => _owner.Params.Input.FindIndex(p => p.Name == name || p.NickName == name);
        private int Out(string name) => _owner.Params.Output.FindIndex(p => p.Name == name || p.NickName == name);

        internal static bool Cast<T>(object item, out T result)
        {
            result = default;
            if (item == null) return false;
            if (item is T t) { result = t; return true; }
            var goo = item as IGH_Goo;
            if (typeof(IGH_Goo).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract && !typeof(T).IsInterface)
            {
                var target = (IGH_Goo)Activator.CreateInstance(typeof(T));
                if (!target.CastFrom(item)) return false;
                result = (T)target;
                return true;
            }
            if (goo != null && goo.CastTo(out result)) return true;
            if (!GH_Convert.TryConvert(item, typeof(T), out var v)) return false;
            result = (T)v;
            return true;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            if (index < 0 || index >= _owner.Params.Input.Count) return false;
            var p = _owner.Params.Input[index];
            var branch = BranchOf(p);
            if (branch == null || branch.Count == 0) return false;
            var item = branch[p.Access == GH_ParamAccess.item ? Math.Min(Item, branch.Count - 1) : 0];
            if (!Cast(item, out T value))
            {
                if (item != null)
                    _owner.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Data conversion failed from {((IGH_Goo)item).TypeName} to {typeof(T).Name}");
                return false;
            }
            destination = value;
            return true;
        }

        public bool GetData<T>(string name, ref T destination) => GetData(In(name), ref destination);

        public bool GetDataList<T>(int index, List<T> list)
        {
            if (index < 0 || index >= _owner.Params.Input.Count) return false;
            var branch = BranchOf(_owner.Params.Input[index]);
            if (branch == null || branch.Count == 0) return false;
            foreach (var item in branch)
            {
                if (Cast(item, out T v)) list.Add(v);
                else if (item == null) list.Add(default);
                else _owner.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Data conversion failed from {((IGH_Goo)item).TypeName} to {typeof(T).Name}");
            }
            return true;
        }

        public bool GetDataList<T>(string name, List<T> list) => GetDataList(In(name), list);

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = null;
            if (index < 0 || index >= _owner.Params.Input.Count) return false;
            var data = _owner.Params.Input[index].VolatileData;
            if (data is GH_Structure<T> same) { tree = same; return true; }
            tree = new GH_Structure<T>();
            foreach (var path in data.Paths)
            {
                var target = tree.EnsurePath(path);
                foreach (var item in data.get_Branch(path))
                    target.Add(Cast(item, out T v) ? v : default);
            }
            return true;
        }

        public bool GetDataTree<T>(string name, out GH_Structure<T> tree) where T : IGH_Goo => GetDataTree(In(name), out tree);

        public GH_Path ParameterTargetPath(int index)
        {
            var p = _owner.Params.Output[index];
            return p.Access != GH_ParamAccess.item && ItemCount > 1 ? MasterPath.AppendElement(Item) : MasterPath;
        }

        private IGH_ParamData Output(int index) =>
            index < 0 || index >= _owner.Params.Output.Count ? null : (IGH_ParamData)_owner.Params.Output[index];

        public bool SetData(int index, object data)
        {
            var p = Output(index);
            if (p == null) return false;
            p.AppendVolatile(ParameterTargetPath(index), data);
            return true;
        }

        public bool SetData(string name, object data) => SetData(Out(name), data);

        /// <summary>Puts the item at the given place in its list rather than at the end.</summary>
        public bool SetData(int index, object data, int itemIndexOverride)
        {
            var p = Output(index);
            if (p == null) return false;
            p.SetVolatile(ParameterTargetPath(index), itemIndexOverride, data);
            return true;
        }

        /// <summary>Puts the list in the branch whose last index is the given one rather than this iteration's.</summary>
        public bool SetDataList(int index, IEnumerable data, int listIndexOverride) =>
            Output(index) != null && SetList(index, MasterPath.CullElement().AppendElement(listIndexOverride), data);

        public bool SetDataList(int index, IEnumerable data) => Output(index) != null && SetList(index, ParameterTargetPath(index), data);

        private bool SetList(int index, GH_Path path, IEnumerable data)
        {
            var p = Output(index);
            p.EnsureVolatilePath(path);
            if (data != null)
                foreach (var item in data) p.AppendVolatile(path, item);
            return true;
        }

        public bool SetDataList(string name, IEnumerable data) => SetDataList(Out(name), data);

        /// <summary>Sets each branch of the tree, replacing what an earlier call put on that path.</summary>
        public bool SetDataTree(int index, IGH_DataTree tree)
        {
            var p = Output(index);
            if (p == null) return false;
            for (var i = 0; i < tree.Paths.Count; i++)
            {
                p.ResetVolatilePath(tree.Paths[i]);
                foreach (var item in tree.Branch(i)) p.AppendVolatile(tree.Paths[i], item);
            }
            return true;
        }

        public bool SetDataTree(int index, IGH_Structure tree)
        {
            var p = Output(index);
            if (p == null) return false;
            foreach (var path in tree.Paths)
            {
                p.ResetVolatilePath(path);
                foreach (var item in tree.get_Branch(path)) p.AppendVolatile(path, item);
            }
            return true;
        }
    }
}
