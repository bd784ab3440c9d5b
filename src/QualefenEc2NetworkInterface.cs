/*
 * Builds a display model of one instance network interface. It joins the interface's private IPs
 * into one string and fetches its elastic IPs and full security groups through QualefenAwsHelper,
 * so each construction makes further AWS calls.
 */
using Amazon.EC2.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegionalMap
{
    public class QualefenEc2NetworkInterface
    {
        public string Id { get; set; }
        public string Mac { get; set; }
        public string Ip { get; set; }

        public string Description { get; set; }

        public List<QualefenEc2ElasticIp> eIPs { get; set; }

        public List<QualefenEc2SecurityGroup> SecurityGroups { get; set; }


        public QualefenEc2NetworkInterface(InstanceNetworkInterface Nic)
        {
            eIPs = new List<QualefenEc2ElasticIp>();
            SecurityGroups = new List<QualefenEc2SecurityGroup>();
            this.Id = Nic.NetworkInterfaceId;
            this.Mac = Nic.MacAddress;
            int i = 1;
            foreach (var ip in Nic.PrivateIpAddresses)
            {
                if (i < Nic.PrivateIpAddresses.Count)
                    this.Ip = Ip + ip.IpAddress + "\n";
                else
                    Ip += ip.IpAddress;
                i++;
            }
            Description = Nic.Description;
            // Id must already be assigned because this lookup is keyed by it.
            var eips = QualefenAwsHelper.GetEniEip(Id);
            foreach (var eip in eips)
            {
                this.eIPs.Add(new QualefenEc2ElasticIp(eip));
            }
            
            foreach (var grp in Nic.GroupId)
            {
                // Takes the first group returned for each id.
                this.SecurityGroups.Add(new QualefenEc2SecurityGroup(QualefenAwsHelper.GetEc2SecurityGroup(grp)[0]));
            }
        }
    }
}
