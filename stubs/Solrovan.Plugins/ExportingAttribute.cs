// Stand-in for Solrovan.Plugins: only what the plug-in uses.
using System;

namespace Solrovan.Plugins
{
    /// <summary>
    /// Marks the class that a host creates for the given contract type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ExportingAttribute : Attribute
    {
        public ExportingAttribute(Type contract_type)
        {
            ContractType = contract_type;
        }

        public Type ContractType { get; }
    }
}
