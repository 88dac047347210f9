/*
 * Produces a list of random doubles whose distribution is picked from a right-click menu and
 * stored under the "rMode" key. The menu handler saves the new mode index and expires the
 * solution. Before each solution, the stored index selects a generator delegate and a caption.
 * SolveInstance then calls that delegate once per requested number.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using H = Heteroptera.Properties.Resources;

namespace Heteroptera.Components.Uncertainty.A
{
    public class Random_Numbers : Random_Component
    {
        const string _randomModeS = "rMode";
        /// <summary>
        /// Two-letter prefixes of the menu item texts, listed in menu order, so a clicked item's
        /// text maps back to its mode index. The caption table below uses the same order.
        /// </summary>
        string[] modetect = new string[] { "No", "St", "Si", "Ga" };
        string[] messages = new string[] { "Normal", "Standard", "Sinusoidal", "Gaussian" };

        Func<double> RR;

        public Random_Numbers()
          : base("Random", "Generates random numbers.\nIn 'Normal Mode', numbers are generated in the range [0, 1]; otherwise, the range is [-1 to 1] in 'Standard' or 'Gaussian' modes.")
        { }

        protected override System.Drawing.Bitmap Icon => H.c_H_Random;

        public override Guid ComponentGuid => new Guid("{82cbfdc3-1fbd-4246-9cd2-6ad5b4768664}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            var Mod = GetValue(_randomModeS, 0);

            (GH_DocumentObject.Menu_AppendItem(menu, "Normal     [ 0 to 1]", Bipolariom, true, Mod == 0)).ToolTipText = "Random numbers are generated in the range 0 to 1";
            (GH_DocumentObject.Menu_AppendItem(menu, "Standard   [-1 to 1]", Bipolariom, true, Mod == 1)).ToolTipText = "Random numbers are generated in the range -1 to 1";
            (GH_DocumentObject.Menu_AppendItem(menu, "Sinusoidal [-1 to 1]", Bipolariom, true, Mod == 2)).ToolTipText = "Random numbers are generated in the range -1 to 1 with a higher probability near zero in a cylindrical distribution";
            (GH_DocumentObject.Menu_AppendItem(menu, "Gaussian   [-1 to 1]", Bipolariom, true, Mod == 3)).ToolTipText = "Random numbers are generated approximately in the range -1 to 1 with a higher probability near zero in a Gaussian distribution";

            GH_DocumentObject.Menu_AppendSeparator(menu);
        }

        /// <summary>
        /// Each menu item's text begins with its mode name, so its first two letters give the
        /// index; for example, "Sinusoidal [-1 to 1]" gives "Si", which is index 2. Undo is
        /// recorded before the value changes so the old mode can be restored.
        /// </summary>
        public void Bipolariom(object sender, EventArgs e)
        {
            RecordUndoEvent("rMode");
            SetValue("rMode", modetect.ToList().IndexOf(sender.ToString().Substring(0, 2)));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Number", "N", "The number of random numbers", GH_ParamAccess.item, 10);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Random", "R", "Random Number", GH_ParamAccess.list);
        }

        public override void OnDoubleClick() => RandomizeSeed();

        readonly double PI = Math.PI;

        /// <summary>
        /// Box-Muller transform of two uniform draws into a standard normal value, divided by 3 so
        /// that about 99.7% of results fall within -1 to 1. For example, u1 = e^-0.5 and u2 = 0
        /// give 1 · cos 0 / 3 ≈ 0.333.
        /// </summary>
        public double RandomGauss()
        {
            double u1 = Rnd();
            double u2 = Rnd();
            double z0 = Math.Sqrt(-2.0 * Math.Log(u1));
            double z1 = 2.0 * PI * u2;
            return z0 * Math.Cos(z1) / 3.0;
        }

        protected override void BeforeSolveInstance()
        {
            var mode = GetValue(_randomModeS, 0); ;
            // Mode 1 stretches a draw to the range -1 to 1. Mode 2 applies arcsine, which gathers
            // values toward zero; for example, a draw of 0.75 gives asin(0.5)/(π/2) = 1/3. Any
            // other index uses the Gaussian.
            RR = mode switch
            {
                0 => Rnd,
                1 => () => Rnd() * 2 - 1,
                2 => () => Math.Asin(2 * Rnd() - 1) / (Math.PI / 2),
                _ => RandomGauss
            };
            Message = messages[mode];

        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            int n = 0;
            da.GetData(0, ref n);

            // A negative count is used by its magnitude, so -5 yields five numbers, and zero
            // yields an empty list.
            if (n < 0) n = -n;

            da.SetDataList(0, Enumerable.Range(0, n).Select(i => RR()));
        }
    }
}
