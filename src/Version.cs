namespace BuildConfig
{
    /// <summary>
    /// The version of the build.
    /// </summary>
    public static class Version
    {
        public const string Semver   = "17.1.2 (build 21874)";
        public const string MajorVer = "17";
        public const string MinorVer = "1";
        public const string Build    = "21874";
    }
}
