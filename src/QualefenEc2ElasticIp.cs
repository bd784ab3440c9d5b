/*
 * Copies the public and private address of one EC2 elastic IP Address into plain string
 * properties.
 */
using Amazon.EC2.Model;

namespace RegionalMap
{
    public class QualefenEc2ElasticIp
    {
        public string PublicIp { get; set; }
        public string PrivateIp { get; set; }
        public QualefenEc2ElasticIp(Address Addr)
        {
            this.PublicIp = Addr.PublicIp;
            this.PrivateIp = Addr.PrivateIpAddress;
        }
    }
}
