/*
 * A ribbon window that reads saved cloud access keys and a key-file path from the current user's
 * registry. It checks the keys with a live region-listing call and, when they pass, hands them
 * with the picked region to the shared helper and turns on the feature buttons. The region list is
 * filled from every known endpoint, and the picked region is kept in a field. One ribbon button is
 * added per template file found at startup, and each opens a request view for its file. The
 * Connect button saves the keys before reconnecting, because connecting reads them back from the
 * registry.
 */
namespace RegionalMap;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Ribbon;
using Microsoft.Win32;
using Amazon;
using Amazon.Runtime;
using Amazon.EC2;
using Amazon.EC2.Model;
using System.IO;





/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow

{
    /// <summary>
    /// Null until a region is picked in the combo box; the graph button refuses to run while it is
    /// null, and each connect passes its current value to the helper.
    /// </summary>
    RegionEndpoint Region;
    List<string> Types = new List<string>();
    public MainWindow()
    {
        InitializeComponent();

        // The items are RegionEndpoint values, which is why the selection handler casts the
        // selected item back to RegionEndpoint.
        cbRegion.DataContext = RegionEndpoint.EnumerableAllRegions;

        try
        {

            // OpenSubKey gives null when nothing was ever saved, as on first run, and the fields
            // then stay empty.
            RegistryKey settingsKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\QUALEFEN\\AWSTools");
            if (settingsKey != null)
            {
                tbAccessKey.Text = (string)settingsKey.GetValue("AccessKey");
                pbSecret.Password = (string)settingsKey.GetValue("SecureKey");
                tbPem.Text = (string)settingsKey.GetValue("PemPath");
                settingsKey.Close();
            }

        }
        catch (Exception ex)
        {
            // Any failure while reading the saved settings moves focus to the settings control so
            // they can be entered.
            rtSettings.Focus();
        }

        // With nothing saved this returns false without a message, and the feature buttons keep
        // whatever state they already have.
        Connect();

        QualefenAwsHelper.OpenSslExists = System.IO.File.Exists("bin/openssl.exe");
        if (QualefenAwsHelper.OpenSslExists)
        {
            lOpenSsl.Content = "Yes";
        }
        else
        {
            MessageBox.Show("OpenSSL misssing! Please check that openssl.exe exists\nin " + Directory.GetCurrentDirectory() + "\\bin\\openssl.exe");
        }


        // Without a Templates folder under the current directory the CloudFormation menu stays
        // empty.
        string[] files = Directory.Exists("Templates") ? Directory.GetFiles("Templates", "*.template") : new string[0];

        // GetFiles with a relative folder returns paths such as Templates\a.template, and the
        // click handler rebuilds the full path from this label, so the label must keep that
        // relative path.
        foreach (string file in files)
        {
            RibbonButton rb = new RibbonButton();
            rb.Click += rbButton_Click;
            rb.Label = file;
            rb.HorizontalAlignment = HorizontalAlignment.Left;
            rb.SmallImageSource = new BitmapImage(new Uri("/RegionalMap;component/Images/FAMFAM/script.png", UriKind.Relative));
            rmbCloudFormation.Items.Add(rb);
        }
    }

    void rbButton_Click(object sender, RoutedEventArgs e)
    {
        // For example, a current directory of C:\app and the label Templates\a.template give
        // C:\app\Templates\a.template.
        string File = Directory.GetCurrentDirectory() + "\\" + ((RibbonButton)(sender)).Label;
        ccContent.Content = new RegionalMap.Views.ViewRequestInstance(File);
    }

    private void cbRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        Region = (RegionEndpoint)cbRegion.SelectedItem;
    }
    private void rbARN_Click(object sender, RoutedEventArgs e)
    {
        ccContent.Content = new RegionalMap.Views.ViewARN();
    }
    private void rbConnect_Click(object sender, RoutedEventArgs e)
    {
        // Keys are saved only after they pass the check, and Connect then reads them back from the
        // registry, so StoreCred has to come before Connect.
        if (TestCred(tbAccessKey.Text, pbSecret.Password))
        {
            StoreCred(tbAccessKey.Text, pbSecret.Password);
            Connect();
        }
        if (File.Exists(tbPem.Text))
        {
            StorePemPath(tbPem.Text);
        }
    }

    private void StorePemPath(string PemPath)
    {
        // CreateSubKey opens the key if it already exists or creates it, so the first save works
        // too.
        RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\QUALEFEN\\AWSTools");
        settingsKey.SetValue("PemPath", PemPath);
        settingsKey.Close();
    }

    private void StoreCred(string AccessKey, string SecretKey)
    {
        RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\QUALEFEN\\AWSTools");
        settingsKey.SetValue("AccessKey", AccessKey);
        settingsKey.SetValue("SecureKey", SecretKey);
        settingsKey.Close();
    }

    /// <summary>
    /// The check has two steps: a 20-character access key and a 40-character secret pass the length
    /// test, and then a region listing call must not throw. Any exception from that call counts as
    /// invalid, and a message box is shown on every failure.
    /// </summary>
    private bool TestCred(string AccessKey, string SecretKey)
    {
        // Keys of other lengths are reported invalid without the cloud check.
        bool isValid = AccessKey.Length == 20 && SecretKey.Length == 40;
        if (isValid)
        {
            BasicAWSCredentials credentials = new BasicAWSCredentials(AccessKey, SecretKey);
            AmazonEC2Client client = new AmazonEC2Client(credentials);
            DescribeRegionsRequest request = new DescribeRegionsRequest();
            try
            {
                client.DescribeRegions(request);
            }
            catch (Exception ex)
            {
                isValid = false;
            }
        }
        if (!isValid)
        {
            MessageBox.Show("The Credentials are not valid!");
        }
        return isValid;
    }

    /// <summary>
    /// Returns false without a message when the key or either credential value is missing, and the
    /// only message comes from TestCred. On success the helper gets the credentials, the current
    /// Region and the key-file path, and the ARN, CloudFormation and graph buttons are enabled.
    /// </summary>
    private bool Connect()
    {
        string AccessKey = "";
        string SecretKey = "";
        string PemPath = "";
        try
        {
            RegistryKey settingsKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\QUALEFEN\\AWSTools");
            if (settingsKey != null)
            {
                AccessKey = (string)settingsKey.GetValue("AccessKey");
                SecretKey = (string)settingsKey.GetValue("SecureKey");
                PemPath = (string)settingsKey.GetValue("PemPath");
                settingsKey.Close();
            }
            else
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            return false;
        }

        // GetValue gives null for a value name that was never written, for example when only the
        // key-file path was saved.
        if (AccessKey == null || SecretKey == null)
        {
            return false;
        }

        bool isValid = TestCred(AccessKey, SecretKey);
        if (isValid)
        {
            QualefenAwsHelper.Init(new BasicAWSCredentials(AccessKey, SecretKey), Region);
            QualefenAwsHelper.PemPath = PemPath;
            rbARN.IsEnabled = true;
            rmbCloudFormation.IsEnabled = true;
            rbGraph.IsEnabled = true;
        }
        return isValid;
    }

    private void rmiClose_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }
    /// <summary>
    /// Re-initializes the helper with the credentials it already holds and the newly picked region,
    /// so it relies on an earlier successful Connect, which is where this button is enabled.
    /// </summary>
    private void rbGraph_Click(object sender, RoutedEventArgs e)
    {
        // The map is read for the picked region, so without one there is nothing to load.
        if (Region == null)
        {
            MessageBox.Show("Please select a region!");
            return;
        }
        //Update the Credentials and Region
        QualefenAwsHelper.Init(QualefenAwsHelper.Credentials, Region);

        ccContent.Content = new RegionalMap.Views.ViewAwsGraph();
    }


}
