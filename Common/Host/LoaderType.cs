namespace Host
{
    /// <summary>
    /// How a new design host loads its screen; every screen is read and written by Loader.BasicHostLoader.
    /// </summary>
    public enum LoaderType
    {
        Loader
    }
}
