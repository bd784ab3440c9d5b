/*
 * Builds an in-memory tree of one region's EC2 network: region, VPCs, availability zones, subnets,
 * and below each subnet its instances and routes, with each VPC's internet and VPN gateway beside
 * its zones. QualefenRegion.Load starts the chain, and each constructor that takes an SDK object
 * calls QualefenAwsHelper itself to fetch the next level down. Loading one region therefore makes
 * many service calls: per VPC a zone list and two gateway lookups, per zone a subnet query, and
 * per subnet an instance and route-table query. Load reads QualefenAwsHelper.Region.DisplayName,
 * so the helper's Region must be set first. The constructors that take plain strings make no
 * service calls.
 */
using System.Collections.Generic;
using Amazon.EC2.Model;


namespace RegionalMap
{
    /// <summary>
    /// Root of the tree, holding the region's display name and one node per VPC.
    /// </summary>
    public class QualefenRegion
    {
       private string _name;

        /// <summary>
        /// Starts with an empty VPC list.
        /// </summary>
        public QualefenRegion(string name)
        {
            Name = name;
            VPCs = new List<QualefenVpc>();
        }

        /// <summary>
        /// Loads the whole tree eagerly: each QualefenVpc constructor goes on to fetch its zones,
        /// subnets, instances, routes and gateways. If the region has no VPCs, the result has an
        /// empty VPCs list.
        /// </summary>
        public static QualefenRegion Load()
        { 
            QualefenRegion cRegion = new QualefenRegion(QualefenAwsHelper.Region.DisplayName);
            List<Vpc> mVPCs = QualefenAwsHelper.GetVPCs();
            foreach (Vpc vVpc in mVPCs)
            {
                cRegion.VPCs.Add(new QualefenVpc(vVpc));
            }
            return cRegion;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private List<QualefenVpc> _vpc;

        public List<QualefenVpc> VPCs
        {
            get { return _vpc; }
            set { _vpc = value; }
        }

    }


    public class QualefenAz
    {
        private string _name;

        public QualefenAz(string name, string regionname)
        {
            Name = name;
            RegionName = regionname;
            Subnets = new List<QualefenVpcSubnet>();
        }

        /// <summary>
        /// Name keeps only what follows the region name, so zone "us-east-1a" in region "us-east-1"
        /// gives "a". The subnet query still uses the full ZoneName and is also filtered by vpcId,
        /// so only this VPC's subnets in this zone are added.
        /// </summary>
        public QualefenAz(AvailabilityZone azZone, string vpcId)
        {
            Name = azZone.ZoneName.Replace(azZone.RegionName, "");
            RegionName = azZone.RegionName;
            Subnets = new List<QualefenVpcSubnet>();
            List<Subnet> mSubnets = QualefenAwsHelper.GetVPCSubnets(vpcId, azZone.ZoneName);
            foreach (Subnet sSubnet in mSubnets)
            {
                this.Subnets.Add(new QualefenVpcSubnet(sSubnet));
            }
        }


        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _region;
        public string RegionName
        {
            get { return _region; }
            set { _region = value; }
        }

        private List<QualefenVpcSubnet> _net;

        public List<QualefenVpcSubnet> Subnets
        {
            get { return _net; }
            set { _net = value; }
        }
    }

    /// <summary>
    /// One VPC with its zones and at most one internet gateway and one VPN gateway.
    /// </summary>
    public class QualefenVpc
    {
       private string _prefix;

        /// <summary>
        /// Leaves AZs empty and Igw and Vgw null.
        /// </summary>
        public QualefenVpc(string cidrBlock, string id)
        {
            CidrBlock = cidrBlock ;
            Id = id;
            AZs = new List<QualefenAz>();
        }

        /// <summary>
        /// Every zone in the region becomes an AZ node, whether or not the VPC has subnets there,
        /// so some AZs may have empty Subnets lists. Only the first attached gateway of each kind
        /// is kept. When none is attached, Igw or Vgw stays null, and callers must check for null.
        /// </summary>
        public QualefenVpc(Vpc vVpc)
        {
            CidrBlock = vVpc.CidrBlock;
            Id = vVpc.VpcId;
            AZs = new List<QualefenAz>();
            List<AvailabilityZone> lZones = QualefenAwsHelper.GetAZs();
            foreach (AvailabilityZone azzone in lZones)
            {
                AZs.Add(new QualefenAz(azzone, Id));
            }
            List<InternetGateway> lIgw = QualefenAwsHelper.GetIGWs(Id);
            if (lIgw.Count > 0)
                Igw = new QualefenVpcGw(lIgw[0]);
            List<VpnGateway> lVgw = QualefenAwsHelper.GetVGWs(Id);
            if (lVgw.Count > 0)
                Vgw = new QualefenVpcGw(lVgw[0]);
            
        }

        public string CidrBlock
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        private string _id;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        private QualefenVpcGw _igw;

        public QualefenVpcGw Igw
        {
            get { return _igw; }
            set { _igw = value; }
        }
        
        private QualefenVpcGw _vgw;

        public QualefenVpcGw Vgw
        {
            get { return _vgw; }
            set { _vgw = value; }
        }



        private List<QualefenAz> _az;

        public List<QualefenAz> AZs
        {
            get { return _az; }
            set { _az = value; }
        }
    }

    /// <summary>
    /// One subnet with its instances, its effective route table and a public flag derived from that
    /// table.
    /// </summary>
    public class QualefenVpcSubnet
    {
        private bool _isvpn;
        private bool _ispublic;
        private string _net;
        private string _id;
        private List<QualefenEc2Instance> _insts;


        /// <summary>
        /// Starts with an empty Instances list.
        /// </summary>
        public QualefenVpcSubnet(string cidrBlock, string id)
        {
            CidrBlock = cidrBlock;
            Id = id;
            Instances = new List<QualefenEc2Instance>();
        }

        /// <summary>
        /// Each reservation becomes one QualefenEc2Instance, so one entry may cover several
        /// instances launched together. GetRoute returns either the subnet's explicitly associated
        /// table or, failing that, the VPC's main table, and only the first result is used. If no
        /// table is found, RouteTableId stays null, Routes stays empty and IsPublic stays false.
        /// </summary>
        public QualefenVpcSubnet(Subnet sSubnet)
        {
            CidrBlock = sSubnet.CidrBlock;
            Id = sSubnet.SubnetId;
            Instances = new List<QualefenEc2Instance>();
            Routes = new List<QUALEFENRoute>();
            List<Reservation> reservations = QualefenAwsHelper.GetEc2Instances(sSubnet);

            foreach (Reservation res in reservations)
            {
                Instances.Add(new QualefenEc2Instance(res));
            }

            List<RouteTable> lRts = QualefenAwsHelper.GetRoute(sSubnet);

            if (lRts.Count > 0)
            {
                RouteTableId = lRts[0].RouteTableId;

                foreach (Route r in lRts[0].Routes)
                {
                    Routes.Add(new QUALEFENRoute(r));
                    // A route whose target is not a gateway can have a null GatewayId, so it is
                    // checked before StartsWith. Any single route to an internet gateway ("igw-"
                    // prefix) marks the subnet public, and later routes never reset the flag.
                    if (r.GatewayId != null && r.GatewayId.StartsWith("igw-"))
                        IsPublic = true;
                }


            }
        }

        public bool IsVPN
        {
            get { return _isvpn; }
            set { _isvpn = value; }
        }

        public bool IsPublic
        {
            get { return _ispublic; }
            set { _ispublic = value; }
        }
        

        public string CidrBlock
        {
            get { return _net; }
            set { _net = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public List<QualefenEc2Instance> Instances
        {
            get { return _insts; }
            set { _insts = value; }
        }

        private string _rt;

        public string RouteTableId
        {
            get { return _rt; }
            set { _rt = value; }
        }

        private List<QUALEFENRoute> _routes;

        public List<QUALEFENRoute> Routes
        {
            get { return _routes; }
            set { _routes = value; }
        }


    }

    /// <summary>
    /// A destination CIDR and its gateway id.
    /// </summary>
    public class QUALEFENRoute
    {
        private string _net;
        private string _gw;

        public QUALEFENRoute(string net, string gw)
        {
            Network = net;
            Gateway = gw;
        }

        /// <summary>
        /// Gateway is null when the route's target is not a gateway.
        /// </summary>
        public QUALEFENRoute(Route rRoute)
        {
            Network = rRoute.DestinationCidrBlock;
            Gateway = rRoute.GatewayId;

        }

        public string Network
        {
            get { return _net; }
            set { _net = value; }
        }

        public string Gateway
        {
            get { return _gw; }
            set { _gw = value; }
        }

    }

    /// <summary>
    /// Type is "i" for an internet gateway and "v" for a VPN gateway.
    /// </summary>
    public class QualefenVpcGw
    {

        string _name;
        string _id;
        string _type;
        string _state;

        /// <summary>
        /// State is left null with this constructor.
        /// </summary>
        public QualefenVpcGw(string name, string id, string type = "i")
        {
            Name = name;
            Id = id;
            Type = type;
        }

        /// <summary>
        /// Name comes from the "Name" tag. If several such tags exist, the last one wins, and if
        /// there is none, Name stays null. Internet gateways carry no state here, so State is the
        /// fixed text "N/A".
        /// </summary>
        public QualefenVpcGw(InternetGateway igw)
        {
            foreach (Tag t in igw.Tag)
            {
                if (t.Key == "Name")
                {
                    Name = t.Value;
                }
            }

            Id = igw.InternetGatewayId;
            Type = "i";
            State = "N/A";
        }

        /// <summary>
        /// Same tag rule for Name as the internet gateway constructor. State is copied from the VPN
        /// gateway's reported state.
        /// </summary>
        public QualefenVpcGw(VpnGateway vgw)
        {
            foreach (Tag t in vgw.Tag)
            {
                if (t.Key == "Name")
                {
                    Name = t.Value;
                }
            }

            Id = vgw.VpnGatewayId;
            Type = "v";
            State = vgw.VpnGatewayState;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }
    }
}
