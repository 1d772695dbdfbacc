/*
 * Declares a field attribute, allowed at most once per field, that holds a settable flag name
 * given at construction.
 */
using System;

namespace ProtocolGenerator.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class AdjustableAttribute : Attribute
    {
        public AdjustableAttribute(string flagname)
        {
            FlagName = flagname;
        }
        public string FlagName { get; set; }
    }

}
