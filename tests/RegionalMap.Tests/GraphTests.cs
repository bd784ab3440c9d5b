using System.Linq;
using Amazon;
using Xunit;

namespace RegionalMap.Tests
{
    public class GraphTests
    {
        [Fact]
        public void LoadBuildsTheRegionMapOfTheStack()
        {
            Cloud.CreateStack("graph");
            QualefenAwsHelper.Init(Cloud.Credentials, RegionEndpoint.USEast1);

            QualefenRegion map = QualefenRegion.Load();

            Assert.Equal(RegionEndpoint.USEast1.DisplayName, map.Name);
            // The region also holds other VPCs, such as the default one. The stack's VPC is the
            // one whose instance is named after the stack.
            QualefenVpc vpc = map.VPCs.Single(v => v.AZs.Any(z => z.Subnets.Any(s => s.Instances.Any(i => i.Name == "graph"))));
            Assert.Equal("10.7.0.0/16", vpc.CidrBlock);
            Assert.StartsWith("vpc-", vpc.Id);
            Assert.StartsWith("igw-", vpc.Igw.Id);
            // An internet gateway has no state in the EC2 model, so the map shows a fixed N/A. A
            // VPN gateway shows its own state.
            Assert.Equal("i", vpc.Igw.Type);
            Assert.Equal("N/A", vpc.Igw.State);
            Assert.StartsWith("vgw-", vpc.Vgw.Id);
            Assert.Equal("v", vpc.Vgw.Type);
            Assert.Equal("available", vpc.Vgw.State);
            // A zone is listed under the VPC even when it has no subnet there.
            Assert.Contains(vpc.AZs, z => z.Name == "c" && z.Subnets.Count == 0);
            // The default VPC has no VPN gateway, and borrows none from the stack's VPC.
            Assert.Null(map.VPCs.Single(v => v.CidrBlock == "172.31.0.0/16").Vgw);

            // Zone names are the bare letter, "a", not the full zone name.
            QualefenVpcSubnet publicSubnet = vpc.AZs.Single(z => z.Name == "a").Subnets.Single();
            Assert.Equal("10.7.1.0/24", publicSubnet.CidrBlock);
            Assert.StartsWith("subnet-", publicSubnet.Id);
            Assert.True(publicSubnet.IsPublic);
            Assert.StartsWith("rtb-", publicSubnet.RouteTableId);
            Assert.Contains(publicSubnet.Routes, r => r.Network == "0.0.0.0/0" && r.Gateway == vpc.Igw.Id);
            Assert.Contains(publicSubnet.Routes, r => r.Network == "10.7.0.0/16" && r.Gateway == "local");

            // No association: the VPC's main table, which has the local route alone.
            QualefenVpcSubnet privateSubnet = vpc.AZs.Single(z => z.Name == "b").Subnets.Single();
            Assert.Equal("10.7.2.0/24", privateSubnet.CidrBlock);
            Assert.False(privateSubnet.IsPublic);
            Assert.StartsWith("rtb-", privateSubnet.RouteTableId);
            Assert.NotEqual(publicSubnet.RouteTableId, privateSubnet.RouteTableId);
            Assert.Equal("local", privateSubnet.Routes.Single().Gateway);
            Assert.Empty(privateSubnet.Instances);

            QualefenEc2Instance inst = publicSubnet.Instances.Single();
            Assert.StartsWith("i-", inst.Id);
            // The instance carries the region's system name, while the map is titled with its
            // display name.
            Assert.Equal("us-east-1", inst.AwsRegion);
            Assert.Equal("ami-12c6146b", inst.ImageId);
            Assert.Equal("t2.micro", inst.InstanceType);
            Assert.Equal("running", inst.State);
            Assert.StartsWith("10.7.1.", inst.InternalIp);
            Assert.False(string.IsNullOrEmpty(inst.PublicDnsName));

            QualefenEc2NetworkInterface nic = inst.Nic.Single();
            Assert.StartsWith("eni-", nic.Id);
            Assert.Equal(inst.InternalIp, nic.Ip);
            Assert.Matches("^([0-9a-f]{2}:){5}[0-9a-f]{2}$", nic.Mac);
            QualefenEc2ElasticIp eip = nic.eIPs.Single();
            // The elastic IP is tied to the interface through the instance's private address.
            Assert.Equal(inst.InternalIp, eip.PrivateIp);
            Assert.False(string.IsNullOrEmpty(eip.PublicIp));

            QualefenEc2SecurityGroup group = nic.SecurityGroups.Single();
            Assert.StartsWith("sg-", group.Id);
            Assert.Equal("rdp", group.Description);
            QualefenEc2SecurityGroupRule rule = group.Rules.Single();
            Assert.Equal("tcp", rule.Protocol);
            // Ports come through as decimal, so the expected values are decimal literals.
            Assert.Equal(3389m, rule.FromPort);
            Assert.Equal(3389m, rule.ToPort);
            Assert.Equal("10.0.0.0/8", rule.Range);
        }
    }
}
