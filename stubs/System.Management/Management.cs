// Stand-in for System.Management (WMI), which Mono does not implement. It holds only what
// PolyDist's FindComPorts, PrepareOptions and PrepareScope use. The Win32_PnPEntity query answers
// one entity per serial port of this machine under a COMn name: a COMn file or link in the working
// folder, which is where Mono's SerialPort opens a port named COMn.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public enum ImpersonationLevel { Default, Anonymous, Identify, Impersonate, Delegate }

    public enum AuthenticationLevel { Default, None, Connect, Call, Packet, PacketIntegrity, PacketPrivacy, Unchanged }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementPath
    {
        public ManagementPath(string path) { Path = path; }
        public string Path { get; set; }
    }

    public class ManagementScope
    {
        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }
        public bool IsConnected { get; private set; }

        /// <summary>
        /// This stub only sets IsConnected, whereas System.Management connects to the WMI namespace
        /// named by Path with the given Options.
        /// </summary>
        public void Connect()
        {
            IsConnected = true;
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString) { QueryString = queryString; }
        public string QueryString { get; set; }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> _Properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            // An unknown property gives null in this stub, whereas System.Management throws
            // ManagementException.
            get { object value; return _Properties.TryGetValue(propertyName, out value) ? value : null; }
            set { _Properties[propertyName] = value; }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope _Scope;
        private readonly ObjectQuery _Query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            _Scope = scope;
            _Query = query;
        }

        public List<ManagementObject> Get()
        {
            // A scope that is not connected throws here, whereas System.Management connects it on
            // the first query.
            if (!_Scope.IsConnected)
                throw new InvalidOperationException("ManagementScope is not connected");
            List<ManagementObject> result = new List<ManagementObject>();
            if (!_Query.QueryString.Contains("Win32_PnPEntity"))
                return result;
            foreach (string file in Directory.GetFileSystemEntries(Directory.GetCurrentDirectory()))
            {
                string name = Path.GetFileName(file);
                if (Regex.IsMatch(name, "^COM[0-9]+$"))
                {
                    ManagementObject entity = new ManagementObject();
                    entity["Caption"] = "Communications Port (" + name + ")";
                    entity["ConfigManagerErrorCode"] = 0;
                    result.Add(entity);
                }
            }
            return result;
        }

        public void Dispose()
        {
        }
    }
}
