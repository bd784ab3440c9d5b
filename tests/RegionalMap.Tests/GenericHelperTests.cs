using System.Collections.Generic;
using Xunit;

namespace RegionalMap.Tests
{
    public class GenericHelperTests
    {
        [Fact]
        public void GetValueFindsAKeyAndGivesNullForAMissingOne()
        {
            var values = new Dictionary<string, object>() { ["Type"] = "String", ["Description"] = "Image" };

            // A missing key gives null rather than throwing, as a dictionary indexer would.
            Assert.Equal("String", GenericHelper.GetValue(values, "Type"));
            Assert.Null(GenericHelper.GetValue(values, "AllowedValues"));
        }
    }
}
