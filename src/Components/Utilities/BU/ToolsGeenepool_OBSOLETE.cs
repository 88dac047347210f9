/*
 * Pushes the Count, Decimals, Minimum and Maximum inputs to every Gene Pool wired into the first
 * input, and can randomize those pools on double-click. Sources are kept only when they are
 * top-level objects with the Gene Pool component id. Each value is compared with the last one
 * pushed, which is stored per slot in _h, and is sent only when it changes. Any change, or a
 * randomize, raises Refresh, and after the solution every pool is expired so it recomputes with
 * its new settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;

namespace Heteroptera.Components.Utilities.BU
{
    public class ToolsGeenepool_OBSOLETE : GH_Component_DoubleClick_Aware
    {
        public bool Refresh; 
        /// <summary>
        /// Last pushed values: Count, interval minimum ×100000, interval maximum ×100000 and
        /// Decimals. Each slot is null until its first push, so the first value always counts as a
        /// change.
        /// </summary>
        private readonly int?[]_h = new int?[4];

        /// <summary>
        /// Gene Pools found in the latest solution; AfterSolveInstance expires the objects in this
        /// list.
        /// </summary>
        private List<IGH_DocumentObject> _k;

        /// <summary>
        /// Set by a double-click while Randomize Mode is on, and consumed by the next solution.
        /// </summary>
        private bool _randomize;

        private readonly Guid _gnpg = new Guid("21553c44-ea62-475e-a8bb-62b2a3ee5ca5");

        public ToolsGeenepool_OBSOLETE() : base("GNC", "Controlling Interval ,Decimal-Number and the number of sliders in a GenePool\n" +
                                                       "Double-Click on component to randomize the pool") { }

        protected override Bitmap Icon => Properties.Resources.GenePoolController;

        public override Guid ComponentGuid => new Guid("{7b909903-754b-45b5-9950-398cadd07291}");

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Randomize Mode", rand, true, GetValue("rand", false)).ToolTipText =
                "Randomizing mode by randomizing amount";
            Menu_AppendDigitScrollerItem(menu, 0, 10, 2, 1);
        }

        private void rand(object sender, EventArgs e)
        {
           RecordUndoEvent("Rand mode") ;
            SetValue("rand", !GetValue("rand", false));
            ExpireSolution(true);
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("<<Gene Pool", "<<", "input jack \n(Connect a GenePool here to control it) ", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Count", "C", "The Number of sliders", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Domain", "I", "Interval of sliders", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Decimal", "D", "Decimal place for slider", GH_ParamAccess.item);
            pManager.AddNumberParameter("Randomize Amount", "R", "The amount of randomization done by double click un component", GH_ParamAccess.item , 0.1);
            
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void AfterSolveInstance()
        {
            if (!Refresh) return;
            Refresh = false;
            // Runs after the solution so each pool is expired once, after every setter has been
            // applied.
            _k.ForEach(i =>{i.ExpireSolution(true); });
        }


        protected override void BeforeSolveInstance()
        {
            // Cleared before each solution so only changes found in this one trigger expiry.
            Refresh = false;
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Sources that are nested or of another component type are ignored.
            _k = Params.Input[0].Sources.Where(p => p.Attributes.IsTopLevel
                                                     && p.ComponentGuid.Equals(_gnpg)).Cast<IGH_DocumentObject>().ToList();
           
            var c = 1;
            var i = new Interval();
            var d = 2;
            if (
                da.GetData(1, ref c)
                && Hist(ref _h[0], c)
            )
                foreach (var o in _k)
                    Utility.InvokeSetter(o, "Count", c);

            if (
                da.GetData(3, ref d)  && Hist(ref _h[3], d)
            )
                foreach (var o in _k)
                    Utility.InvokeSetter(o, "Decimals", d);

            if (da.GetData(2, ref i))
            {
                // The interval ends are scaled before the cast to int, so changes down to 0.00001
                // are detected; the | records both ends.
                if (

                    Hist(ref _h[1], (int) (i.Min * 100000)) | Hist(ref _h[2], (int) (i.Max * 100000))
                )
                    foreach (var o in _k)
                    {
                        Utility.InvokeSetter(o, "Minimum", i.Min);
                        Utility.InvokeSetter(o, "Maximum", i.Max);
                    }
            }

            // Randomize runs once per double-click while the mode is on.
            if (!_randomize) return;
            _randomize = false;
            var rand = 0.0;
            // If no value arrives, the amount stays 0.0.
            da.GetData(4, ref rand);
            foreach (var o in _k) Utility.InvokeMethod(o, "Randomize" , rand);
            Refresh = true;
        }

        /// <summary>
        /// Stores b in slot a and flags a refresh when it differs, returning whether it did. A
        /// Count of 5 following a pushed 5 returns false and leaves the pools untouched.
        /// </summary>
        private bool Hist(ref int? a, int b)
        {
            if (a == b) return false;
            a = b;
            Refresh = true;
            return true;
        }

        public override void OnDoubleClick()
        {
            // Only records the request; nothing is randomized until this component solves again.
            _randomize = GetValue("rand", false);
        }
    }
}
