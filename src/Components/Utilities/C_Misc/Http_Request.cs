using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;

namespace Heteroptera.Components.Utilities.C_Misc {
    /// <summary>
    /// Sends a request when the button is active and shows the last response received.
    /// </summary>
    public class Http_Request : GH_Component_With_Button {
        public Http_Request()
            : base("Http_Request", "Restful API Request", "Connect") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddTextParameter("URL", "", "API's URL", GH_ParamAccess.item);
            pManager.AddTextParameter("Data", "", "Data as keys and values separated ba an deliminator", GH_ParamAccess.list);
            pManager.AddTextParameter("Deliminator", "D", "", GH_ParamAccess.item, ":");
            pManager.AddIntegerParameter("Type", "T", "Requst Type", GH_ParamAccess.item, 0); 

          // With no Data, the request is sent with an empty dictionary.
          pManager[1].Optional = true;
                                                                     
            var integer = pManager[3] as Param_Integer;

            // The integer i maps to (HttpHelper.ReqType)i, so the enum values must run 0..n-1 in
            // declaration order.
            ReqTypes = Enum.GetNames(typeof(HttpHelper.ReqType));
            for (int i = 0; i < ReqTypes.Length; i++) {
                integer.AddNamedValue(ReqTypes[i], i);
            }

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.Register_StringParam("Result", "R", "", GH_ParamAccess.item); }

        private bool Requesting = false;
        private string[] ReqTypes = new string[] {};
        private string Result = "";

        protected override void SolveInstance(IGH_DataAccess DA) {
            // While a request is pending, a solve sets no output.
            if (Requesting) return;

            int type = 0;
            DA.GetData(3, ref type);
            // Wraps larger values. For example, 5 with four request types selects 1.
            type = type%ReqTypes.Length;

            Message = ReqTypes[type];
            if (Activate) {
                string url = "";
                var data = new List<string>();
                string deliminator = ":";

                DA.GetData(0, ref url);
                DA.GetDataList(1, data);
                DA.GetData(2, ref deliminator);

                var deli = deliminator.ToCharArray();

                var dic = new Dictionary<string, string>();
                try {
                    // Each entry is split on any deliminator character, and only the first two
                    // pieces are used. An entry without a separator, or a repeated key, throws and
                    // ends in the format error.
                    foreach (var ds in data.Select(j => j.Split(deli)))
                        dic.Add(ds[0], ds[1]);
                }
                catch (Exception) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Enter correct format of data");
                    return;
                }

                Requesting = true;
                Message = "...";
                
                // PostDone is passed as the completion callback. It clears Requesting and triggers
                // a new solve.
                HttpHelper.Req(url, dic, PostDone,(HttpHelper.ReqType)type);
            }

            // Result holds the last completed response, or "" before any has arrived.
            DA.SetData(0, Result);
        }

        private void PostDone(string s) {
            Requesting = false;
            Result = s;
            // The re-solve publishes the new Result, because Requesting is already false.
            ExpireSolution(true);
        }

        protected override Bitmap Icon => Properties.Resources.WebRequest;
        public override Guid ComponentGuid => new Guid("67df74e2-c68a-4462-89c9-f8c24cdc67af");
    }
}
