using System.Collections.Generic;
using System.Linq;
using Amazon;
using Amazon.EC2.Model;
using Xunit;

namespace RegionalMap.Tests
{
    public class InstanceActionTests
    {
        [Fact]
        public void StopStartAndConsoleOutputReachTheInstance()
        {
            Cloud.CreateStack("actions");
            QualefenAwsHelper.Init(Cloud.Credentials, RegionEndpoint.USEast1);
            // Single requires exactly one instance tagged with this stack's name.
            List<Filter> byName = new List<Filter>() { new Filter() { Name = "tag:Name", Value = { "actions" } } };
            QualefenEc2Instance inst = new QualefenEc2Instance(QualefenAwsHelper.GetEc2Instances(byName).Single());

            inst.Stop();
            // Each state is read from a fresh lookup by id, not from inst.
            Assert.Equal("stopped", new QualefenEc2Instance(QualefenAwsHelper.GetEc2Instances(inst.Id)[0]).State);

            inst.Start();
            Assert.Equal("running", new QualefenEc2Instance(QualefenAwsHelper.GetEc2Instances(inst.Id)[0]).State);

            // The console must hold boot text containing "Linux".
            Assert.Contains("Linux", inst.GetConsoleOutput());
        }
    }
}
