/*
 * Holds a file's ID, its path and the name of the API it came from.
 */
using System;

namespace ZenvoRo.Shared
{
    public class _File
    {
        public System.Guid FileID { get; set; }

        public string FilePath { get; set; }

        public string ApiUsed { get; set; }
    }
}
