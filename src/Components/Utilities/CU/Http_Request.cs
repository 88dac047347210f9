/*
 * A Grasshopper component that sends an HTTP request on a background task and outputs the response
 * text. SolveInstance reads the inputs only when Activate is set. It then marks the component as
 * waiting and starts the request. When the task finishes, it stores the text in Result and
 * re-solves the component on the UI thread with state set to responding. Downstream objects are
 * expired only during that re-solve.
 */
using Grasshopper.Kernel;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;
using Rhino;
using System.Collections.Generic;
using System.Threading.Tasks;
using Heteroptera.Kernel;
using Heteroptera.Properties;
using Rhino.Geometry;
using static Heteroptera.Kernel.Assets.HttpHelper;

namespace Heteroptera.Components.Utilities.CU;

public class Http_Request : GH_Component_With_Button
{
    /// <summary>
    /// waiting makes solves skip starting another request; responding lets downstream expiry
    /// through.
    /// </summary>
    private enum STATE
    {
        idle,
        responding,
        waiting
    }

    private static string[] ReqTypes = HeteropteraExtensions.GetNames<ReqType>();
    private static string[] ConTypes = HeteropteraExtensions.GetNames<ContentType>();
    string Result = "";

    STATE state;

    public Http_Request()
        : base("Http_Request", "Restful API Request",
            "Connect")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddTextParameter("URL", "", "API's URL", GH_ParamAccess.item);
        pManager.AddTextParameter("Data", "",
            "Data as keys and values separated by a delimiter in the following format >>\nkey:value",
            GH_ParamAccess.list);
        pManager.AddTextParameter("Delimiter", "D", "", GH_ParamAccess.item, ":");
        pManager.AddTextParameter("Auth", "A", "Authentication", GH_ParamAccess.item);
        var cm1 = pManager.AddIntegerParameter("RequestType", "RT", "Request Type", GH_ParamAccess.item, 0);
        var cm2 = pManager.AddIntegerParameter("DataType", "CT", "Content Type", GH_ParamAccess.item, 0);
        pManager[1].Optional = true;
        pManager[3].Optional = true;
        pManager[cm1].Fill<ReqType>();
        pManager[cm2].Fill<ContentType>();
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.Register_StringParam("Result", "R", "");
    }

    protected override void ExpireDownStreamObjects()
    {
        // Ordinary solves leave downstream objects untouched; only the re-solve after a response
        // propagates.
        if (state != STATE.responding) return;
        base.ExpireDownStreamObjects();
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // Emit the last stored response first, so solves while waiting still output it.
        DA.SetData(0, Result);
        if (state == STATE.waiting) return;

        var reQmod = 0;
        var coNmod = 0;

        DA.GetData(4, ref reQmod);
        // The remainder keeps the index inside the names array, so an input equal to its Length
        // selects entry 0.
        reQmod %= ReqTypes.Length;
        DA.GetData(5, ref coNmod);
        coNmod %= ConTypes.Length;
        Message = ReqTypes[reQmod] + "\n" + ConTypes[coNmod];

        if (!Activate)
            return;

        var auth = "";
        // A missing Auth input is passed on as null rather than an empty string.
        if (!DA.GetData("Auth", ref auth)) auth = null;

        string url = "", delim = ":";
        var data = new List<string>();

        DA.GetData(0, ref url);
        DA.GetDataList(1, data);
        DA.GetData(2, ref delim);
        // Set before the task starts, so solves triggered meanwhile return early.
        state = STATE.waiting;
        Message = "...";
        Task.Run(async () =>
        {
            var res = await Req(url, data, auth, (ContentType)coNmod, (ReqType)reQmod, delim)
                .ContinueWith(t => t.IsFaulted ? t.Exception.InnerException.Message : t.Result);
            Result = res;
            RhinoApp.InvokeOnUiThread( () =>
            {
                // Holding responding during ExpireSolution lets ExpireDownStreamObjects expire
                // downstream objects.
                state = STATE.responding;
                ExpireSolution(true);
                state = STATE.idle;
            });
        });
    }

    protected override System.Drawing.Bitmap Icon => Resources.WebRequest;

    public override System.Guid ComponentGuid => new ("67df74e2-c68a-4462-89c9-f8c24cdc67af");
}
