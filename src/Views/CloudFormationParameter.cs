/*
 * Describes one template parameter and turns a JSON object of parameters into a list of them, one
 * entry per key in the order the deserializer returns. Each entry's object is searched through
 * GenericHelper.GetValue for type, description, pattern and length bounds, which are cast to
 * strings. Allowed values are copied into a list. Ctrl and Value are not set here.
 */
namespace RegionalMap.Views;
using System;
using System.Collections.Generic;
using System.Windows.Markup;
using Amazon;
using System.Web.Script.Serialization;


public class CloudFormationParameter
{
    public string Name { get; set; }
    public string Type { get; set; }
    public string AllowedPattern { get; set; }
    public string MinLength { get; set; }
    public string MaxLength { get; set; }
    public List<string> AllowedValues { get; set; }
    public string Description { get; set; }
    public System.Windows.Controls.StackPanel Ctrl { get; set; }
    public string Value { get; set; }

    public static List<CloudFormationParameter> GetFromJson(string Json)
    {
        List<CloudFormationParameter> lParameter = new List<CloudFormationParameter>();

        System.Web.Script.Serialization.JavaScriptSerializer jSonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
        // The input must be a JSON object whose values are objects too; a top-level array or a
        // plain value entry fails a cast. For example,
        // {"Size":{"Type":"String","AllowedValues":["a","b"]}} gives one parameter named Size with
        // two allowed values.
        Dictionary<string, Object> parsedJson = (Dictionary<string, Object>)jSonSerializer.Deserialize(Json, typeof(object));

        foreach (KeyValuePair<string, Object> param in parsedJson)
        {
            CloudFormationParameter p = new CloudFormationParameter();

            p.Name = param.Key;
            p.Type = (string)GenericHelper.GetValue(((Dictionary<string, object>)(param.Value)), "Type");
            p.Description = (string)GenericHelper.GetValue(((Dictionary<string, object>)(param.Value)), "Description");
            p.AllowedPattern = (string)GenericHelper.GetValue(((Dictionary<string, object>)(param.Value)), "AllowedPattern");
            // Both length bounds are cast to string, so they must be written as quoted JSON
            // strings, such as "1".
            p.MinLength = (string)GenericHelper.GetValue(((Dictionary<string, object>)(param.Value)), "MinLength");
            p.MaxLength = (string)GenericHelper.GetValue(((Dictionary<string, object>)(param.Value)), "MaxLength");
            // The list is created even when no allowed values are given, so it is empty rather
            // than null.
            p.AllowedValues = new List<string>();
            object[] AllowedValues = (object[])GenericHelper.GetValue(((Dictionary<string, object>)(param.Value)), "AllowedValues");
            if (AllowedValues != null)
            {
                // Every element is cast to string, so each allowed value must be a JSON string.
                foreach (string v in AllowedValues)
                {
                    p.AllowedValues.Add(v);
                }
            }

            lParameter.Add(p);
        }

        return lParameter;
    }
}
