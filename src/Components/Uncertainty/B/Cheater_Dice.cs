/*
 * Rolls a weighted die: each roll picks one item from Data, with the odds set by the matching
 * entry in Chance, and returns both the picked items and their indices. Missing data falls back to
 * Heterotools.Diceholder. When Chance has no source at all, the component creates a new object
 * identified by numobjid, sets its Minimum to 0, Maximum to 1 and Count to the item count, and
 * wires it into the Chance input. Heterotools.Sumerdoms prepares the chance list, and
 * Heterotools.Domfinder turns each uniform draw into an item index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty.B
{
    public class Cheater_Dice:GH_Component_DoubleClick_Aware
    {
        /// <summary>
        /// Component GUID of the object that Geenconnect emits and that Setcontrollernumber
        /// requires before changing a source.
        /// </summary>
        private readonly Guid numobjid = new Guid("21553c44-ea62-475e-a8bb-62b2a3ee5ca5");
        /// <summary>
        /// Unseeded generator kept across solutions; it is replaced only when a seed is supplied.
        /// </summary>
        private Random rnd = new Random();
        public Cheater_Dice():base("Cheater_Dice","Dice with unequal chances for items"){}

        protected override Bitmap Icon => Resources.c_DiceCheat;

        public override Guid ComponentGuid => new Guid("{31acfb8c-2aff-438c-afaa-1499e2aa990c}");

        public override void OnDoubleClick()
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data","D","Possible data for dice",GH_ParamAccess.list);
            pManager.AddNumberParameter("Chance","C","Chance of election for each item",GH_ParamAccess.list);
            pManager.AddIntegerParameter("Number","N","Number of dice rolls", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Seed (Optional)","S","Optional Seed Dice",GH_ParamAccess.item);
            pManager[0].Optional=pManager[1].Optional=pManager[2].Optional=pManager[3].Optional=true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Result","R","the set of result data",GH_ParamAccess.list);
            pManager.Register_IntegerParam("Index","I","Index of selected items",GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance()
        {
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var num = 1; //取骰子数量，默认为1
            var chances=new List<double>();
            var ll = new List<object>();
            var seed = 0;
            da.GetData("Number", ref num);
            if (!da.GetDataList("Data",ll))
            {
                ll = Heterotools.Diceholder;
            }
            // A new source is created only when nothing is connected, so a connected source that
            // yields no data does not get a second one added. In the solution that creates the
            // source, chances is still empty, so the count check below warns and returns.
            if (!da.GetDataList("Chance", chances))
            {
                if (this.Params.Input[1].SourceCount == 0)
                {
                    Geenconnect(1, ll.Count);
                }
            }

            // A seed builds a fresh generator each solve, so seeded rolls repeat for identical
            // inputs.
            if (da.GetData("Seed (Optional)", ref seed))
            {
                rnd = new Random(seed);
            }
            // Each data item needs exactly one chance. On a mismatch, both outputs are left unset.
            if (ll.Count != chances.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,$"Use the same number of chances as possible data items");
                return;
            }

            var rl = new List<object>();
            var il = new List<int>();
            var doms = Heterotools.Sumerdoms(chances);
            for (var i = 0; i < num; i++)
            {
                // One uniform draw in [0,1) per roll; Domfinder's result indexes both the index
                // output and the data list.
                double total = rnd.NextDouble();
                var index = Heterotools.Domfinder(doms, total);
                il.Add(index);
                rl.Add(ll[index]);

            }

            da.SetDataList(0, rl);
            da.SetDataList(1, il);
        }

        /// <summary>
        /// Looks up the first source of the given input in the document. It sets that source's
        /// Count to num only if the source is top-level and carries the numobjid component GUID.
        /// This requires the input to have at least one source.
        /// </summary>
        private void Setcontrollernumber(int num, int port)
        {

            var numobj = this.OnPingDocument().FindObject(this.Params.Input[port].Sources[0].InstanceGuid, false);

            if (!numobj.Attributes.IsTopLevel || !numobj.ComponentGuid.Equals(numobjid))
            {
                return;
            }

            Utility.InvokeSetter(numobj, "Count", num);
        }

        /// <summary>
        /// Emits a new object, places it 280 units left of and 56 units above this component, and
        /// sets Minimum 0, Maximum 1 and Count num. It then adds the object to the document,
        /// connects it as a source of the given input, and expires it so it computes.
        /// </summary>
        private void Geenconnect(int port, int num)
        {
            var gh_component = Instances.ComponentServer.EmitObject(numobjid);

            gh_component.CreateAttributes();
            gh_component.Attributes.Pivot = new PointF(this.Attributes.Pivot.X - 280, this.Attributes.Pivot.Y - 56);
            Utility.InvokeSetter(gh_component, "Minimum", 0);
            Utility.InvokeSetter(gh_component, "Maximum", 1);
            Utility.InvokeSetter(gh_component, "Count", num);
            this.OnPingDocument().AddObject(gh_component, false, int.MaxValue);


            // The cast assumes the emitted object is a parameter that can be used as a source.
            IGH_Param param=(IGH_Param)gh_component;
            
            Params.Input[port].AddSource(param);
            gh_component.ExpireSolution(true);
        }
    }
}
