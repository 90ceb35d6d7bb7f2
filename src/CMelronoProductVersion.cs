using System;

namespace MELRONO
{
    /// <summary>
    /// Parts of the product version, read from the version that the build gives this assembly.
    /// </summary>
    public static class CMelronoProductVersion
    {
        private static readonly Version s_version = typeof(CMelronoProductVersion).Assembly.GetName().Version;

        public static int MAJOR()
        {
            return s_version.Major;
        }

        public static int MINOR()
        {
            return s_version.Minor;
        }

        public static int PATCH()
        {
            return s_version.Build;
        }

        public static int BUILD_NUMBER()
        {
            return s_version.Revision;
        }
    }
}
