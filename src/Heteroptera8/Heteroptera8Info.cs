/*
 * Supplies Grasshopper with this plugin's identity through read-only overrides of GH_AssemblyInfo:
 * display name, icon, version, description, a fixed id and author details. Several properties
 * forward to others, so editing one value also updates its pair: AssemblyName returns Name,
 * AssemblyVersion returns Version, and Description returns AssemblyDescription.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;
using System.Reflection;

namespace Heteroptera8
{
    public class Heteroptera8Info : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "Heteroptera";
            }
        }

        public override Bitmap Icon
        {
            get
            {
                return Heteroptera.Properties.Resources.heteroptera24;
            }
        }

        public override string Version
        {
            get
            {
                var attr = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                return attr?.InformationalVersion ?? Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public override string AssemblyName
        {
            get
            {
                return Name;
            }
        }

        public override string AssemblyVersion
        {
            get
            {
                return Version;
            }
        }

        public override string AssemblyDescription
        {
            get
            {
                return "A set of additional tools for grasshopper oriented on Uncertainty, Topology, Vectors, Streaming-Data ";
            }
        }

        public override string Description
        {
            get
            {
                return AssemblyDescription;
            }
        }

        public override Guid Id
        {
            get
            {
                // A new Guid object is built on each call, but its value never changes, so the
                // plugin keeps one identity across loads.
                return new Guid("08bdcae0-d034-48dd-a145-24a9fcf3d3ff");
            }
        }

        public override string AuthorName
        {
            get
            {
                return "Alex Sample,  Example Studio";
            }
        }

        public override string AuthorContact
        {
            get
            {
                return "contact@mail.example";
            }
        }
    }
}
