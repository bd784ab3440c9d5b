/*
 * Converts an EC2 SecurityGroup into a model holding its description, id and name, plus one
 * QualefenEc2SecurityGroupRule per IpPermission in the order the group lists them.
 */
using Amazon.EC2.Model;
using System.Collections.Generic;

namespace RegionalMap
{
    public class QualefenEc2SecurityGroup
    {
        public string Description { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public List<QualefenEc2SecurityGroupRule> Rules;

        public QualefenEc2SecurityGroup(SecurityGroup SecGroup)
        {
            // Starting with an empty list means a group without permissions yields an empty Rules
            // list rather than null.
            Rules = new List<QualefenEc2SecurityGroupRule>();
            this.Description = SecGroup.GroupDescription;
            this.Id = SecGroup.GroupId;
            this.Name = SecGroup.GroupName;
            foreach(var ippermission in SecGroup.IpPermission)
            {
                this.Rules.Add(new QualefenEc2SecurityGroupRule(ippermission));
            }
        }
    }
}
