/*
 * Base for text-only filters: subclasses supply Name and Compare, and each is applicable only to
 * String entries.
 */
using System.Collections.Generic;

namespace PSED_Civil3D_Plugin.Model
{
    abstract class PSEDStringFilter : IPSEDFilter
    {
        public abstract string Name { get; }
        public abstract bool Compare(PSEDPropertyData baseObj, PSEDPropertyData reference);
        public List<DataTypes> SupportedTypes => new List<DataTypes> { DataTypes.String };
    }
}
