// Stand-in for Grasshopper's graph mapper: graph types (curves over 0..1 with grips that shape them),
// the container that frames a graph, and the Graph Mapper that maps numbers through it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Graphs
{
    public enum GH_GripConstraint { none, horizontal, vertical }

    /// <summary>A point that shapes a graph, in the graph's 0..1 square.</summary>
    public class GH_GraphGrip
    {
        public GH_GraphGrip(double x, double y, GH_GripConstraint constraint) { X = x; Y = y; Constraint = constraint; }
        public double X { get; set; }
        public double Y { get; set; }
        public GH_GripConstraint Constraint { get; }
    }

    /// <summary>A graph type: ValueAt maps 0..1 onto 0..1; its grips shape the equation.</summary>
    public abstract class GH_AbstractGraph
    {
        private readonly List<GH_GraphGrip> _grips = new List<GH_GraphGrip>();

        protected GH_AbstractGraph(string name, string description) { Name = name; Description = description; }

        public string Name { get; }
        public string Description { get; }
        public abstract Guid GraphTypeID { get; }
        public abstract Image Icon_16x16 { get; }
        public abstract bool IsValid { get; }
        public abstract double ValueAt(double t);

        public List<GH_GraphGrip> Grips => _grips;
        protected void AddGrip(GH_GraphGrip grip) => _grips.Add(grip);
        protected virtual void CreateGrips() { }
        protected virtual void UpdateEquation() { }
        protected abstract GH_AbstractGraph CreateDerivedDuplicate();
        /// <summary>The stand-in keeps no sampled curves, so there is nothing to clear.</summary>
        protected void ClearCaches() { }

        public virtual bool Write(GH_IWriter writer) => true;
        public virtual bool Read(GH_IReader reader) => true;

        /// <summary>Creates the grips (once) and derives the equation from them, as the mapper does before use.</summary>
        public void PrepareForUse()
        {
            if (_grips.Count == 0) CreateGrips();
            UpdateEquation();
        }
    }

    /// <summary>A graph in a frame: x from X0..X1 onto the graph's 0..1, its value onto Y0..Y1.</summary>
    public class GH_GraphContainer
    {
        private GH_AbstractGraph _graph;

        public double X0 { get; set; }
        public double X1 { get; set; } = 1;
        public double Y0 { get; set; }
        public double Y1 { get; set; } = 1;

        public GH_AbstractGraph Graph
        {
            get => _graph;
            set
            {
                _graph = value;
                _graph?.PrepareForUse();
            }
        }

        public double ValueAt(double x) => Y0 + (Y1 - Y0) * Graph.ValueAt((x - X0) / (X1 - X0));
    }
}

namespace Grasshopper.Kernel.Special
{
    /// <summary>Maps each number it collects through its container's graph; without a graph it passes nothing.</summary>
    public class GH_GraphMapper : GH_Param<GH_Number>
    {
        public GH_GraphMapper() : base(new GH_ParamDescription("Graph Mapper", "Graph", "Represents a numeric mapping function"), GH_ParamAccess.list) { }
        public override Guid ComponentGuid => new Guid("bc984576-7aa6-491f-a91d-e444c33675a7");

        public GH_GraphContainer Container { get; } = new GH_GraphContainer();

        public override void CollectData()
        {
            base.CollectData();
            if (Container.Graph == null) m_data.Clear();
            foreach (var branch in m_data.Branches)
                for (var i = 0; i < branch.Count; i++)
                    if (branch[i] != null) branch[i] = new GH_Number(Container.ValueAt(branch[i].Value));
        }

        /// <summary>One item a graph type that the loaded assemblies offer; a click puts it in the container.</summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            foreach (var type in Instances.ComponentServer.GraphTypes)
            {
                var proxy = (GH_AbstractGraph)Activator.CreateInstance(type);
                Menu_AppendItem(menu, proxy.Name, (s, e) =>
                {
                    Container.Graph = (GH_AbstractGraph)Activator.CreateInstance(type);
                    ExpireSolution(true);
                }, true, Container.Graph?.GraphTypeID == proxy.GraphTypeID);
            }
        }

        public override bool Write(GH_IWriter writer)
        {
            base.Write(writer);
            var frame = writer.CreateChunk("Container");
            frame.SetDoubleArray("Frame", new[] { Container.X0, Container.X1, Container.Y0, Container.Y1 });
            if (Container.Graph == null) return true;
            frame.SetString("GraphType", Container.Graph.GraphTypeID.ToString());
            return Container.Graph.Write(frame.CreateChunk("Graph"));
        }

        public override bool Read(GH_IReader reader)
        {
            base.Read(reader);
            if (!(reader.FindChunk("Container") is GH_IReader frame)) return true;
            var f = frame.GetDoubleArray("Frame");
            Container.X0 = f[0]; Container.X1 = f[1]; Container.Y0 = f[2]; Container.Y1 = f[3];
            if (!frame.ItemExists("GraphType")) return true;
            var type = Instances.ComponentServer.GraphTypes.FirstOrDefault(t =>
                ((GH_AbstractGraph)Activator.CreateInstance(t)).GraphTypeID.ToString() == frame.GetString("GraphType"));
            if (type == null) return false;
            var graph = (GH_AbstractGraph)Activator.CreateInstance(type);
            graph.Read(frame.FindChunk("Graph"));
            Container.Graph = graph;
            return true;
        }
    }
}
