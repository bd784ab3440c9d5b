/*
 * Wraps one shared, lazily created AmazonEC2Client behind static methods. The map classes call it
 * to describe VPCs, zones, subnets, instances, gateways and route tables; other callers use it to
 * read addresses, security groups, password data and console output, and to start or stop
 * instances. Init stores the credentials and sets Region. Setting Region discards the client, and
 * every method rebuilds it from the current Cred and Region when it is null, so a region change
 * takes effect on the next call. The filter overloads build EC2 filter lists and pass them to one
 * method per request type.
 */
using Amazon;
using Amazon.EC2;
using Amazon.EC2.Model;
using Amazon.Runtime;
using System;
using System.Collections.Generic;
using System.Text;



namespace RegionalMap
{
    public class QualefenAwsHelper
    {
        /// <summary>
        /// Set only through Init; each method uses it when building a new client.
        /// </summary>
        private static BasicAWSCredentials Cred;
        /// <summary>
        /// Null until the first request, and reset to null whenever Region is assigned.
        /// </summary>
        private static AmazonEC2Client ec2Client;

        private static string pempath;
        private static bool opensslexists;
        private static RegionEndpoint _Region;

        public static string PemPath
        {
            get { return pempath; }
            set { pempath = value; }
        }

        public static bool OpenSslExists
        {
            get { return opensslexists; }
            set { opensslexists = value; }
        }

        /// <summary>
        /// The setter is empty, so assigning Credentials has no effect; Init is the only way to
        /// store them.
        /// </summary>
        public static BasicAWSCredentials Credentials { get { return Cred; } set { } }

        public static RegionEndpoint Region           
        {
            get { return _Region; }
            // Dropping the client forces the next call to build one for the new endpoint. Without
            // this, requests would keep going to the previous region.
            set
            {
                _Region = value;
                ec2Client = null; 
            }
        }



        /// <summary>
        /// Assigns through the Region property rather than the field, so any client built for
        /// earlier credentials or another region is discarded.
        /// </summary>
        public static void Init(BasicAWSCredentials cred, RegionEndpoint region)
        {
            Cred = cred;

            Region = region;
        }


        /// <summary>
        /// No filter, so every VPC in the current region is returned.
        /// </summary>
        public static List<Vpc> GetVPCs()
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);
            DescribeVpcsRequest dvpc = new DescribeVpcsRequest();

            return ec2Client.DescribeVpcs(dvpc).DescribeVpcsResult.Vpc;
        }

        /// <summary>
        /// Returns every zone of the region, with no VPC filter.
        /// </summary>
        public static List<AvailabilityZone> GetAZs()
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);
            DescribeAvailabilityZonesRequest dazs = new DescribeAvailabilityZonesRequest();
            
            return ec2Client.DescribeAvailabilityZones(dazs).DescribeAvailabilityZonesResult.AvailabilityZone;
        }

        /// <summary>
        /// A null filter list sends an unfiltered request, which returns every subnet in the
        /// region.
        /// </summary>
        public static List<Subnet> GetVPCSubnets(List<Filter> lFilter)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);
            DescribeSubnetsRequest dsubnets = new DescribeSubnetsRequest();

            if (lFilter != null)
            {
                dsubnets.Filter = lFilter;
            }

            return ec2Client.DescribeSubnets(dsubnets).DescribeSubnetsResult.Subnet;
        }

        /// <summary>
        /// EC2 combines separate filters with AND, so only subnets in this VPC and in this zone
        /// match. av must be the full zone name, for example "us-east-1a".
        /// </summary>
        public static List<Subnet> GetVPCSubnets(string vpcId, string av)
        {
            List<Filter> lFilter = new List<Filter>();
            lFilter.Add(new Filter() { Name = "vpc-id", Value = { vpcId } });
            lFilter.Add(new Filter() { Name = "availability-zone", Value = { av } });
            return GetVPCSubnets(lFilter);
        }

        public static List<Subnet> GetVPCSubnets(string SubnetId)
        {
            List<Filter> lFilter = new List<Filter>();
            lFilter.Add(new Filter() { Name = "subnet-id", Value = { SubnetId } });
            return GetVPCSubnets(lFilter);
        }



        /// <summary>
        /// Each Reservation groups instances launched by one request, so a single entry may hold
        /// several instances. A null filter list returns all instances in the region.
        /// </summary>
        public static List<Reservation> GetEc2Instances(List<Filter> lFilter)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);
            DescribeInstancesRequest dinstances = new DescribeInstancesRequest();

            if (lFilter != null)
            {
                dinstances.Filter = lFilter;
            }

            return ec2Client.DescribeInstances(dinstances).DescribeInstancesResult.Reservation;
        }

        public static List<Reservation> GetEc2Instances(Subnet sSubnet)
        {
            List<Filter> lFilter = new List<Filter>();
            lFilter.Add(new Filter() { Name = "subnet-id", Value = { sSubnet.SubnetId } });
            return GetEc2Instances(lFilter);

        }

        public static List<Reservation> GetEc2Instances(string InstanceId)
        {
            List<Filter> lFilter = new List<Filter>();
            lFilter.Add(new Filter() { Name = "instance-id", Value = { InstanceId } });
            return GetEc2Instances(lFilter);

        }

        /// <summary>
        /// Matches gateways attached to the given VPC.
        /// </summary>
        public static List<InternetGateway> GetIGWs(string vpcId)
        {
            if (ec2Client == null) ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);

            DescribeInternetGatewaysRequest igws = new DescribeInternetGatewaysRequest();

            igws.Filter.Add(new Filter() { Name = "attachment.vpc-id", Value = { vpcId } });

            return ec2Client.DescribeInternetGateways(igws).DescribeInternetGatewaysResult.InternetGateways;

        }

        /// <summary>
        /// Matches VPN gateways that have an attachment to the given VPC.
        /// </summary>
        public static List<VpnGateway> GetVGWs(string vpcId)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);

            DescribeVpnGatewaysRequest vgws = new DescribeVpnGatewaysRequest();

            vgws.Filter.Add(new Filter() { Name = "attachment.vpc-id", Value = { vpcId } });

            return ec2Client.DescribeVpnGateways(vgws).DescribeVpnGatewaysResult.VpnGateway;

        }

        /// <summary>
        /// EC2 applies the VPC's main route table to any subnet without an explicit association.
        /// The method therefore asks for an explicit association first and then falls back to the
        /// VPC's main table. The result can still be empty.
        /// </summary>
        public static List<RouteTable> GetRoute(Subnet sn)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);

            DescribeRouteTablesRequest rt = new DescribeRouteTablesRequest();

            rt.Filter.Add(new Filter() { Name = "association.subnet-id", Value= {sn.SubnetId} });

            List<RouteTable> rtl = ec2Client.DescribeRouteTables(rt).DescribeRouteTablesResult.RouteTables;

            if (rtl.Count == 0)
            {
                rt = new DescribeRouteTablesRequest();
                rt.Filter.Add(new Filter() { Name = "vpc-id", Value = { sn.VpcId } });
                rt.Filter.Add(new Filter() { Name = "association.main", Value = { "true" } });

                rtl = ec2Client.DescribeRouteTables(rt).DescribeRouteTablesResult.RouteTables;

            }
            return rtl;
        }

        /// <summary>
        /// Returns PasswordData exactly as the service gives it, still encrypted, and performs no
        /// decryption here.
        /// </summary>
        public static string GetEc2Pw(string Id)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);

            GetPasswordDataRequest pwinst = new GetPasswordDataRequest();
            pwinst.InstanceId = Id;

            GetPasswordDataResponse pwdata = ec2Client.GetPasswordData(pwinst);

            return pwdata.GetPasswordDataResult.PasswordData.Data;
        }

        public static string GetEc2ConsoleOutput(string Id)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);

            GetConsoleOutputRequest coinst = new GetConsoleOutputRequest();
            coinst.InstanceId = Id;

            GetConsoleOutputResponse codata = ec2Client.GetConsoleOutput(coinst);
            // The service returns console output Base64 encoded. It is decoded here to UTF-8 text;
            // an instance with no output yet gives none, which decodes to empty text.
            Byte[] b = System.Convert.FromBase64String(codata.GetConsoleOutputResult.ConsoleOutput.Output ?? "");
            return Encoding.UTF8.GetString(b);

        }

        /// <summary>
        /// Sends the request and does not inspect the response.
        /// </summary>
        public static void StopEc2Instance(string Id)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);

            StopInstancesRequest s = new StopInstancesRequest();
            s.InstanceId.Add(Id);
            ec2Client.StopInstances(s);
        }

        /// <summary>
        /// Sends the request and does not inspect the response.
        /// </summary>
        public static void StartEc2Instance(string Id)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);

            StartInstancesRequest s = new StartInstancesRequest();
            s.InstanceId.Add(Id);
            ec2Client.StartInstances(s);
        }


        /// <summary>
        /// Returns the Elastic IP addresses associated with the given network interface id.
        /// </summary>
        public static List<Address> GetEniEip(string Id)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);


            DescribeAddressesRequest eip = new DescribeAddressesRequest();
            eip.Filter.Add(new Filter() {Name="network-interface-id", Value = {Id} });

            return ec2Client.DescribeAddresses(eip).DescribeAddressesResult.Address;
        }

        /// <summary>
        /// Id is a security group id; the result holds the group or groups the service returns for
        /// it.
        /// </summary>
        public static List<SecurityGroup> GetEc2SecurityGroup(string Id)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);


            DescribeSecurityGroupsRequest gsr = new DescribeSecurityGroupsRequest();
            gsr.GroupId.Add(Id);

            return ec2Client.DescribeSecurityGroups(gsr).DescribeSecurityGroupsResult.SecurityGroup;
        }

        public static void AddEc2FirewallRule()
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);


        }

        public static void ClearEc2FirewallRule(string SecurityGroupId)
        {
            if (ec2Client == null)
                    ec2Client = new AmazonEC2Client(Cred, QualefenAwsHelper.Region);

        }

    }
}
