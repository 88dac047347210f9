/*
 * Task-capable counterpart of Heteroptera_Component with the same exposure mapping, except that
 * HandleCoordinate returns the display name and the constructor assigns it.
 */
using Grasshopper.Kernel;
using System;
using System.Linq;

namespace Heteroptera
{
    public abstract class Heteroptera_TaskableComponent<T> : GH_TaskCapableComponent<T>
    {
        public Heteroptera_TaskableComponent(string nickname, string descripton) :
            base("Heteroptera", nickname, descripton, "Heteroptera", "NAN")
        {
            Name = HandleCoordinate();
        }

        private char _mShelf = 'N';

        public override sealed GH_Exposure Exposure => _mShelf switch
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

        public string HandleCoordinate()
        {
            var t = GetType();

            var spaces = t.Namespace.Split('.').ToArray();
            // Namespaces with fewer than three parts get subcategory Error!! but keep shelf 'N',
            // so they stay hidden.
            if (spaces.Length < 3)
            {
                SubCategory = "Error!!";
                return 
                    t.Name;
            }

            // Obsolete types keep subcategory NAN and stay hidden, and there is no Drafts check
            // here.
            if (t.Name.ToUpper().Contains("OBSOLETE")) return
                    t.Name;

            SubCategory = spaces[2];

            _mShelf = spaces.Length >= 4 ? spaces[3][0] : 'S';

            if (NickName == "") NickName = t.Name.Replace("_", "");

            // Only underscores and zeros are rewritten here, so the digits 1 and 2 stay as they
            // are.
            return
                    t.Name.Replace("_", " ")
                    .Replace("0", "-");
        }
    }
}
