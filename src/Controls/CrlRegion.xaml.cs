/*
 * Renders one region as nested bordered boxes in a WPF control, from the region name down through
 * VPCs, zones, subnets and instances to each interface's elastic IPs and security group rules.
 * Each level passes the panel that AddBox returns as the parent of the next level, so the nesting
 * on screen follows the nesting in the data. AddInstance also gives each instance box a context
 * menu built with AddAction. All text is copied into TextBlocks once, in the constructor and with
 * no bindings, so later changes to the region objects are not shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RegionalMap.Controls
{
    /// <summary>
    /// Interaction logic for CrlRegion.xaml
    /// </summary>
    public partial class CrlRegion : UserControl
    {
        /// <summary>
        /// Draws the loaded map as nested boxes: VPCs with their gateways, zones, subnets with
        /// their routes, and instances with their interfaces. Each instance has a context menu
        /// with its actions.
        /// </summary>
        public CrlRegion(QualefenRegion region)
        {
            // This call has to come first, because MainStack is declared in the XAML and is only
            // set once the markup has loaded.
            InitializeComponent();
            MainStack.Children.Add(new TextBlock() { Text = region.Name, FontWeight = FontWeights.Bold, Margin = new Thickness(4) });
            foreach (QualefenVpc vpc in region.VPCs)
            {
                StackPanel spVpc = AddBox(MainStack, "VPC " + vpc.Id + "  " + vpc.CidrBlock);
                AddGateway(spVpc, "Internet gateway", vpc.Igw);
                AddGateway(spVpc, "VPN gateway", vpc.Vgw);
                // Zone boxes go into a WrapPanel, so they sit side by side and wrap to a new row
                // when the width runs out, while every other level stacks vertically.
                WrapPanel wpZones = new WrapPanel();
                spVpc.Children.Add(wpZones);
                foreach (QualefenAz az in vpc.AZs)
                {
                    StackPanel spAz = AddBox(wpZones, "Zone " + az.Name);
                    foreach (QualefenVpcSubnet sn in az.Subnets)
                    {
                        StackPanel spSubnet = AddBox(spAz, "Subnet " + sn.Id + "  " + sn.CidrBlock + (sn.IsPublic ? "  public" : "  private"));
                        spSubnet.Children.Add(new TextBlock() { Text = "Route table " + sn.RouteTableId });
                        foreach (QUALEFENRoute r in sn.Routes)
                        {
                            spSubnet.Children.Add(new TextBlock() { Text = r.Network + " -> " + r.Gateway });
                        }
                        foreach (QualefenEc2Instance inst in sn.Instances)
                        {
                            AddInstance(spSubnet, inst);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a bordered box headed by the title and returns the panel inside it.
        /// </summary>
        private static StackPanel AddBox(Panel parent, string title)
        {
            // The caller gets the inner StackPanel, not the Border, so its rows land below the
            // title. The two 4-unit margins leave space both inside and outside the gray line.
            var ret = new StackPanel() { Margin = new Thickness(4) };
            ret.Children.Add(new TextBlock() { Text = title, FontWeight = FontWeights.Bold });
            parent.Children.Add(new Border() { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Margin = new Thickness(4), Child = ret });
            return ret;
        }

        private static void AddGateway(Panel parent, string kind, QualefenVpcGw gw)
        {
            // A null gateway adds nothing, so a VPC with no internet or VPN gateway simply lacks
            // that line.
            if (gw != null)
            {
                parent.Children.Add(new TextBlock() { Text = kind + " " + gw.Name + " " + gw.Id + " " + gw.State });
            }
        }

        private static void AddInstance(Panel parent, QualefenEc2Instance inst)
        {
            StackPanel spInst = AddBox(parent, "Instance " + inst.Name + "  " + inst.Id);
            spInst.Children.Add(new TextBlock() { Text = inst.InstanceType + "  " + inst.State });
            spInst.Children.Add(new TextBlock() { Text = inst.InternalIp + "  " + inst.PublicDnsName });
            foreach (QualefenEc2NetworkInterface nic in inst.Nic)
            {
                StackPanel spNic = AddBox(spInst, "Interface " + nic.Ip + "  " + nic.Mac);
                foreach (QualefenEc2ElasticIp eip in nic.eIPs)
                {
                    spNic.Children.Add(new TextBlock() { Text = "Elastic IP " + eip.PublicIp + " -> " + eip.PrivateIp });
                }
                foreach (QualefenEc2SecurityGroup sg in nic.SecurityGroups)
                {
                    StackPanel spGroup = AddBox(spNic, "Security group " + sg.Name + "  " + sg.Id);
                    foreach (QualefenEc2SecurityGroupRule rule in sg.Rules)
                    {
                        spGroup.Children.Add(new TextBlock() { Text = rule.Protocol + " " + rule.FromPort + "-" + rule.ToPort + " " + rule.Range });
                    }
                }
            }

            // Each lambda captures its own inst, so every instance box gets a menu that acts only
            // on that instance.
            ContextMenu menu = new ContextMenu();
            AddAction(menu, "Start", () => inst.Start());
            AddAction(menu, "Stop", () => inst.Stop());
            // Console output and password are fetched inside the click handler and shown in a
            // modal message box, so the window waits for both the call and the box.
            AddAction(menu, "Console output", () => MessageBox.Show(inst.GetConsoleOutput()));
            AddAction(menu, "Password", () => MessageBox.Show(inst.GetPw()));
            AddAction(menu, "RDP", () => inst.ConnectWithRDP());
            AddAction(menu, "Browser", () => inst.ConnectWithBrowser("http"));
            spInst.ContextMenu = menu;
        }

        private static void AddAction(ContextMenu menu, string header, Action action)
        {
            MenuItem mi = new MenuItem() { Header = header };
            // Sender and event arguments are ignored, and an exception from the action is not
            // caught here, so it leaves through the Click handler.
            mi.Click += (sender, e) => action();
            menu.Items.Add(mi);
        }
    }
}
