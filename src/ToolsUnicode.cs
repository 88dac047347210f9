/*
 * Maps an integer input to a text output in three ranges. A non-negative index gives the Unicode
 * character with that code point. An index strictly between -30,000,000 and -20,000,000 gives a
 * 24-character string built from the first network interface's physical address shifted by a
 * seeded Random. An index at or below -100,000,000 runs Trialer on a usage record file and outputs
 * its boolean and message joined by a comma. Any other negative index sets no output.
 */
using System;
using Grasshopper.Kernel;
using System.IO;
using System.Net.NetworkInformation;

namespace Heteroptera
{
    public class ToolsUnicode : GH_Component
    {
        /// <summary>
        /// Cached result and message of the last Trialer run, reused until the check runs again.
        /// </summary>
        private bool _lic;
        /// <summary>
        /// True until the first trial check; after that the check reruns only for indexes below
        /// -700,000,000.
        /// </summary>
        private bool _first = true;

        private string _log = "";

        public ToolsUnicode()
            : base("Unicode", "Unicode", "Generating Unicode Character",
                Heteroptera.Properties.Resources.HeteroTitle,
                Heteroptera.Properties.Resources.ToolSub)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.septenary;


        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.imgres;

        public override Guid ComponentGuid => new Guid("{0b818ccd-9148-4b5d-ae45-ffb6ed648594}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Index", "I", "Index of Unicode", GH_ParamAccess.item);
        }

        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Unicode", "U", "Unicode character", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            int index = 0;
            da.GetData(0, ref index);

            if (index >= 0)
            {
                // Example: 65 gives "A". ConvertFromUtf32 throws for values above 0x10FFFF and for
                // the surrogate range 0xD800–0xDFFF.
                string unicodeChar = Char.ConvertFromUtf32(index);
                da.SetData(0, unicodeChar);
            }
            else if (index < -20000000 && index > -30000000)
            {
                // PhysicalAddress.ToString gives hexadecimal digits without separators, 12 of them
                // for a 6-byte address.
                string mac = NetworkInterface.GetAllNetworkInterfaces()[0].GetPhysicalAddress().ToString();
                da.SetData(0, mac);

                String randomName = String.Empty;
                // The seed falls between -10,000,000 and 0, e.g. -20000001 gives -1; the same
                // index yields the same sequence.
                Random rn = new Random(index + 20000000);
                for (int i = 0; i < 24; i++)
                    randomName += Char.ConvertFromUtf32(Char.ConvertToUtf32(mac, i%12) + rn.Next(5, 25));
                // Replaces the address set above, so only this string is output.
                da.SetData(0, randomName);
            }
            else if (index <= -100000000)
            {
                if (_first || index < -700000000)
                {
                    _first = false;
                    string indexString = index.ToString();
                    // Slices the decimal text of the index, where position 0 is the minus sign.
                    // For example, -123456789 gives suffix "12", d = 345 and n = 6789.
                    int d = System.Convert.ToInt32(indexString.Substring(3, 3));
                    int n = System.Convert.ToInt32(indexString.Substring(6, 4));
                    string suffix = indexString.Substring(1, 2);
                    _lic = Trialer(d, n, suffix, out _log);
                }
                // For example, "True,Reset" when d is 0.
                da.SetData(0,_lic+","+_log);
            }

        }

        private bool Trialer(int d, int n, string suffix, out string log)
        {
            // The folder is created when missing; suffix picks the file name, so each suffix keeps
            // its own record.
            string path = @"C:\ProgramData\McNeel\Rhinoceros\5.0\logs\GH_wf\";
            string filePath = path + @"Ghw_avc876" + suffix + @"c.log";
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            string[] includedCache;

            DateTime now = DateTime.Now;

            // Day count from a fixed base year, counting every year as 365 days.
            int input = (now.Year - 2015)*365 + now.DayOfYear; //todays gh date

            // Both defaults stay when d is 0 or when the existing file does not have exactly four
            // lines.
            Boolean licensed = true;
            string histText = "Reset";

            // d = 0 deletes the record and returns true without writing; when there is no file, it
            // falls through and a new record is created.
            if (d == 0 && File.Exists(filePath)) //reset
            {
                File.Delete(filePath);
            }
            else
            {
                if (File.Exists(filePath)) //if the file exists
                {
                    includedCache = File.ReadAllLines(filePath);

                    if (includedCache.Length == 4)
                    {
                        var pini = Convert.ToInt32(includedCache[1]);
                        var psi = Convert.ToInt32(includedCache[2]);
                        var dater = input - pini;
                        var status = Convert.ToInt32(includedCache[3]);

                        // Example: d=30, start 100, today 110, last use 105, count 3, n=10 gives
                        // 10<30, 110≥105 and 3<10, so the result is true. The message then reads
                        // "20 Days and 6 times to expiration", and the stored count becomes 4.
                        licensed = dater < d && input >= psi && (status < n || status == 0) ;
                        includedCache[2] = input.ToString(); //update last active date
                        status++; //add times
                        includedCache[3] = status.ToString(); //update status
                        var left = d - dater; //updated days left
                        string usetimes = status <= n ? (n - status).ToString() : "0";

                        histText = left.ToString() + " Days and "+ usetimes + " times to expiration";
                    }
                }
                else //file create
                {
                    // A new record starts and last-used today with a count of 0, and licensed
                    // stays true.
                    includedCache = new[] { "", input.ToString(), input.ToString(), "0" };
                    string storeddata = n == 0 ? "unlimited" : n.ToString() + "running times";
                    histText = "Starting the trial with " + d.ToString() + " day" + (d>1? "s" : "") + storeddata;
                }

                // Written for both new and existing records; a file with another line count is
                // written back unchanged.
                File.WriteAllLines(filePath, includedCache);
            }
            log = histText;

            return licensed;
        }

    }
}
