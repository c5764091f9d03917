using System.Collections.Generic;

namespace PSED_Civil3D_Plugin.Model
{
    /// <summary>
    /// A comparison that a reference property applies to a candidate property.
    /// </summary>
    public interface IPSEDFilter
    {
        /// <summary>
        /// The LocalisedTexts key of the filter's display name.
        /// </summary>
        string Name { get; }

        bool Compare(PSEDPropertyData baseObj, PSEDPropertyData reference);

        /// <summary>
        /// The data types the filter is offered for.
        /// </summary>
        List<DataTypes> SupportedTypes { get; }
    }
}
