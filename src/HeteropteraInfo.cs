/*
 * Supplies the plug-in's identity to Grasshopper: name, icons, version, description, author fields
 * and a fixed assembly Guid. The assembly name, version and description reuse the general ones.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace Heteroptera
{
    public class HeteropteraInfo : GH_AssemblyInfo
    {
        public override string Name => "Heteroptera";
        public override Bitmap Icon => Properties.Resources.heteroptera;
        public override Bitmap AssemblyIcon => Properties.Resources.heteroptera;

        public override string Version => "7.8.4";

        public override string AssemblyName => Name;
        public override string AssemblyVersion => Version;

        public override string AssemblyDescription =>
            "A set of additional tools for grasshopper oriented on Uncertainty, Topology, Vectors, Streaming-Data ";

        public override string Description => AssemblyDescription;


        public override Guid Id => new Guid("08bdcae0-d034-48dd-a145-24a9fcf3d3ff");

        public override string AuthorName => "Sample Author,  Example Studio";
        public override string AuthorContact => "author@studio.example";
    }
}
