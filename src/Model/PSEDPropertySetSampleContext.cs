/*
 * Builds a sample set of nine entries, i from 1 to 9, each typed as the enum value cast from i %
 * 5, so i = 5 gets value 0; entries where i % 5 is 1, namely i = 1 and 6, gain four extra possible
 * values.
 */
namespace PSED_Civil3D_Plugin.Model
{
    public class PSEDPropertySetSampleContext : PSEDPropertySet
    {
        public PSEDPropertySetSampleContext() :
            this("Sample Property Set")
        {
        }

        public PSEDPropertySetSampleContext(string name) :
            base(name)
        {
            for (int i = 1; i < 10; i++)
            {
                var psedData =
                    new PSEDPropertyData(
                        $"Data {(DataTypes) (i % 5)} {i}", (DataTypes) (i % 5));
                if (i % 5 == 1)
                {
                    for (int j = 1; j < 5; j++)
                    {
                        psedData.PossibleValues.Add($"Data Point {j}");
                    }
                }

                AddPSEDPropertyData($"Property {i}", psedData);
            }
        }
    }
}
