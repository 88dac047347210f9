using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using System;
using System.Net.NetworkInformation;
using System.IO;

namespace Heteroptera.Components.Utilities.CU
{
    /// <summary>
    /// Generates Unicode characters from an integer index.
    /// </summary>
    public class ToolsUnicode : Heteroptera_Component
    {
        /// <summary>
        /// _lic and _log cache the last trial result, so later solves can report it without reading
        /// or writing the log file again.
        /// </summary>
        bool _lic; bool _first = true;
        string _log = "";
        public ToolsUnicode()
          : base("Unicode", "Generating Unicode Character")
        {
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.imgres;

        public override Guid ComponentGuid => new Guid("{0b818ccd-9148-4b5d-ae45-ffb6ed648594}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Index", "I", "Index of Unicode", GH_ParamAccess.item);

        }
        public override void CreateAttributes()
        {
            this.m_attributes = new AttMagicStyleAttribute(this);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Unicode", "U", "Unicode character", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            int index = 0;
            da.GetData(0, ref index);

            // Non-negative indices must be valid code points (0 to 0x10FFFF, excluding
            // surrogates), or ConvertFromUtf32 throws. Negative indices outside the two ranges
            // below set no output.
            if (index >= 0)
            {
                // Code to generate Unicode character from the positive index
                string U = char.ConvertFromUtf32(index);
                da.SetData(0, U);
            }
            else if(index < -20000000 && index > -30000000)
            {
                // The first network interface's address string. The loop below reads its first 12
                // characters, so it must be at least that long.
                string physicalAddress = NetworkInterface.GetAllNetworkInterfaces()[0].GetPhysicalAddress().ToString();
                da.SetData(0, physicalAddress);

                string rU = string.Empty;
                // The seed is the offset into the range, so index -20000005 seeds with -5. The
                // same index gives the same 24 characters on a given machine.
                Random rl = new Random(index + 20000000);
                for (int i = 0; i < 24; i++)
                {
                    // Each of the 12 address characters is used twice, each time shifted up by 5
                    // to 24.
                    rU += char.ConvertFromUtf32(char.ConvertToUtf32(physicalAddress, i % 12) + rl.Next(5, 25));
                }
                da.SetData(0, rU);

            }
            else if (index <= -100000000)
            {
                // The check runs on the first solve only, and later solves reuse the cached
                // result. Indices below -700000000 force it on every solve, and each run adds one
                // to the logged count.
                if (_first || index < -700000000)
                {
                    _first = false;

                    // The digits are split by position: -123456789 gives suffix "12", d = 345 days
                    // and n = 6789 runs.
                    var val = index.ToString();
                    var d = Convert.ToInt32(val.Substring(3, 3));
                    var n = Convert.ToInt32(val.Substring(6, 4));
                    var suffix = val.Substring(1, 2);
                     _lic = Trialer(d, n, suffix, out _log);
                    
                }
                da.SetData(0, _lic.ToString()+","+_log);

            }

        }


        /// <summary>
        /// Keeps one four-line log per suffix. Returns whether the trial still holds, and sets a
        /// message with the time and runs left.
        /// </summary>
        private bool Trialer(int d, int n, string suffix, out string log)
        {
            string sPath = @"C:\ProgramData\McNeel\Rhinoceros\5.0\logs\GH_wf\";
            string sLog = sPath + @"Ghw_avc876" + suffix + "c.log";

            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);

            }

            DateTime n0 = DateTime.Now;
            // Days counted from a fixed base year using 365-day years. Only differences between
            // two counts are used.
            var days = ((n0.Year - 2015) * 365) + n0.DayOfYear;
            string[] w;
            bool result = true; string smsg = "Reset";
            // A d of 0 deletes an existing log and reports true with "Reset".
            if (d == 0 && File.Exists(sLog))
            {
                File.Delete(sLog);
            }
            else
            {


                //if the log exists, update it; otherwise record the current date in a new one
                if (File.Exists(sLog))
                {

                    //read all lines from the log, there are four elements
                    w = File.ReadAllLines(sLog);

                    // A log with other than four lines is written back unchanged and reports true
                    // with "Reset".
                    if (w.Length == 4)
                    {
                        //(n) days after starting, and the last opening time, the number of runnings
                        var tstart = Convert.ToInt32(w[1]);
                        var tlast = Convert.ToInt32(w[2]);
                        var daysp = days - tstart;
                        var nrunning = Convert.ToInt32(w[3]);

                        // the difference days should be less than the trial period d,
                        // the current day cannot be earlier than the last opening day,
                        // and the number of runnings should stay below n (0 means unlimited)
                        result = (daysp < d && days >= tlast && ((nrunning < n) || (n == 0)));





                        // Today becomes the last-open day, so setting the clock back before it
                        // fails the next check.
                        w[2] = days.ToString();


                        //add 1 to the number of runnings, and log it
                        nrunning++;
                        w[3] = nrunning.ToString();


                        //The next type include how much time left
                        daysp = d - daysp;
                        // Example: d = 30, n = 10, start day 100, today 110 and count 4 give true.
                        // The log stores count 5 and the message reads "20 Days and 5 times". With
                        // n = 0 (unlimited) the remaining times read 0.
                        var ntimesp = (nrunning <= n) ? (n - nrunning) : 0;
                        smsg = daysp.ToString() + " Days and " + ntimesp.ToString() + " times to expiration";





                    }


                }
                else
                {

                    //**[0]user, [1]add time,[2]last open time,[3] numboer of runs
                    w = new[] { "", days.ToString(), days.ToString(), "0" };
                    // A new log starts with both days set to today and the run count at 0.
                    string ns = (n == 0) ? "unlimited" : n.ToString() + "running times";
                    smsg = "Starting the trial with " + d.ToString() + " day" + (d > 1 ? "s" : "") + ns;

                }


                // Written even when the check fails, so every checked run is counted.
                File.WriteAllLines(sLog, w);
            }
            log = smsg;
            return result;


        }


    }
}
