namespace PSED_Civil3D_Plugin.Model
{
    /// <summary>
    /// The kinds of property value that the filters tell apart.
    /// </summary>
    public enum DataTypes
    {
        Integer,
        Double,
        Boolean,
        String
    }
}
