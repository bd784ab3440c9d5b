// Stands in for the v1 AWS SDK for .NET (package AWSSDK), which is not served: the IAM client,
// each call an IAM Query API request (Version 2010-05-08) to the global endpoint, signed for us-east-1.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Amazon.IdentityManagement.Model;
using Amazon.Runtime;

namespace Amazon.IdentityManagement
{
    public class AmazonIdentityManagementServiceClient
    {
        private readonly QueryClient client;

        public AmazonIdentityManagementServiceClient(AWSCredentials credentials)
        {
            client = new QueryClient(credentials, "iam", RegionEndpoint.USEast1, "2010-05-08", "iam.amazonaws.com");
        }

        public ListUsersResponse ListUsers()
        {
            XElement result = client.Call("ListUsers").Child("ListUsersResult");
            return new ListUsersResponse { ListUsersResult = new ListUsersResult { Users = result.Items("Users").Select(u => new User(u)).ToList() } };
        }
    }
}

namespace Amazon.IdentityManagement.Model
{
    public class ListUsersResponse { public ListUsersResult ListUsersResult { get; internal set; } }
    public class ListUsersResult { public List<User> Users { get; internal set; } }

    public class User
    {
        internal User(XElement x)
        {
            UserName = x.Text("UserName");
            Arn = x.Text("Arn");
        }

        public string UserName { get; }
        public string Arn { get; }
    }
}
