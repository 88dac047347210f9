using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Heteroptera.Kernel.Assets
{
    public static class HeteroCommon
    {
        /// <summary>
        /// Gets the enum names of an enum type with underscores replaced by blank spaces
        /// </summary>
        /// <typeparam name="T">The enum type</typeparam>
        /// <returns>The list of enum names</returns>
        public static List<string> GetEnumNames<T>()
        {
            // For example, "Very_Low" becomes "Very Low".
            return (from i in Enum.GetNames(typeof(T)) select i.Replace("_"," ")).ToList();
        }
        
        private static Font _font;

        /// <summary>
        /// The font is built once and cached here, while GetFont makes a new instance on every
        /// read.
        /// </summary>
        public static Font Pfont => _font ?? (_font = GetFont);
        
        public static Font GetFont =>
            new Font("Courier New");

    }
}
