/*
 * Base class for the components: it fixes the category and derives each component's display name,
 * subcategory and ribbon exposure from its concrete type name and namespace.
 */
using Grasshopper.Kernel;
using System;
using System.Linq;

namespace Heteroptera
{
    public abstract class Heteroptera_Component : GH_Component
    {
        protected Heteroptera_Component(string nickname, string descripton) :
            base("Heteroptera", nickname, descripton, "Heteroptera", "NAN")
        {
            HandleCoordinate();
        }

        private char _mShelf = 'N';

        public override GH_Exposure Exposure => _mShelf switch
        {
            'A' => GH_Exposure.primary,
            'B' => GH_Exposure.secondary,
            'C' => GH_Exposure.tertiary,
            'D' => GH_Exposure.quarternary,
            'E' => GH_Exposure.quinary,
            'F' => GH_Exposure.senary,
            'G' => GH_Exposure.septenary,

            'N' => GH_Exposure.hidden,

            _ => GH_Exposure.septenary
        };

        public void HandleCoordinate()
        {
            var t = GetType();

            // Example: Project_On_Vector becomes Project On Vector, and the digits 1, 2 and 0
            // become separators.
            Name = t.Name.Replace('_', ' ')
                .Replace("1", " / ")
                .Replace("2", " +")
                .Replace("0", "-");

            var spaces = t.Namespace.Split('.').ToArray();
            // Obsolete types, and types whose third namespace part is Drafts, return before
            // SubCategory and the shelf are set, so they keep NAN and stay hidden.
            if (t.Name.ToUpper().Contains("OBSOLETE")) return;
            if (spaces.Length >= 3 && spaces[2] == "Drafts") return;
            if (spaces.Length < 3)
            {
                SubCategory = "Error!!";
                _mShelf = 'A';
                return;
            }


            SubCategory = spaces[2];

            // Example: Heteroptera.Components.Vectors.A_Vectors gives subcategory Vectors and
            // shelf 'A', which is primary. With no fourth part, 'S' falls through to septenary.
            _mShelf = spaces.Length >= 4 ? spaces[3][0] : 'S';

            if (NickName == "") NickName = t.Name.Replace("_", "");
        }
    }
}

namespace Heteroptera.Components.Vectors.A_Vectors
{
    // The component files name the base as if it stood here.
    public abstract class Heteroptera_Component(string nickname, string descripton) : Heteroptera.Heteroptera_Component(nickname, descripton);
}
