/*
 * Copies an EC2 IpPermission's ports and protocol into a flat model and joins its IP ranges into
 * one string.
 */
using Amazon.EC2.Model;
using System;

namespace RegionalMap
{
    /// <summary>
    /// One inbound permission; FromPort and ToPort hold its port range.
    /// </summary>
    public class QualefenEc2SecurityGroupRule
    {
        public decimal FromPort { get; set; }
        public decimal ToPort { get; set; }
        public string Protocol { get; set; }
        public string Name { get; set; }
        public string Range { get; set; }

        public QualefenEc2SecurityGroupRule(IpPermission ipP)
        {

            FromPort = ipP.FromPort;
            Protocol = ipP.IpProtocol;
            ToPort = ipP.ToPort;
            foreach (var r in ipP.IpRange)
            {
                Range = Range + r;
            }

        }
    }
}
