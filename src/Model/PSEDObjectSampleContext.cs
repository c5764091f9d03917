/*
 * Builds a sample object with fixed property sets to act as a design-time data context.
 */
using PSED_Civil3D_Plugin.Model;

namespace PSED_Civil3D_Plugin.Model
{
    public class PSEDObjectSampleContext : PSEDObject
    {
        public PSEDObjectSampleContext()
        {
            // Runs for i = 1 to 4, which gives four sets named "Property Set 1" to "Property Set
            // 4".
            for (int i = 1; i < 5; i++)
            {
                AddPsedPropertySet(new PSEDPropertySetSampleContext($"Property Set {i}"));
            }
        }
    }
}
