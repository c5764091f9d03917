namespace PSED_Civil3D_Plugin
{
    /// <summary>
    /// The palette button that the user pressed last.
    /// </summary>
    public enum UserInput
    {
        Ok,
        LoadFromObject,
        Refresh,
        Cancel
    }
}
