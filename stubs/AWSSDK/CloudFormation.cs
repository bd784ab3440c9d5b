// Stands in for the v1 AWS SDK for .NET (package AWSSDK), which is not served: the CloudFormation
// client, each call a CloudFormation Query API request (Version 2010-05-15).
using System.Collections.Generic;
using Amazon.CloudFormation.Model;
using Amazon.Runtime;

namespace Amazon.CloudFormation
{
    public class AmazonCloudFormationClient
    {
        private readonly QueryClient client;

        public AmazonCloudFormationClient(AWSCredentials credentials)
        {
            client = new QueryClient(credentials, "cloudformation", null, "2010-05-15");
        }

        /// <summary>
        /// Parameters go as Parameters.member.N.ParameterKey and .ParameterValue.
        /// </summary>
        public void CreateStack(CreateStackRequest request)
        {
            var form = new Dictionary<string, string> { ["StackName"] = request.StackName, ["TemplateBody"] = request.TemplateBody };
            for (int i = 0; i < request.Parameters.Count; i++)
            {
                form["Parameters.member." + (i + 1) + ".ParameterKey"] = request.Parameters[i].ParameterKey;
                form["Parameters.member." + (i + 1) + ".ParameterValue"] = request.Parameters[i].ParameterValue;
            }
            client.Call("CreateStack", form);
        }
    }
}

namespace Amazon.CloudFormation.Model
{
    public class CreateStackRequest
    {
        public string StackName { get; set; }
        public string TemplateBody { get; set; }
        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
    }

    public class Parameter
    {
        public string ParameterKey { get; set; }
        public string ParameterValue { get; set; }
    }
}
