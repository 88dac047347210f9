/*
 * Removes the union of the void intervals from the union of the domain intervals. Intermege first
 * merges both lists into sorted, non-overlapping runs. Each void is then applied in turn to the
 * domain list, which is edited in place by removing, trimming or splitting domains, so later voids
 * see the results of earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;

using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Maths.D
{
    public class Subtract_Domains : Heteroptera_Component
    {
        public Subtract_Domains() :
            base("Dom-", "Calculate the result of subtraction from a set of domains by another set of domains")
        {
        }
        protected override Bitmap Icon { get => Resources.intrvl_01; }

        public override Guid ComponentGuid => new Guid("{a12a67b7-3216-4967-8f67-bee7031b9045}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domains", "D", "Domains to subtract from", GH_ParamAccess.list);
            pManager.AddIntervalParameter("Voids", "V", "Domains as Voids", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntervalParam("Domains", "D", "Merged Domains", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            // retrieve domains
            List<Interval> I = new List<Interval>();
            da.GetDataList(0, I);
            I = Intermege(I);

            // retrieve voids
            List<Interval> void_list = new List<Interval>();
            da.GetDataList(1, void_list);
            void_list = Intermege(void_list);

            foreach (Interval vd in void_list)
            {
                int d = 0;
                while (d < I.Count)
                {
                    //get base interval
                    while (d < I.Count && vd.IncludesInterval(I[d])) { I.RemoveAt(d); }
                    if (d >= I.Count) break;
                    // The strict checks exclude the domain's own endpoints, so a void that merely
                    // touches a domain leaves it unchanged.
                    if (I[d].IncludesParameter(vd.T0, true))
                    {
                        // A void strictly inside a domain splits it: the right part [vd.T1, T1] is
                        // inserted right after d, and the left part is trimmed below. For D=[0,10]
                        // and V=[3,5] the result is [0,3] and [5,10].
                        if (I[d].IncludesParameter(vd.T1, true))
                        {
                            Interval ina = new Interval(vd.T1, I[d].T1);
                            if (I.Count > d + 1)
                            {
                                I.Insert(d + 1, ina);
                            }
                            else
                            {
                                I.Add(ina);
                            }
                        }
                        I[d] = new Interval(I[d].T0, vd.T0);
                    }
                    else if (I[d].IncludesParameter(vd.T1, true))
                    {
                        // A void covering the domain's start trims it from the left. Because
                        // domains are sorted and disjoint, no later domain reaches back into this
                        // void, so the scan for it stops.
                        I[d] = new Interval(vd.T1, I[d].T1);
                        break;
                    }
                    d++;

                }
            }



            da.SetDataList(0, I);


        }
        /// <summary>
        /// Sorts the list passed in, in place, by low ends. A running interval then swallows each
        /// next interval that starts inside it, growing to that interval's end when it reaches
        /// further.
        /// </summary>
        public List<Interval> Intermege(List<Interval> I)
        {
            List<Interval> In = new List<Interval> { };
            I.Sort((t, n) => t.Min.CompareTo(n.Min));
            Interval Translator = I[0];
            Translator.MakeIncreasing();
            for (int v = 0; v < I.Count - 1; v++)
            {
                Interval Comparator = I[v + 1];
                Comparator.MakeIncreasing();
                if (!Translator.IncludesParameter(Comparator.T1))
                {
                    if (Translator.IncludesParameter(Comparator.T0))
                    {
                        Translator.Grow(Comparator.T1);
                    }
                    else
                    {
                        In.Add(Translator);
                        Translator = Comparator;
                    }
                }
            }
            In.Add(Translator);
            return In;
        }
    }
}
