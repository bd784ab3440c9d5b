// Stands in for the v1 AWS SDK for .NET (package AWSSDK), which is not served: the EC2 requests,
// responses and model types, read from the elements that EC2 answers with.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Amazon.Runtime;

namespace Amazon.EC2.Model
{
    public class Filter
    {
        public string Name { get; set; }
        public List<string> Value { get; set; } = new List<string>();
    }

    public class DescribeRegionsRequest { }
    public class DescribeVpcsRequest { }
    public class DescribeAvailabilityZonesRequest { }
    public class DescribeSubnetsRequest { public List<Filter> Filter { get; set; } = new List<Filter>(); }
    public class DescribeInstancesRequest { public List<Filter> Filter { get; set; } = new List<Filter>(); }
    public class DescribeInternetGatewaysRequest { public List<Filter> Filter { get; set; } = new List<Filter>(); }
    public class DescribeVpnGatewaysRequest { public List<Filter> Filter { get; set; } = new List<Filter>(); }
    public class DescribeRouteTablesRequest { public List<Filter> Filter { get; set; } = new List<Filter>(); }
    public class DescribeAddressesRequest { public List<Filter> Filter { get; set; } = new List<Filter>(); }
    public class DescribeSecurityGroupsRequest { public List<string> GroupId { get; set; } = new List<string>(); }
    public class GetPasswordDataRequest { public string InstanceId { get; set; } }
    public class GetConsoleOutputRequest { public string InstanceId { get; set; } }
    public class StartInstancesRequest { public List<string> InstanceId { get; set; } = new List<string>(); }
    public class StopInstancesRequest { public List<string> InstanceId { get; set; } = new List<string>(); }

    public class DescribeVpcsResponse { public DescribeVpcsResult DescribeVpcsResult { get; internal set; } }
    public class DescribeVpcsResult { public List<Vpc> Vpc { get; internal set; } }
    public class DescribeAvailabilityZonesResponse { public DescribeAvailabilityZonesResult DescribeAvailabilityZonesResult { get; internal set; } }
    public class DescribeAvailabilityZonesResult { public List<AvailabilityZone> AvailabilityZone { get; internal set; } }
    public class DescribeSubnetsResponse { public DescribeSubnetsResult DescribeSubnetsResult { get; internal set; } }
    public class DescribeSubnetsResult { public List<Subnet> Subnet { get; internal set; } }
    public class DescribeInstancesResponse { public DescribeInstancesResult DescribeInstancesResult { get; internal set; } }
    public class DescribeInstancesResult { public List<Reservation> Reservation { get; internal set; } }
    public class DescribeInternetGatewaysResponse { public DescribeInternetGatewaysResult DescribeInternetGatewaysResult { get; internal set; } }
    public class DescribeInternetGatewaysResult { public List<InternetGateway> InternetGateways { get; internal set; } }
    public class DescribeVpnGatewaysResponse { public DescribeVpnGatewaysResult DescribeVpnGatewaysResult { get; internal set; } }
    public class DescribeVpnGatewaysResult { public List<VpnGateway> VpnGateway { get; internal set; } }
    public class DescribeRouteTablesResponse { public DescribeRouteTablesResult DescribeRouteTablesResult { get; internal set; } }
    public class DescribeRouteTablesResult { public List<RouteTable> RouteTables { get; internal set; } }
    public class DescribeAddressesResponse { public DescribeAddressesResult DescribeAddressesResult { get; internal set; } }
    public class DescribeAddressesResult { public List<Address> Address { get; internal set; } }
    public class DescribeSecurityGroupsResponse { public DescribeSecurityGroupsResult DescribeSecurityGroupsResult { get; internal set; } }
    public class DescribeSecurityGroupsResult { public List<SecurityGroup> SecurityGroup { get; internal set; } }
    public class GetPasswordDataResponse { public GetPasswordDataResult GetPasswordDataResult { get; internal set; } }
    public class GetPasswordDataResult { public PasswordData PasswordData { get; internal set; } }
    public class PasswordData { public string Data { get; internal set; } }
    public class GetConsoleOutputResponse { public GetConsoleOutputResult GetConsoleOutputResult { get; internal set; } }
    public class GetConsoleOutputResult { public ConsoleOutput ConsoleOutput { get; internal set; } }
    public class ConsoleOutput { public string Output { get; internal set; } }

    public class Vpc
    {
        /// <summary>
        /// Model objects here are built only from answer XML, through internal constructors, and
        /// have read-only properties, unlike the SDK's model types, which have public constructors
        /// and settable properties.
        /// </summary>
        internal Vpc(XElement x)
        {
            VpcId = x.Text("vpcId");
            CidrBlock = x.Text("cidrBlock");
        }

        public string VpcId { get; }
        public string CidrBlock { get; }
    }

    public class AvailabilityZone
    {
        internal AvailabilityZone(XElement x)
        {
            ZoneName = x.Text("zoneName");
            RegionName = x.Text("regionName");
        }

        public string ZoneName { get; }
        public string RegionName { get; }
    }

    public class Subnet
    {
        internal Subnet(XElement x)
        {
            SubnetId = x.Text("subnetId");
            VpcId = x.Text("vpcId");
            CidrBlock = x.Text("cidrBlock");
        }

        public string SubnetId { get; }
        public string VpcId { get; }
        public string CidrBlock { get; }
    }

    public class Tag
    {
        internal Tag(XElement x)
        {
            Key = x.Text("key");
            Value = x.Text("value");
        }

        public string Key { get; }
        public string Value { get; }

        internal static List<Tag> All(XElement x)
        {
            return x.Items("tagSet").Select(t => new Tag(t)).ToList();
        }
    }

    public class Reservation
    {
        internal Reservation(XElement x)
        {
            OwnerId = x.Text("ownerId");
            RunningInstance = x.Items("instancesSet").Select(i => new RunningInstance(i)).ToList();
        }

        public string OwnerId { get; }
        public List<RunningInstance> RunningInstance { get; }
    }

    public class RunningInstance
    {
        /// <summary>
        /// Only the elements read below are kept, and the rest of the instance's answer is dropped,
        /// whereas the SDK's RunningInstance exposes many more fields.
        /// </summary>
        internal RunningInstance(XElement x)
        {
            InstanceId = x.Text("instanceId");
            ImageId = x.Text("imageId");
            InstanceType = x.Text("instanceType");
            Architecture = x.Text("architecture");
            PublicDnsName = x.Text("dnsName");
            PrivateIpAddress = x.Text("privateIpAddress");
            InstanceState = new InstanceState { Name = x.Child("instanceState").Text("name") };
            Placement = new Placement { AvailabilityZone = x.Child("placement").Text("availabilityZone") };
            Tag = Model.Tag.All(x);
            NetworkInterfaceSet = x.Items("networkInterfaceSet").Select(n => new InstanceNetworkInterface(n)).ToList();
        }

        public string InstanceId { get; }
        public string ImageId { get; }
        public string InstanceType { get; }
        public string Architecture { get; }
        public string PublicDnsName { get; }
        public string PrivateIpAddress { get; }
        public InstanceState InstanceState { get; }
        public Placement Placement { get; }
        public List<Tag> Tag { get; }
        public List<InstanceNetworkInterface> NetworkInterfaceSet { get; }
    }

    public class InstanceState { public string Name { get; internal set; } }
    public class Placement { public string AvailabilityZone { get; internal set; } }

    public class InstanceNetworkInterface
    {
        internal InstanceNetworkInterface(XElement x)
        {
            NetworkInterfaceId = x.Text("networkInterfaceId");
            MacAddress = x.Text("macAddress");
            Description = x.Text("description");
            PrivateIpAddresses = x.Items("privateIpAddressesSet").Select(a => new InstancePrivateIpAddress { IpAddress = a.Text("privateIpAddress") }).ToList();
            GroupId = x.Items("groupSet").Select(g => g.Text("groupId")).ToList();
        }

        public string NetworkInterfaceId { get; }
        public string MacAddress { get; }
        public string Description { get; }
        public List<InstancePrivateIpAddress> PrivateIpAddresses { get; }
        public List<string> GroupId { get; }
    }

    public class InstancePrivateIpAddress { public string IpAddress { get; internal set; } }

    public class InternetGateway
    {
        internal InternetGateway(XElement x)
        {
            InternetGatewayId = x.Text("internetGatewayId");
            Tag = Model.Tag.All(x);
        }

        public string InternetGatewayId { get; }
        public List<Tag> Tag { get; }
    }

    public class VpnGateway
    {
        internal VpnGateway(XElement x)
        {
            VpnGatewayId = x.Text("vpnGatewayId");
            VpnGatewayState = x.Text("state");
            Tag = Model.Tag.All(x);
        }

        public string VpnGatewayId { get; }
        public string VpnGatewayState { get; }
        public List<Tag> Tag { get; }
    }

    public class RouteTable
    {
        internal RouteTable(XElement x)
        {
            RouteTableId = x.Text("routeTableId");
            Routes = x.Items("routeSet").Select(r => new Route(r)).ToList();
        }

        public string RouteTableId { get; }
        public List<Route> Routes { get; }
    }

    public class Route
    {
        internal Route(XElement x)
        {
            DestinationCidrBlock = x.Text("destinationCidrBlock");
            GatewayId = x.Text("gatewayId");
        }

        public string DestinationCidrBlock { get; }
        public string GatewayId { get; }
    }

    public class Address
    {
        internal Address(XElement x)
        {
            PublicIp = x.Text("publicIp");
            PrivateIpAddress = x.Text("privateIpAddress");
        }

        public string PublicIp { get; }
        public string PrivateIpAddress { get; }
    }

    public class SecurityGroup
    {
        internal SecurityGroup(XElement x)
        {
            GroupId = x.Text("groupId");
            GroupName = x.Text("groupName");
            GroupDescription = x.Text("groupDescription");
            IpPermission = x.Items("ipPermissions").Select(p => new IpPermission(p)).ToList();
        }

        public string GroupId { get; }
        public string GroupName { get; }
        public string GroupDescription { get; }
        public List<IpPermission> IpPermission { get; }
    }

    /// <summary>
    /// A permission without ports (all protocols) has FromPort and ToPort 0.
    /// </summary>
    public class IpPermission
    {
        internal IpPermission(XElement x)
        {
            IpProtocol = x.Text("ipProtocol");
            FromPort = decimal.Parse(x.Text("fromPort") ?? "0", CultureInfo.InvariantCulture);
            ToPort = decimal.Parse(x.Text("toPort") ?? "0", CultureInfo.InvariantCulture);
            IpRange = x.Items("ipRanges").Select(r => r.Text("cidrIp")).ToList();
        }

        public string IpProtocol { get; }
        public decimal FromPort { get; }
        public decimal ToPort { get; }
        public List<string> IpRange { get; }
    }
}
