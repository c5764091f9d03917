/*
 * Matches when the base text contains the reference text, with null read as empty; the check is
 * ordinal and case-sensitive, so an empty reference matches anything.
 */
using System;

namespace PSED_Civil3D_Plugin.Model
{
    class StringContains : PSEDStringFilter, IPSEDFilter
    {
        public override string Name => "FilterNameStringContains";

        override public bool Compare(PSEDPropertyData baseObj, PSEDPropertyData reference)
        {
            var parsedBaseObj = string.IsNullOrEmpty(baseObj.StringData) ? "" : baseObj.StringData;
            var parsedRefrence = string.IsNullOrEmpty(reference.StringData) ? "" : reference.StringData;
            return parsedBaseObj.Contains(parsedRefrence);
        }
    }
}
