// Stand-in for WMI (System.Management), which Mono doesn't implement: one object whose ProcessorId
// is this machine's id, as systemd keeps it.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        /// <summary>
        /// The query is ignored here, unlike WMI, which runs it.
        /// </summary>
        public ManagementObjectSearcher(string queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection() { new ManagementObject() };
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObject
    {
        public object this[string propertyName]
        {
            get { return propertyName == "ProcessorId" ? File.ReadAllText("/etc/machine-id").Trim() : null; }
        }
    }
}
