/// <summary>
/// Holds the version string, with the four-part form appending ".0", giving 1.38.4.0.
/// </summary>
internal static class _Internal
{
    public const string VersionName = "1.38.4";
    public const string Version = VersionName + ".0";
}
