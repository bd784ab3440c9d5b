// Stands in for the v1 AWS SDK for .NET (package AWSSDK), which is not served: credentials, and
// the AWS Query API call (form POST signed with Signature Version 4) that every client makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Amazon.Runtime
{
    public abstract class AWSCredentials
    {
        /// <summary>
        /// In this stub the keys are bare internal fields with no GetCredentials method, which the
        /// SDK's AWSCredentials provides.
        /// </summary>
        internal string AccessKey;
        internal string SecretKey;
    }

    public class BasicAWSCredentials : AWSCredentials
    {
        public BasicAWSCredentials(string accessKey, string secretKey)
        {
            AccessKey = accessKey;
            SecretKey = secretKey;
        }
    }

    /// <summary>
    /// One service endpoint: AWS_ENDPOINT_URL when set, else https://HOST. A missing region is us-east-1.
    /// </summary>
    internal class QueryClient
    {
        private readonly AWSCredentials credentials;
        private readonly string service;
        private readonly string region;
        private readonly string version;
        private readonly Uri endpoint;

        internal QueryClient(AWSCredentials credentials, string service, RegionEndpoint region, string version, string host = null)
        {
            this.credentials = credentials;
            this.service = service;
            this.region = (region ?? RegionEndpoint.USEast1).SystemName;
            this.version = version;
            string url = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL");
            endpoint = new Uri(string.IsNullOrEmpty(url) ? "https://" + (host ?? service + "." + this.region + ".amazonaws.com") + "/" : url);
        }

        /// <summary>
        /// Sends Action with the parameters and returns the root of the XML answer; an error answer throws.
        /// </summary>
        internal XElement Call(string action, IEnumerable<KeyValuePair<string, string>> parameters = null)
        {
            var form = new Dictionary<string, string> { ["Action"] = action, ["Version"] = version };
            if (parameters != null)
                foreach (var p in parameters)
                    form[p.Key] = p.Value;
            string body = string.Join("&", form.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));

            string amzDate = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
            string date = amzDate.Substring(0, 8);
            string scope = date + "/" + region + "/" + service + "/aws4_request";
            const string contentType = "application/x-www-form-urlencoded; charset=utf-8";
            const string signedHeaders = "content-type;host;x-amz-date";
            string canonicalRequest = "POST\n" + endpoint.AbsolutePath + "\n\ncontent-type:" + contentType
                + "\nhost:" + endpoint.Authority + "\nx-amz-date:" + amzDate + "\n\n" + signedHeaders + "\n" + Hex(Sha256(body));
            string stringToSign = "AWS4-HMAC-SHA256\n" + amzDate + "\n" + scope + "\n" + Hex(Sha256(canonicalRequest));
            byte[] key = Encoding.UTF8.GetBytes("AWS4" + credentials.SecretKey);
            foreach (string part in new[] { date, region, service, "aws4_request" })
                key = Hmac(key, part);

            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = contentType;
                web.Headers["X-Amz-Date"] = amzDate;
                web.Headers[HttpRequestHeader.Authorization] = "AWS4-HMAC-SHA256 Credential=" + credentials.AccessKey + "/" + scope
                    + ", SignedHeaders=" + signedHeaders + ", Signature=" + Hex(Hmac(key, stringToSign));
                // In this stub an error answer becomes an InvalidOperationException carrying the
                // raw response body, with no retry. The SDK instead retries throttled or server
                // errors and throws a service-specific AmazonServiceException subclass.
                try
                {
                    return XElement.Parse(web.UploadString(endpoint, body));
                }
                catch (WebException e) when (e.Response != null)
                {
                    using (var reader = new StreamReader(e.Response.GetResponseStream()))
                        throw new InvalidOperationException(action + " failed: " + reader.ReadToEnd(), e);
                }
            }
        }

        /// <summary>
        /// Query parameters of a list: NAME.1, NAME.2, ...
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, string>> List(string name, IEnumerable<string> values)
        {
            return values.Select((v, i) => new KeyValuePair<string, string>(name + "." + (i + 1), v));
        }

        private static byte[] Sha256(string text)
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
        }

        private static byte[] Hmac(byte[] key, string text)
        {
            using (var hmac = new HMACSHA256(key))
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(text));
        }

        private static string Hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }
    }

    /// <summary>
    /// Reads the services' XML answers by element name, whatever their namespace.
    /// </summary>
    internal static class Xml
    {
        internal static XElement Child(this XElement element, string name)
        {
            return element?.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        }

        internal static string Text(this XElement element, string name)
        {
            return element.Child(name)?.Value;
        }

        /// <summary>
        /// The entries (item or member) of the list element NAME; none where it is missing.
        /// </summary>
        internal static IEnumerable<XElement> Items(this XElement element, string name)
        {
            return element.Child(name)?.Elements() ?? Enumerable.Empty<XElement>();
        }
    }
}
