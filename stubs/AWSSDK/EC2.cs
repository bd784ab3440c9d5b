// Stands in for the v1 AWS SDK for .NET (package AWSSDK), which is not served: the EC2 client,
// each call an EC2 Query API request (Version 2016-11-15).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Amazon.EC2.Model;
using Amazon.Runtime;

namespace Amazon.EC2
{
    public class AmazonEC2Client
    {
        private readonly QueryClient client;

        public AmazonEC2Client(AWSCredentials credentials) : this(credentials, null)
        {
        }

        public AmazonEC2Client(AWSCredentials credentials, RegionEndpoint region)
        {
            client = new QueryClient(credentials, "ec2", region, "2016-11-15");
        }

        public void DescribeRegions(DescribeRegionsRequest request)
        {
            // In this stub DescribeRegions sends the call but discards the answer and returns
            // nothing, unlike the SDK, whose method returns a DescribeRegionsResponse listing the
            // regions.
            client.Call("DescribeRegions");
        }

        public DescribeVpcsResponse DescribeVpcs(DescribeVpcsRequest request)
        {
            return new DescribeVpcsResponse { DescribeVpcsResult = new DescribeVpcsResult { Vpc = Read("DescribeVpcs", null, "vpcSet", x => new Vpc(x)) } };
        }

        public DescribeAvailabilityZonesResponse DescribeAvailabilityZones(DescribeAvailabilityZonesRequest request)
        {
            return new DescribeAvailabilityZonesResponse { DescribeAvailabilityZonesResult = new DescribeAvailabilityZonesResult { AvailabilityZone = Read("DescribeAvailabilityZones", null, "availabilityZoneInfo", x => new AvailabilityZone(x)) } };
        }

        public DescribeSubnetsResponse DescribeSubnets(DescribeSubnetsRequest request)
        {
            return new DescribeSubnetsResponse { DescribeSubnetsResult = new DescribeSubnetsResult { Subnet = Read("DescribeSubnets", Filters(request.Filter), "subnetSet", x => new Subnet(x)) } };
        }

        public DescribeInstancesResponse DescribeInstances(DescribeInstancesRequest request)
        {
            return new DescribeInstancesResponse { DescribeInstancesResult = new DescribeInstancesResult { Reservation = Read("DescribeInstances", Filters(request.Filter), "reservationSet", x => new Reservation(x)) } };
        }

        public DescribeInternetGatewaysResponse DescribeInternetGateways(DescribeInternetGatewaysRequest request)
        {
            return new DescribeInternetGatewaysResponse { DescribeInternetGatewaysResult = new DescribeInternetGatewaysResult { InternetGateways = Read("DescribeInternetGateways", Filters(request.Filter), "internetGatewaySet", x => new InternetGateway(x)) } };
        }

        public DescribeVpnGatewaysResponse DescribeVpnGateways(DescribeVpnGatewaysRequest request)
        {
            return new DescribeVpnGatewaysResponse { DescribeVpnGatewaysResult = new DescribeVpnGatewaysResult { VpnGateway = Read("DescribeVpnGateways", Filters(request.Filter), "vpnGatewaySet", x => new VpnGateway(x)) } };
        }

        public DescribeRouteTablesResponse DescribeRouteTables(DescribeRouteTablesRequest request)
        {
            return new DescribeRouteTablesResponse { DescribeRouteTablesResult = new DescribeRouteTablesResult { RouteTables = Read("DescribeRouteTables", Filters(request.Filter), "routeTableSet", x => new RouteTable(x)) } };
        }

        public DescribeAddressesResponse DescribeAddresses(DescribeAddressesRequest request)
        {
            return new DescribeAddressesResponse { DescribeAddressesResult = new DescribeAddressesResult { Address = Read("DescribeAddresses", Filters(request.Filter), "addressesSet", x => new Address(x)) } };
        }

        public DescribeSecurityGroupsResponse DescribeSecurityGroups(DescribeSecurityGroupsRequest request)
        {
            return new DescribeSecurityGroupsResponse { DescribeSecurityGroupsResult = new DescribeSecurityGroupsResult { SecurityGroup = Read("DescribeSecurityGroups", QueryClient.List("GroupId", request.GroupId), "securityGroupInfo", x => new SecurityGroup(x)) } };
        }

        public GetPasswordDataResponse GetPasswordData(GetPasswordDataRequest request)
        {
            XElement answer = client.Call("GetPasswordData", new Dictionary<string, string> { ["InstanceId"] = request.InstanceId });
            return new GetPasswordDataResponse { GetPasswordDataResult = new GetPasswordDataResult { PasswordData = new PasswordData { Data = answer.Text("passwordData") } } };
        }

        public GetConsoleOutputResponse GetConsoleOutput(GetConsoleOutputRequest request)
        {
            XElement answer = client.Call("GetConsoleOutput", new Dictionary<string, string> { ["InstanceId"] = request.InstanceId });
            return new GetConsoleOutputResponse { GetConsoleOutputResult = new GetConsoleOutputResult { ConsoleOutput = new ConsoleOutput { Output = answer.Text("output") } } };
        }

        public void StartInstances(StartInstancesRequest request)
        {
            // StartInstances and StopInstances return nothing in this stub, while the SDK's
            // methods return a response with the instances' state changes.
            client.Call("StartInstances", QueryClient.List("InstanceId", request.InstanceId));
        }

        public void StopInstances(StopInstancesRequest request)
        {
            client.Call("StopInstances", QueryClient.List("InstanceId", request.InstanceId));
        }

        private List<T> Read<T>(string action, IEnumerable<KeyValuePair<string, string>> parameters, string set, Func<XElement, T> make)
        {
            return client.Call(action, parameters).Items(set).Select(make).ToList();
        }

        /// <summary>
        /// Filter.N.Name and Filter.N.Value.M for each filter.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> Filters(List<Filter> filters)
        {
            return filters.SelectMany((f, i) => QueryClient.List("Filter." + (i + 1) + ".Value", f.Value)
                .Prepend(new KeyValuePair<string, string>("Filter." + (i + 1) + ".Name", f.Name)));
        }
    }
}
