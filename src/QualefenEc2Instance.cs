/*
 * Wraps one EC2 instance for display and actions. The Reservation constructor copies identity,
 * placement, state and addresses, and builds one QualefenEc2NetworkInterface per interface, each
 * of which queries QualefenAwsHelper further. Start, Stop and GetConsoleOutput pass Id to
 * QualefenAwsHelper, while the connect methods launch external programs against PublicDnsName.
 * GetPw fetches the encrypted password data, decrypts it with openssl and the key at
 * QualefenAwsHelper.PemPath, and reports problems through message boxes.
 */
using Amazon.EC2.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;


namespace RegionalMap
{
    public class QualefenEc2Instance
    {
        /// <summary>
        /// Relative path, so it resolves against the process's working directory.
        /// </summary>
        private const string PathOpenSsl = "bin\\openssl.exe";
        public string Id { get; set; }
        public string Name { get; set; }
        public string AwsRegion { get; set; }
        public string AwsAz { get; set; }
        public string Architecture { get; set; }
        public string ImageId { get; set; }
        public string InstanceType { get; set; }
        public string State { get; set; }
        public string PublicDnsName { get; set; }
        public string InternalIp { get; set; }
        public List<QualefenEc2NetworkInterface> Nic { get; set; }

        public string GetPw()
        {
            if (!File.Exists(PathOpenSsl))
            {
                System.Windows.MessageBox.Show("Openssl missing! Please check "+ PathOpenSsl);
            }

            string PathKey = QualefenAwsHelper.PemPath;
            if (!File.Exists(PathKey))
            {
                System.Windows.MessageBox.Show("Aws Key missing! Please check " + PathKey);
            }

            string Value = "";
            // Base64 text from QualefenAwsHelper.GetEc2Pw; an empty string means no password data
            // was returned and leads to the else branch.
            string passwordData = QualefenAwsHelper.GetEc2Pw(this.Id);
            if (passwordData.Length > 0)
            {
                //we need to write the bytes into a file so we can feed it to openssl as parameter
                File.WriteAllBytes("TmpFile.raw", Convert.FromBase64String(passwordData));

                //openssl execution parameters
                System.Diagnostics.ProcessStartInfo si = new ProcessStartInfo(PathOpenSsl, "rsautl -decrypt -inkey \"" + PathKey + "\" -in TmpFile.raw");

                si.RedirectStandardOutput = true;
                si.UseShellExecute = false;
                si.CreateNoWindow = true;


                Process openSsl = Process.Start(si);
                
                // Output is read only after openssl exits, and the decrypted text arrives on
                // standard output because of the redirect set above.
                openSsl.WaitForExit();
                Value = openSsl.StandardOutput.ReadToEnd();
                File.Delete("TmpFile.raw");


                // Output of two characters or fewer counts as a failed decryption, so an empty
                // string is returned.
                if (Value.Length <= 2)
                {
                    Value = "";
                    MessageBox.Show("Something went wrong!\nPlease check you're using the right key!");
                }
               

            }
            else
            {
                MessageBox.Show("Password is not available. Please wait until the Inscance is up for some minutes!");
            }

            return (Value);
        }
        
        public void ConnectWithRDP()
        {
            // Starts the Windows Remote Desktop client aimed at PublicDnsName.
            Process.Start("mstsc.exe", "/v:" + this.PublicDnsName);
        }

        public void ConnectWithBrowser(string Proto, int Port = 0)
        {
    
            if (Port == 0)
                Process.Start(Proto + "://" + this.PublicDnsName);
            else
                Process.Start(Proto + "://" + this.PublicDnsName+":"+ Port);
           

        }

        public string GetConsoleOutput()
        {
            return (QualefenAwsHelper.GetEc2ConsoleOutput(this.Id));
        }

        public void Stop()
        {
            QualefenAwsHelper.StopEc2Instance(this.Id);
        }
        public void Start()
        {
            QualefenAwsHelper.StartEc2Instance(this.Id);
        }

        public QualefenEc2Instance()
        {

        }

        public QualefenEc2Instance(Reservation reservation)
        {
            // Only the first instance of the reservation is read.
            var mainInstance = reservation.RunningInstance[0];
            this.Nic = new List<QualefenEc2NetworkInterface>();
            Id = mainInstance.InstanceId;
            foreach (var tag in mainInstance.Tag)
            {
                // If several tags are keyed "Name", the last one wins; with none, Name stays null.
                if (tag.Key == "Name")
                {
                    this.Name = tag.Value;
                }
            }
            AwsRegion = mainInstance.Placement.AvailabilityZone;
            // Drops the zone letter to get the region: "eu-west-1a" becomes "eu-west-1".
            AwsRegion = AwsRegion.Substring(0, AwsRegion.Length - 1);
            Architecture = mainInstance.Architecture;
            ImageId = mainInstance.ImageId;
            InstanceType = mainInstance.InstanceType;
            State = mainInstance.InstanceState.Name;
            PublicDnsName = mainInstance.PublicDnsName;
            InternalIp = mainInstance.PrivateIpAddress;
            foreach (var n in mainInstance.NetworkInterfaceSet)
            {
                this.Nic.Add(new QualefenEc2NetworkInterface(n));
            }

        }
    }
}
