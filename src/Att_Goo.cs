using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;

namespace Heteroptera
{
    /// <summary>
    /// Object attributes as parameter data. Text starting with '%' names the layer (made when it is
    /// missing), other text names the object, and a colour becomes the object's colour.
    /// </summary>
    public class Att_Goo : GH_Goo<ObjectAttributes>
    {
        public Att_Goo() : base(new ObjectAttributes()) { }

        public Att_Goo(ObjectAttributes attributes) : base(attributes) { }

        /// <summary>
        /// Starts from empty attributes and applies the text as CastFrom would.
        /// </summary>
        public Att_Goo(string text) : this()
        {
            CastFrom(text);
        }

        public override IGH_Goo Duplicate() => new Att_Goo(Value.Duplicate());

        public override string TypeName => "Hetero.Attribute";

        /// <summary>
        /// The layer is printed as its index, not its name.
        /// </summary>
        public override string ToString() => $"Attribute (Name: {Value.Name}, Layer: {Value.LayerIndex}, Colour: {Value.ObjectColor.Name})";

        public override bool CastFrom(object source)
        {
            // Goo is unwrapped first, so a text or colour parameter's data casts like its plain
            // value.
            var value = source is IGH_Goo goo ? goo.ScriptVariable() : source;
            switch (value)
            {
                case ObjectAttributes attributes:
                    // A copy, so later changes here leave the source attributes as they were.
                    Value = attributes.Duplicate();
                    return true;
                // Only the layer changes. Name, colour and the other fields are kept, so casting
                // both a layer text and a name into one value gives both.
                case string text when text.StartsWith("%"):
                    Value.LayerIndex = Tools_QuickBake.GetLayerindex(text.Substring(1), RhinoDoc.ActiveDoc);
                    return true;
                case string text:
                    Value.Name = text;
                    return true;
                // The colour source is switched as well, so the object shows this colour instead
                // of its layer's.
                case Color colour:
                    Value.ObjectColor = colour;
                    Value.ColorSource = ObjectColorSource.ColorFromObject;
                    return true;
            }
            return false;
        }
    }

    public class Att_Par : GH_PersistentParam<Att_Goo>
    {
        public Att_Par() : base(new GH_InstanceDescription("Attribute", "A", Tools_QHatch.attdefine, "Params", "Primitive")) { }

        /// <summary>
        /// Saved definitions refer to this parameter by this guid.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{2D6E9B47-3C1A-4F0E-8B5D-7A91C4E2F063}");
    }
}
