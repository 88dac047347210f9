/*
 * Keeps an editable list of node-to-node connections over a node count and outputs it as node→node
 * and edge→node topology. The list is seeded from the topology input when Reset is set, trimmed
 * when the Number input changes, and toggled one connection at a time through NewTc, whose setter
 * re-runs the solution. Each solve sorts the connections and writes them out. Write and Read store
 * the node count and connection pairs in the document, so edits persist with it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Topology;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;
using Rhino.Geometry;
using Point = Rhino.Geometry.Point;

// ReSharper disable BuiltInTypeReferenceStyle

namespace Heteroptera.Components.Networks.B_Rebuild{
    public class Modify_Topology :Vectors.A_Vectors.Heteroptera_Component{
        /// <summary>
        /// Pending connection; SolveInstance consumes it and clears this field directly, so the
        /// setter's ExpireSolution is not triggered a second time.
        /// </summary>
        private TC _newTc;

        public float Forsize;

        /// <summary>
        /// The edited connections, kept between solves and sorted by A then B at the end of each
        /// solve.
        /// </summary>
        public List<TC> Cons=new List<TC>();

        public int Nn=8;

        public bool Reset;

        /// <summary>
        /// Setting a connection expires the solution, so the next solve adds or removes it.
        /// </summary>
        public TC NewTc{
            get => _newTc;
            set{
                _newTc=value;

                ExpireSolution(true);
            }
        }

        public static double Pi=Math.PI;

        public double Size;

        public List<int[]> Straits=new List<int[]>();

        public GH_Structure<GH_Integer> PTopo=new GH_Structure<GH_Integer>();

        public Modify_Topology()
            : base("NetworkEditor", "Edit the topology of a network or create a network by topology"){
        }

        protected override Bitmap Icon => Resources.te;

        public override Guid ComponentGuid => new Guid("{e5c0836b-4b6c-4bba-96d7-b116625ce07e}");

        public override void CreateAttributes(){
            m_attributes=new AttTopoedit(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager){
            pManager.AddIntegerParameter("Number", "", "Node Number", GH_ParamAccess.item);
            pManager.AddParameter(ParamTopo.Param_NN());
            pManager[0].Optional=true;
            pManager[1].Optional=true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager){
            pManager.RegisterParam(ParamTopo.Param_NN());
            pManager.RegisterParam(ParamTopo.Param_EN());
        }

        protected override void BeforeSolveInstance(){
            Forsize=100;

            Straits=new List<int[]>();
        }

        /// <summary>
        /// Reads node→node adjacency, where the branch index is the node. Only neighbours with a
        /// higher index are kept, so each pair appears once: branches {1,2}, {0,2}, {0,1} give
        /// (0,1), (0,2), (1,2).
        /// </summary>
        private static List<TC> Coner(GH_Structure<GH_Integer> s){
            var r=new List<TC>();
            for(var index=0;index<s.Branches.Count;index++){ // ReSharper disable once AccessToModifiedClosure
                s.Branches[index].Select(i=>i.Value).Where(i=>i>index).ToList().ForEach(i =>r.Add(new TC(-1,index,i)));
            }

            return r;
        }


        protected override void SolveInstance(IGH_DataAccess da){
            if(Reset){
                // The undo record is taken before the list is replaced, so the previous
                // connections can be restored.
                RecordUndoEvent("Reset.PIT");
                Reset=false;
                da.GetDataTree(1,out GH_Structure<GH_Integer> i);
                // Fewer than two branches falls back to 8 nodes.
                Nn=i.PathCount<2? 8:i.PathCount;
                Cons=Coner(i);
            }


            var num=0;
            if(da.GetData(0,ref num)){
                // Values of 0 or 1 are ignored, and the node count stays as it was.
                if(num>1){
                    Nn=num;
                    if(Nn<2){
                        Nn=2;
                    }

                    // Drops connections whose B index lies beyond the new count, e.g. with 5 nodes
                    // (1,4) stays and (2,5) goes.
                    Cons=Cons.Where(i=>i.B<Nn).ToList();
                }
            }

            // Grows with the square root of the node count: 9 nodes give 40 × 3 = 120.
            Forsize=40*(float)Math.Sqrt(Nn);

            if(NewTc!=null){
                if(NewTc.IsNormal){
                    RecordUndoEvent("Connection");
                    // A connection already in the list (by TC equality) is removed, and otherwise
                    // it is added, so picking it again toggles it.
                    var index=Cons.IndexOf(NewTc);
                    if(index<0){
                        Cons.Add(NewTc);
                    } else{
                        Cons.RemoveAt(index);
                    }
                }

                _newTc=null;
            }

            Cons=Cons.OrderBy(i=>i.A).ThenBy(i=>i.B).ToList();
            PTopo=Cons.C2P(Nn).ToTree();
            da.SetDataTree(0, PTopo);
            da.SetDataTree(1,Ct(Cons));
        }

        /// <summary>
        /// Gives each connection its own branch {A, B}, numbered from 0 in list order, which is the
        /// edge→node form.
        /// </summary>
        private static DataTree<int> Ct(List<TC> a){
            var t=new DataTree<int>();
            var x=0;
            foreach(var i in a){
                var p=new GH_Path(x++);
                t.Add(i.A, p);
                t.Add(i.B, p);
            }

            return t;
        }
        
        /// <summary>
        /// Pairs are stored under the key "cons" at consecutive indices, with A at 2k and B at
        /// 2k+1; Read depends on this layout and on Count.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer){
            var index=0;
            writer.SetInt32("NN", Nn);
            writer.SetInt32("Count", Cons.Count);
            foreach(var i in Cons){
                writer.SetInt32("cons", index++, i.A);
                writer.SetInt32("cons", index++, i.B);
            }

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader){
            Nn=reader.GetInt32("NN");
            var c=reader.GetInt32("Count");
            Cons.Clear();
            for(var i = 0;i<c;i++){
                Cons.Add(new TC(i,reader.GetInt32("cons",i*2),reader.GetInt32("cons",i*2+1)));
            }

            return base.Read(reader);
        }

        private DataTree<int> Treemaker(GH_Structure<GH_Integer> s){
            var tree = new DataTree<int>();
            foreach(var i in s.Paths){
                tree.AddRange(s.get_DataList(i).Select(i=>i.Value),i);
            }

            return tree;
        }
    }
}
