/*
 * Fills a grid with ARNs for the account's EC2 instances and IAM users, querying both services
 * synchronously in the constructor with QualefenAwsHelper.Credentials. EC2 ARNs are assembled from
 * region, owner and instance id, while IAM ARNs are taken as returned. Each row is an ArnItem of
 * type, name and ARN.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RegionalMap.Views
{
    /// <summary>
    /// Interaction logic for ViewARN.xaml
    /// </summary>
    public partial class ViewARN : UserControl
    {
        public ViewARN()
        {
            InitializeComponent();
            Amazon.Runtime.BasicAWSCredentials cre = QualefenAwsHelper.Credentials;
            List<ArnItem> Items = new List<ArnItem>();
            Amazon.EC2.AmazonEC2Client ec2Cli = new Amazon.EC2.AmazonEC2Client(cre);
            var req = new Amazon.EC2.Model.DescribeInstancesRequest();
            var reservations = ec2Cli.DescribeInstances(req).DescribeInstancesResult.Reservation;
            foreach (var reservation in reservations)
            {
                // Only the first instance of each reservation is listed.
                var mainInstance = reservation.RunningInstance[0];
                string AwsAz = mainInstance.Placement.AvailabilityZone;
                // Removing the zone letter gives the region, so zone "eu-west-1a", owner
                // "111122223333" and instance "i-0abc" produce
                // "arn:aws:ec2:eu-west-1:111122223333:instance/i-0abc".
                AwsAz = AwsAz.Substring(0, AwsAz.Length - 1);
                Items.Add(new ArnItem("ec2", mainInstance.InstanceId, "arn:aws:ec2:" + AwsAz + ":"
                    + reservation.OwnerId + ":instance/"
                    + mainInstance.InstanceId));
            }
            Amazon.IdentityManagement.AmazonIdentityManagementServiceClient iamCli = new Amazon.IdentityManagement.AmazonIdentityManagementServiceClient(cre);
            var users = iamCli.ListUsers().ListUsersResult.Users;
            foreach (var u in users)
            {
                Items.Add(new ArnItem("iam", u.UserName, u.Arn));
            }




            // The list is bound once, after both services have been read.
            dgArn.DataContext = Items;
        }



    }
    public class ArnItem
    {
        /// <param name="type">ec2, s3, iam, ....</param>
        /// <param name="name">description</param>
        /// <param name="arn">arn</param>
        public ArnItem(string type, string name, string arn)
        {
            this.Name = name;
            this.Arn = arn;
            this.Type = type;
        }
        public string Name { get; set; }
        public string Arn { get; set; }
        public string Type { get; set; }
    }
}
