// Stands in for the v1 AWS SDK for .NET (package AWSSDK), which is not served: the regions
// that the region picker lists.
using System.Collections.Generic;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1", "US East (Virginia)");
        public static readonly RegionEndpoint USEast2 = new RegionEndpoint("us-east-2", "US East (Ohio)");
        public static readonly RegionEndpoint USWest1 = new RegionEndpoint("us-west-1", "US West (N. California)");
        public static readonly RegionEndpoint USWest2 = new RegionEndpoint("us-west-2", "US West (Oregon)");
        public static readonly RegionEndpoint CACentral1 = new RegionEndpoint("ca-central-1", "Canada (Central)");
        public static readonly RegionEndpoint SAEast1 = new RegionEndpoint("sa-east-1", "South America (Sao Paulo)");
        public static readonly RegionEndpoint EUWest1 = new RegionEndpoint("eu-west-1", "EU West (Ireland)");
        public static readonly RegionEndpoint EUWest2 = new RegionEndpoint("eu-west-2", "EU West (London)");
        public static readonly RegionEndpoint EUWest3 = new RegionEndpoint("eu-west-3", "EU West (Paris)");
        public static readonly RegionEndpoint EUCentral1 = new RegionEndpoint("eu-central-1", "EU Central (Frankfurt)");
        public static readonly RegionEndpoint EUNorth1 = new RegionEndpoint("eu-north-1", "EU North (Stockholm)");
        public static readonly RegionEndpoint APSouth1 = new RegionEndpoint("ap-south-1", "Asia Pacific (Mumbai)");
        public static readonly RegionEndpoint APNortheast1 = new RegionEndpoint("ap-northeast-1", "Asia Pacific (Tokyo)");
        public static readonly RegionEndpoint APNortheast2 = new RegionEndpoint("ap-northeast-2", "Asia Pacific (Seoul)");
        public static readonly RegionEndpoint APSoutheast1 = new RegionEndpoint("ap-southeast-1", "Asia Pacific (Singapore)");
        public static readonly RegionEndpoint APSoutheast2 = new RegionEndpoint("ap-southeast-2", "Asia Pacific (Sydney)");

        /// <summary>
        /// In this stub the list holds just these sixteen fixed regions, while the SDK's list also
        /// includes others such as the China and GovCloud regions.
        /// </summary>
        public static IEnumerable<RegionEndpoint> EnumerableAllRegions => new[]
        {
            USEast1, USEast2, USWest1, USWest2, CACentral1, SAEast1, EUWest1, EUWest2, EUWest3,
            EUCentral1, EUNorth1, APSouth1, APNortheast1, APNortheast2, APSoutheast1, APSoutheast2
        };

        private RegionEndpoint(string systemName, string displayName)
        {
            SystemName = systemName;
            DisplayName = displayName;
        }

        public string SystemName { get; }
        public string DisplayName { get; }
    }
}
