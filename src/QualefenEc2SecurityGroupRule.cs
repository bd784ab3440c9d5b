using Amazon.EC2.Model;
using System;

namespace RegionalMap
{
    /// <summary>
    /// One inbound permission; SrcPort and DstPort hold the FromPort..ToPort range.
    /// </summary>
    public class QualefenEc2SecurityGroupRule
    {
        public decimal SrcPort { get; set; }
        public decimal DstPort { get; set; }
        public string Protocol { get; set; }
        public string Name { get; set; }
        public string Range { get; set; }

        public QualefenEc2SecurityGroupRule(IpPermission ipP)
        {

            SrcPort = ipP.FromPort;
            Protocol = ipP.IpProtocol;
            DstPort = ipP.ToPort;
            // Ranges are concatenated with no separator, and Range stays null when there are none.
            foreach (var r in ipP.IpRange)
            {
                Range = Range + r;
            }

        }
    }
}
