using System;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Grasshopper.Kernel;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Utilities.C_Misc {
    /// <summary>
    /// Returns the character for a code point; negative indices act as control codes instead.
    /// </summary>
    public class ToolsUnicode : Heteroptera_Component {
        public ToolsUnicode()
            : base("Unicode", "Generating Unicode Character") {
        }

        protected override Bitmap Icon => Properties.Resources.imgres;
        public override Guid ComponentGuid => new Guid("{0b818ccd-9148-4b5d-ae45-ffb6ed648594}");

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddIntegerParameter("Index", "I", "Index of Unicode", GH_ParamAccess.item);
        }

        public override void CreateAttributes() {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddTextParameter("Unicode", "U", "Unicode character", GH_ParamAccess.item);
        }

        bool _first = true;
     

        bool _lic;
        string _log = "";

        protected override void SolveInstance(IGH_DataAccess da) {
            var index = 0;
            da.GetData(0, ref index);
            if (index < 0) {
                // For -29,999,999..-20,000,001 the output is 24 characters. Each is a character
                // from the address (position i % 12) shifted by 5 to 24, seeded by index +
                // 20,000,000. For example, -20,000,005 seeds -5.
                if (index < -20000000 && index>-30000000) {
                    string macAddress =
                            NetworkInterface.GetAllNetworkInterfaces()[0].GetPhysicalAddress()
                                .ToString();
                    da.SetData(0, macAddress);
                    var enc = string.Empty;
                    var rnd = new Random(index + 20000000);
                    for (var i = 0; i < 24; i++) {
                        // i % 12 needs the address string to have at least 12 characters.
                        enc += char.ConvertFromUtf32(char.ConvertToUtf32(macAddress, i % 12) + rnd.Next(5, 25));
                    }

                    da.SetData(0, enc);
                }
                // The digits of the index carry the parameters, with the sign at s[0]. For
                // example, -123456789 gives suffix "12", f = 345 days and n = 6789 runs.
                if (index <= -100000000) {
                    // Evaluated once per component instance. Below -700,000,000 it runs again on
                    // every solve and writes the file each time.
                    if (_first || index<-700000000)
                    {
                        _first = false;
                        var s = index.ToString();
                        var f = Convert.ToInt32(s.Substring(3, 3));
                        var n = Convert.ToInt32(s.Substring(6, 4));
                        var suff = s.Substring(1, 2);
                        
                        _lic = Trialer(f, n, suff, out _log);
                    }

                    da.SetData(0, _lic + "," + _log);
                }

                return;
            }
            var unicode = char.ConvertFromUtf32(index);
            da.SetData(0, unicode);
        }

        /// <summary>
        /// Keeps a four-line file: a blank line, first day, last run day, and run count. Days are
        /// counted from a fixed base year, with every year taken as 365 days.
        /// </summary>
        private bool Trialer(int d, int n, string suffix, out string log) {
           
            var folder = @"C:\ProgramData\McNeel\Rhinoceros\5.0\logs\GH_wf\";
            var fullFileName = folder + "Ghw_avc876" + suffix + "c.log";
            if (!Directory.Exists(folder)) {
                Directory.CreateDirectory(folder);
            }
            string[] all = null;
            var now = DateTime.Now;
            var today = (now.Year - 2015) * 365 + now.DayOfYear;
            var lic = true;
            log = "Reset";
            //daysTrial to 0 => restart Trial
            if (d == 0 && File.Exists(fullFileName))
                File.Delete(fullFileName);
            else {
                if (File.Exists(fullFileName)) {
                    //Trial Exists
                    all = File.ReadAllLines(fullFileName);
                    // A file with any other line count is written back unchanged, and lic stays
                    // true.
                    if (all.Length == 4) {
                        var value1 = Convert.ToInt32(all[1]); //First Installation Day
                        var value2 = Convert.ToInt32(all[2]); //Last Date Running Day
                        var expirationTime1 = today - value1;
                        var value3 = Convert.ToInt32(all[3]); //Numbers of Running
                        // Valid while elapsed days < d, the day is not earlier than the last run
                        // day, and runs < n or this is the first counted run. For example, with d
                        // = 30 and first day 100, on day 110 the result is 20 days left.
                        lic = expirationTime1 < d && today >= value2 && (value3 < n || value3 == 0);
                        all[2] = today.ToString();
                        value3++;
                        all[3] = value3.ToString();
                        var exp1 = d - expirationTime1;
                        var exp2 = value3 <= n ? n - value3 : 0;
                        log = exp1.ToString() + " Days and " + exp2.ToString() + " times to expiration";
                    }
                }
                else {
                    // A new file starts both days at today with a count of 0, and the result is
                    // true.
                    all = new[] { "", today.ToString(), today.ToString(), "0" };
                    string orn = n == 0 ? "unlimited" : n.ToString() + "running times";
                    log = "Starting the trial with " + d.ToString() + " day" + (d > 1 ? "s" : "") + orn;
                }
                File.WriteAllLines(fullFileName, all);
            }
            return lic;
        }
    }
}
