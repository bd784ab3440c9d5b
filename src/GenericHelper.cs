/*
 * Looks up a value by key in a string-keyed dictionary by scanning every entry, returning null
 * when no key matches exactly.
 */
using System.Collections.Generic;


namespace RegionalMap
{
    public static class GenericHelper
    {
        public static object GetValue(Dictionary<string,object>ValList, string ItemName)
        {
           
            object ret=null;
            foreach (var values in ValList)
            {
                if (values.Key == ItemName)
                {
                    ret = values.Value;
                }
            }
            return ret;
        }
    }
}
