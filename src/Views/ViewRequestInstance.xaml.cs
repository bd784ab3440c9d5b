using Amazon.CloudFormation;
using Amazon.CloudFormation.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace RegionalMap.Views
{
    /// <summary>
    /// Interaction logic for ViewRequestInstance.xaml
    /// </summary>
    public partial class ViewRequestInstance : UserControl
    {
        List<CloudFormationParameter> Items;
        string Filepath;
        /// <summary>
        /// Builds one input per parameter of the template, then a Create button.
        /// </summary>
        public ViewRequestInstance(string filepath)
        {
            InitializeComponent();
            int i = 0;
            string template = File.ReadAllText(filepath);
            Filepath = filepath;
            // A template without a Parameters block gets the Create button alone.
            Items = new List<CloudFormationParameter>();
            if (template.Contains("\"Parameters\":"))
            {
                // The Parameters block is cut out as raw text between "Parameters": and the
                // "Resources": key after it, so it must come before Resources.
                int a = template.IndexOf("\"Parameters\":") + "\"Parameters\":".Length;
                int b = template.IndexOf("\"Resources\":", a);
                string parametersJson = template.Substring(a, b - a);
                // Drops the text from the last comma on, so the block must end with a comma before
                // "Resources".
                parametersJson = parametersJson.Substring(0, parametersJson.LastIndexOf(","));
                Items = CloudFormationParameter.GetFromJson(parametersJson);
            }
            for (; i < Items.Count; i++)
            {
                // Parameters of any type get a text box; those with AllowedValues get a combo box.
                if (Items[i].AllowedValues.Count == 0)
                {
                    Items[i].Ctrl = WpfHelper.GetTextbox(Items[i].Name, Items[i].Name);
                    MainStack.Children.Add(Items[i].Ctrl);
                }
                if (Items[i].AllowedValues.Count > 0)
                {
                    Items[i].Ctrl = WpfHelper.GetCombobox(Items[i].Name, Items[i].Name, Items[i].AllowedValues);
                    MainStack.Children.Add(Items[i].Ctrl);
                }


            }
            Button btCreate = new Button();
            btCreate.Content = "Create";
            btCreate.Click += BtCreate_Click;

            MainStack.Children.Add(btCreate);
        }

        private void BtCreate_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].AllowedValues.Count == 0)
                {
                    // Children[1] is the input control, since the helpers add the label first.
                    Items[i].Value = (Items[i].Ctrl.Children[1] as TextBox).Text;
                }
                if (Items[i].AllowedValues.Count > 0)
                {
                    Items[i].Value = (Items[i].Ctrl.Children[1] as ComboBox).Text;
                }
            }
            AmazonCloudFormationClient cl = new AmazonCloudFormationClient(QualefenAwsHelper.Credentials);
            CreateStackRequest st = new CreateStackRequest();
            // The tick count keeps stack names distinct on each click.
            st.StackName = "Stack" + DateTime.Now.Ticks;
            st.TemplateBody = File.ReadAllText(Filepath);
            // Every parsed parameter is sent with the value of its input.
            foreach (var v in Items)
            {
                st.Parameters.Add(new Parameter()
                {
                    ParameterKey = v.Name,
                    ParameterValue = v.Value
                });
            }
            cl.CreateStack(st);
        }
    }
    public static class WpfHelper
    {
        /// <summary>
        /// Returns a panel with the label at index 0 and the input at index 1, which the create
        /// handler relies on.
        /// </summary>
        public static StackPanel GetTextbox(string Name, string Description)
        {
            var ret = new StackPanel();
            ret.Children.Add(new Label() { Content = Description });
            ret.Children.Add(new TextBox() { Name = Name });
            return ret;
        }

        public static StackPanel GetCombobox(string Name, string Description, List<string>Values)
        {
            var ret = new StackPanel();
            ret.Children.Add(new Label() { Content = Description });
            var cb = new ComboBox();
            cb.Name = Name;
            foreach (string v in Values)
            {
                cb.Items.Add(v);
            }
            // Preselects the first allowed value; with an empty list no item is selected.
            cb.SelectedIndex = 0;
            ret.Children.Add(cb);
            return ret;
        }
    }
}
