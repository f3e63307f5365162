// Stand-in for Unity 4's UnityEngine API (not the engine): SystemInfo (read from this machine).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
            }
        }

        public static string deviceModel
        {
            get
            {
                const string dmi = "/sys/devices/virtual/dmi/id/product_name";
                return File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : Environment.MachineName;
            }
        }

        /// <summary>
        /// Fixed here; Unity names the real graphics device.
        /// </summary>
        public static string graphicsDeviceName { get { return "Null Device"; } }
        /// <summary>
        /// Counts the memory available to the GC, which limits can push below the physical RAM
        /// Unity reports.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

        public static string processorType
        {
            get
            {
                var line = File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name")) : null;
                return line != null ? line.Substring(line.IndexOf(':') + 1).Trim() : Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? "";
            }
        }
    }
}
