/*
 * Passes each incoming item through and flags whether it differs from the previous one, so
 * downstream components on the data output are expired only when the value changes. SolveInstance
 * compares the new item with the copy kept in last: first by type name, then, for seven built-in
 * goo types, by unwrapped value. It stores the result in isnew through newdata. AfterSolveInstance
 * always expires the recipients of the flag output, but those of the data output only when isnew
 * is true. The empty ExpireDownStreamObjects override keeps normal expiration from reaching them.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;
using Rhino.Geometry;

// ReSharper disable TooManyArguments

namespace Heteroptera.Components.Streaming.A;

public class Event_Gate : Heteroptera_Component
{
    public Event_Gate() : base("Event",
        "It passes data only if incoming is updated (data with a different value from the previous one)")
    {
    }

    protected override System.Drawing.Bitmap Icon => Resources.eventgate;

    public override Guid ComponentGuid => new Guid("fbcbbce0-e482-4e6b-b2d4-059a728896e9");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Data", "D", "Latest streaming data item", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.Register_GenericParam("Data", "D",
            "Data to determine whether it has been updated from the previous one \n(Receiving consecutive similar data prevents downstream expiration)",
            GH_ParamAccess.item);
        pManager.Register_BooleanParam("IsNew?", "N", "True: as receiving new data\nFalse: while receiving consecutive data"
            , GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        IGH_Goo d = null;
        if (!DA.GetData(0, ref d) || d == null) return;

        // A first item, or an item of a different type than the last one, always counts as new.
        if (last == null || last.TypeName != d.TypeName)
        {
            newdata(true);
        }
        else
        {
            // For type names not listed here newdata is not called, so isnew keeps the value set
            // on the previous solution.
            switch (d.TypeName)
            {
                case "Boolean":
                    newdata(checker<bool>(d));
                    break;
                case "Integer":
                    newdata(checker<int>(d));
                    break;
                case "Number":
                    newdata(checker<double>(d));
                    break;
                case "Text":
                    newdata(checker<string>(d));
                    break;
                case "Point":
                    newdata(checker<Point3d>(d));
                    break;
                case "Plane":
                    newdata(checker<Plane>(d));
                    break;
                case "Line":
                    newdata(checker<Line>(d));
                    break;
            }
        }

        // A duplicate is stored so the next solution compares against this solution's value.
        last = d.Duplicate();
        DA.SetData(1, isnew);
        DA.SetData(0, d);
    }

    private bool isnew;

    private void newdata(bool n)
    {
        isnew = n;
        if (n)
            sw = !sw;
    }

    private IGH_Goo last;
    private bool sw;

    /// <summary>
    /// Both casts depend on the caller having matched data and last by TypeName. Equals compares
    /// the unwrapped values, so 2.0 followed by 2.0 gives false, meaning not new.
    /// </summary>
    private bool checker<T>(IGH_Goo data)
    {
        var targetvalue = ((GH_Goo<T>)data).Value;
        var lastvalue = ((GH_Goo<T>)last).Value;
        return !Equals(targetvalue, lastvalue);
    }

    protected override void AfterSolveInstance()
    {
        foreach (var e in Params.Output[1].Recipients)
            e.ExpireSolution(true);

        if (isnew)
            foreach (var e in Params.Output[0].Recipients)
                e.ExpireSolution(true);
    }


    protected override void ExpireDownStreamObjects()
    {
    }
}
