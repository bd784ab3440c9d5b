/*
 * Loads the region map through QualefenRegion.Load and shows it by adding a CrlRegion control
 * built from it to the gContent panel.
 */
using Amazon.Runtime;
using System.Windows;
using System.Windows.Controls;

namespace RegionalMap.Views
{
    /// <summary>
    /// Interaction logic for ViewAwsGraph.xaml
    /// </summary>
    public partial class ViewAwsGraph : UserControl
    {
        public AWSCredentials Cred;

        public ViewAwsGraph()
        {
            InitializeComponent();
            QualefenRegion rMap = QualefenRegion.Load();


            this.gContent.Children.Add(new Controls.CrlRegion(rMap));



        }






    }
}
