// Stand-in for the licence dongle's .NET API (namespace Aladdin.HASP), which can't be had here.
// It holds only the members the admin program calls, and there is never a dongle: every login is
// refused by its status (key not found), never by an exception.
using System;

namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk = 0,
        ContainerNotFound = 7,
        TerminalServiceDetected = 26,
    }

    [Flags]
    public enum FeatureOptions
    {
        Default = 0,
        IgnoreTs = 1,
    }

    public class HaspFeature
    {
        private readonly int feature;
        private FeatureOptions options;

        public HaspFeature(int feature)
        {
            this.feature = feature;
        }

        public int Feature
        {
            get { return feature; }
        }

        public static HaspFeature Default
        {
            get { return new HaspFeature(0); }
        }

        public static HaspFeature ProgNumDefault
        {
            get { return FromProgNum(0); }
        }

        public static HaspFeature FromFeature(int feature)
        {
            return new HaspFeature(feature);
        }

        public static HaspFeature FromProgNum(int progNum)
        {
            return new HaspFeature(progNum);
        }

        /// <summary>
        /// The options are kept but never read, so IgnoreTs changes nothing here, whereas in the
        /// real API it lets a login go ahead under a terminal session instead of failing with
        /// TerminalServiceDetected.
        /// </summary>
        public void SetOptions(FeatureOptions add, FeatureOptions remove)
        {
            options = (options | add) & ~remove;
        }
    }

    public class Hasp
    {
        public const string SessionInfo = "<haspformat format=\"sessioninfo\"/>";
        public const string KeyInfo = "<haspformat format=\"keyinfo\"/>";

        private readonly HaspFeature feature;

        public Hasp(HaspFeature feature)
        {
            this.feature = feature;
        }

        public HaspStatus Login(byte[] vendorCode)
        {
            return HaspStatus.ContainerNotFound;
        }

        public HaspStatus Login(string vendorCode, string scope)
        {
            return HaspStatus.ContainerNotFound;
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.ContainerNotFound;
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            info = "";
            return HaspStatus.ContainerNotFound;
        }

        public HaspStatus GetRtc(ref DateTime time)
        {
            return HaspStatus.ContainerNotFound;
        }
    }
}
