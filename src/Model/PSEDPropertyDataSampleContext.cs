/*
 * A sample string property named "Sample Data 1", used as a design-time data context.
 */
using System;

namespace PSED_Civil3D_Plugin.Model
{
    public class PSEDPropertyDataSampleContext : PSEDPropertyData
    {
        public PSEDPropertyDataSampleContext() : base("Sample Data 1", DataTypes.String)
        { }
    }
}
