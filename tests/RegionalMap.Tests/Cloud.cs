using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Amazon;
using Amazon.CloudFormation;
using Amazon.CloudFormation.Model;
using Amazon.EC2;
using Amazon.EC2.Model;
using Amazon.Runtime;
using Xunit;

// QualefenAwsHelper keeps its credentials and region in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RegionalMap.Tests
{
    /// <summary>
    /// Seeds moto as the CloudFormation job does: Region.template sent through CreateStack, which
    /// goes to the client's default region, us-east-1. Each test names its own instance.
    /// </summary>
    internal static class Cloud
    {
        internal static readonly BasicAWSCredentials Credentials = new BasicAWSCredentials("AKIAIOSFODNN7EXAMPLE", "wJalrXUtnFEMI/K7MDENG/bPxRfiCYEXAMPLEKEY");

        internal static void CreateStack(string instanceName)
        {
            CreateStackRequest st = new CreateStackRequest();
            st.StackName = "Stack" + instanceName;
            st.TemplateBody = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Region.template"));
            st.Parameters.Add(new Parameter() { ParameterKey = "InstanceName", ParameterValue = instanceName });
            new AmazonCloudFormationClient(Credentials).CreateStack(st);
            AssociatePublicRoutes(st.StackName);
        }

        /// <summary>
        /// moto's CreateStack records the template's SubnetRouteTableAssociation without
        /// associating the table, so the same association is made here with AssociateRouteTable,
        /// a call the program itself never makes. moto reads the service from the credential
        /// scope and checks no signature.
        /// </summary>
        private static void AssociatePublicRoutes(string stackName)
        {
            AmazonEC2Client ec2 = new AmazonEC2Client(Credentials, RegionEndpoint.USEast1);
            string subnetId = ec2.DescribeSubnets(new DescribeSubnetsRequest() { Filter = Resource(stackName, "PublicSubnet") }).DescribeSubnetsResult.Subnet.Single().SubnetId;
            string tableId = ec2.DescribeRouteTables(new DescribeRouteTablesRequest() { Filter = Resource(stackName, "PublicRoutes") }).DescribeRouteTablesResult.RouteTables.Single().RouteTableId;
            using (WebClient web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                web.Headers[HttpRequestHeader.Authorization] = "AWS4-HMAC-SHA256 Credential=AKIAIOSFODNN7EXAMPLE/20260101/us-east-1/ec2/aws4_request, SignedHeaders=host, Signature=0";
                web.UploadString(Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL"),
                    "Action=AssociateRouteTable&Version=2016-11-15&RouteTableId=" + tableId + "&SubnetId=" + subnetId);
            }
        }

        private static List<Filter> Resource(string stackName, string logicalId)
        {
            return new List<Filter>()
            {
                new Filter() { Name = "tag:aws:cloudformation:stack-name", Value = { stackName } },
                new Filter() { Name = "tag:aws:cloudformation:logical-id", Value = { logicalId } }
            };
        }
    }
}
