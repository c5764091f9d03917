/*
 * Matches when the base text starts with the reference text, with null read as empty, using a
 * culture-sensitive comparison; an empty reference matches any base.
 */
using System;

namespace PSED_Civil3D_Plugin.Model
{
    class StringStartsWith : PSEDStringFilter, IPSEDFilter
    {
        public override string Name => "FilterNameStringStartsWith";

        public override bool Compare(PSEDPropertyData baseObj, PSEDPropertyData reference)
        {
            var parsedBaseObj = string.IsNullOrEmpty(baseObj.StringData) ? "" : baseObj.StringData;
            var parsedRefrence = string.IsNullOrEmpty(reference.StringData) ? "" : reference.StringData;
            return parsedBaseObj.StartsWith(parsedRefrence);
        }
    }
}
