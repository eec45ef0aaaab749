/*
 * Plain data holders for a cluster, with name, description and hosts, and for each host, with host
 * string, type ID and short description; both also carry a Guid ID, a Type string and an IsNew
 * flag.
 */
using System;
using System.Collections.Generic;

namespace ZenvoRo.Shared
{
    public class ClusterInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<HostInfo> Hosts { get; set; }

        public Guid ID { get; set; }
        public string Type { get; set; }

        public bool IsNew { get; set; }
    }

    public class HostInfo
    {
        public string Host { get; set; }
        public int HostTypeID { get; set; }
        public string ShortDescr { get; set; }


        public Guid ID { get; set; }
        public string Type { get; set; }
        public bool IsNew { get; set; }
    }
}
