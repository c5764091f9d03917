/*
 * Matches when both entries' stored text is ordinally equal, so numbers compare as text: "5.0" and
 * "5" do not match.
 */
using System;
using System.Collections.Generic;

namespace PSED_Civil3D_Plugin.Model
{
    internal class EqualsTo : IPSEDFilter
    {
        public string Name => "FilterNameEqualsTo";

        public bool Compare(PSEDPropertyData baseObj, PSEDPropertyData reference)
        {
            return baseObj.Data == reference.Data;
        }

        public List<DataTypes> SupportedTypes
        {
            get =>
                new List<DataTypes> {DataTypes.Integer, DataTypes.Double, DataTypes.Boolean, DataTypes.String};
        }
    }
}
