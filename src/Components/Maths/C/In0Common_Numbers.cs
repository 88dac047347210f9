/*
 * Folds a list of integers pairwise into their greatest common divisor and least common multiple.
 * The GCD uses a subtraction-based Euclid step, and each LCM is derived from that GCD.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;

namespace Heteroptera.Components.Maths.C
{
    public class In0Common_Numbers : Heteroptera_Component
    {
        public In0Common_Numbers() :
            base("LCM/GMD", "Retrieve 'Greatest common divisor' and 'Least common multiple' from a set of integers")
        {
        }
        protected override Bitmap Icon { get => Resources.GMD; }

        public override Guid ComponentGuid => new Guid("{b774ad09-a926-4c1a-899d-00a3457b0769}");

        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Numbers", "N", "A set of Integers", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("GCD", "GCD", "Greatest common divisor", GH_ParamAccess.item);
            pManager.AddIntegerParameter("LCM", "LCM", "Least common multiple", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<int> In = new List<int>();
            da.GetDataList(0, In);
            // A list with fewer than two numbers sets neither output.
            if (In.Count > 1)
            {
                int lcm = In[0];
                int gcd = lcm;
                // Both results fold left to right, with each step combining the running value and
                // the next number.
                for (int i = 1; i < In.Count; i++)
                {
                    lcm = GetLcm(lcm, In[i]);
                    gcd = GetGcd(gcd, In[i]);
                }


                da.SetData(1, lcm);
                da.SetData(0, gcd);
            }
        }

        private int GetGcd(int num1, int num2)
        {
            num1 = Math.Abs(num1);
            num2 = Math.Abs(num2);
            // With a zero argument the result is the other absolute value, and GCD(0,0) is 0;
            // returning here also keeps the subtraction loop from running forever on a zero.
            if (num1 == 0 || num2 == 0) { return num1 + num2; }

            // Repeatedly subtracts the smaller value from the larger; for 12 and 18 the pair goes
            // (12,18) to (12,6) to (6,6), and 6 is returned.
            while (num1 != num2)
            {

                if (num1 > num2) { num1 = num1 - num2; }
                if (num2 > num1) { num2 = num2 - num1; }

            }

            return num1;
        }

        /// <summary>
        /// For 12 and 18 the result is (12/6)*18 = 36. num1 and num2 keep their signs here, so a
        /// negative input can give a negative LCM; for example, -4 and 6 give -12.
        /// </summary>
        private int GetLcm(int num1, int num2)
        {
            int gcd = GetGcd(num1, num2);
            // Dividing before multiplying keeps the intermediate value no larger than the LCM; a
            // zero GCD only happens when both numbers are zero.
            return gcd == 0 ? 0 : (num1 / gcd) * num2;
        }


    }
}
