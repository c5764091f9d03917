/*
 * Tests whether the base entry's number is smaller than the reference's. Empty text on either side
 * gives false, and so does any exception raised while parsing, so mismatched values never escape
 * the filter.
 */
using System;
using System.Collections.Generic;

namespace PSED_Civil3D_Plugin.Model
{
    class LessThan : IPSEDFilter
    {
        public string Name => "FilterNameLessThan";
        public List<DataTypes> SupportedTypes => new List<DataTypes> { DataTypes.Integer, DataTypes.Double };
        public bool Compare(PSEDPropertyData baseObj, PSEDPropertyData reference)
        {
            if (string.IsNullOrEmpty(baseObj.StringData) || string.IsNullOrEmpty(reference.StringData))
                return false;

            try
            {
                // Both values are parsed as the reference's type, so base 3 against Double
                // reference 4.5 gives true, while the same pair under an Integer reference fails
                // to parse 4.5.
                switch (reference.DataType)
                {
                    case DataTypes.Integer:
                        return baseObj.IntData < reference.IntData;
                    case DataTypes.Double:
                        return baseObj.DoubleData < reference.DoubleData;
                    default:
                        return baseObj.DoubleData < reference.DoubleData;
                }
            }
            catch(Exception)
            {
                return false;
            }
        }
    }
}
