// Stand-in for the gateway server, which drives the machine controllers and can't be had here.
// It hosts IWAIInLineGateway with WCF and keeps sessions, controller data, event messages and the
// machine state in memory, in the plainest working form; no controller is driven.
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;
using GalviTra;

namespace Gateway
{
    /// <summary>
    /// In-memory implementation of the gateway contract; one instance serves every client.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class GatewayService : IWAIInLineGateway
    {
        private const int DefaultTimeout = 60;
        private const int BlockSize = 1024;

        private class Session
        {
            public string Name = "";
            public int Timeout = DefaultTimeout;
            public int MachineState = 0;
            public bool DataChanged = false;
            public Queue<EventBusEvent> Events = new Queue<EventBusEvent>();
            public Queue<EventBusEventXML> XmlEvents = new Queue<EventBusEventXML>();
        }

        private class Download
        {
            public byte[] Data = null;
            public int NextBlock = 0;
        }

        private readonly string prvComponentFolder;
        private readonly Dictionary<string, Session> prvSessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, Download> prvDownloads = new Dictionary<string, Download>();
        private readonly PLCDataElementCollection prvPLCData = new PLCDataElementCollection();

        public GatewayService(string componentfolder)
        {
            prvComponentFolder = componentfolder;
        }

        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:8731/gateway/";
            string folder = args.Length > 1 ? args[1] : AppDomain.CurrentDomain.BaseDirectory;
            ServiceHost host = new ServiceHost(new GatewayService(folder), new Uri(address));
            host.AddServiceEndpoint(typeof(IWAIInLineGateway), new BasicHttpBinding(), "");
            host.Open();
            Console.WriteLine("Gateway listening at " + address + ", components from " + folder);
            Thread.Sleep(Timeout.Infinite);
        }

        public ConnectionResponse ConnectEx(string name, int timeout)
        {
            Session session = new Session();
            session.Name = name ?? "";
            session.Timeout = timeout;
            string sessionid = Guid.NewGuid().ToString();
            prvSessions[sessionid] = session;
            return Reconnect(sessionid);
        }

        public ConnectionResponse Connect(string name)
        {
            return ConnectEx(name, DefaultTimeout);
        }

        public ConnectionResponse Reconnect(string sessionid)
        {
            ConnectionResponse response = new ConnectionResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            response.SessionID = sessionid;
            response.Version = typeof(GatewayService).Assembly.GetName().Version.ToString();
            response.Timeout = session.Timeout;
            return response;
        }

        public void Disconnect(string sessionid)
        {
            if (sessionid != null)
            {
                prvSessions.Remove(sessionid);
            }
        }

        public void KeepAlive(string sessionid)
        {
        }

        public GetPLCDataResponse GetPLCData(string sessionid)
        {
            GetPLCDataResponse response = new GetPLCDataResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            response.PLCData.AddRange(prvPLCData);
            session.DataChanged = false;
            return response;
        }

        public UpdatePLCDataResponse UpdatePLCData(string sessionid, PLCDataElementCollection data)
        {
            UpdatePLCDataResponse response = new UpdatePLCDataResponse();
            if (FindSession(sessionid) == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                response.ErrorInfo = "Unknown session " + sessionid;
                return response;
            }
            foreach (PLCDataElement elem in data)
            {
                prvPLCData.RemoveAll(kept => kept.UniqueName == elem.UniqueName);
                prvPLCData.Add(elem);
            }
            foreach (Session session in prvSessions.Values)
            {
                session.DataChanged = true;
            }
            return response;
        }

        public GetConnectionDataResponse GetConnectionData(string sessionid)
        {
            GetConnectionDataResponse response = new GetConnectionDataResponse();
            if (FindSession(sessionid) == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            List<ConnectionDataElement> connections = new List<ConnectionDataElement>();
            foreach (Session session in prvSessions.Values)
            {
                connections.Add(new ConnectionDataElement(session.Name, true, false, false, session.MachineState, "", 0, session.DataChanged));
            }
            response.Connections = connections.ToArray();
            return response;
        }

        public GetPendingStatusResponse GetPendingStatus(string sessionid)
        {
            GetPendingStatusResponse response = new GetPendingStatusResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            response.IsConnected = true;
            response.MessagesWaiting = session.Events.Count + session.XmlEvents.Count;
            response.IsPlcDataChanged = session.DataChanged;
            return response;
        }

        public SendEventMessageResponse SendEventMessage(string sessionid, EventBusEvent msg)
        {
            SendEventMessageResponse response = new SendEventMessageResponse();
            if (FindSession(sessionid) == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            Session destination = FindClient(msg.ComponentID);
            if (destination == null)
            {
                response.Error = ErrorCodeType.InvalidDestination;
                response.ErrorDescription = "No client named " + msg.ComponentID;
                return response;
            }
            destination.Events.Enqueue(msg);
            return response;
        }

        public SendEventMessageResponse SendEventMessageXML(string sessionid, string msg, string destination)
        {
            SendEventMessageResponse response = new SendEventMessageResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            Session client = FindClient(destination);
            if (client == null)
            {
                response.Error = ErrorCodeType.InvalidDestination;
                response.ErrorDescription = "No client named " + destination;
                return response;
            }
            client.XmlEvents.Enqueue(new EventBusEventXML(msg, session.Name));
            return response;
        }

        public GetPendingEventMessagesResponse GetPendingEventMessages(string sessionid, int maxmsgcount)
        {
            GetPendingEventMessagesResponse response = new GetPendingEventMessagesResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            while (response.PendingEvents.Count < maxmsgcount && session.Events.Count > 0)
            {
                response.PendingEvents.Add(session.Events.Dequeue());
            }
            return response;
        }

        public GetPendingEventMessagesResponseXML GetPendingEventMessagesXML(string sessionid, int maxmsgcount)
        {
            GetPendingEventMessagesResponseXML response = new GetPendingEventMessagesResponseXML();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            while (response.PendingEvents.Count < maxmsgcount && session.XmlEvents.Count > 0)
            {
                response.PendingEvents.Add(session.XmlEvents.Dequeue());
            }
            return response;
        }

        public ClearEventMessagesResponse ClearEventMessages(string sessionid)
        {
            ClearEventMessagesResponse response = new ClearEventMessagesResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            session.Events.Clear();
            session.XmlEvents.Clear();
            return response;
        }

        public GetMachineStateMessageResponse GetMachineState(string sessionid)
        {
            GetMachineStateMessageResponse response = new GetMachineStateMessageResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            response.MachineState = session.MachineState;
            return response;
        }

        public SetMachineStateMessageResponse SetMachineState(string sessionid, int machinestate)
        {
            SetMachineStateMessageResponse response = new SetMachineStateMessageResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            session.MachineState = machinestate;
            return response;
        }

        public GetKnownComponentsResponse GetKnownComponents()
        {
            List<ASComponentAssenblyEntry> entries = new List<ASComponentAssenblyEntry>();
            foreach (string file in Directory.GetFiles(prvComponentFolder, "*.dll"))
            {
                byte[] data = File.ReadAllBytes(file);
                int checksum = 0;
                foreach (byte b in data)
                {
                    checksum += b;
                }
                string name = Path.GetFileNameWithoutExtension(file);
                entries.Add(new ASComponentAssenblyEntry(true, name, name, (data.Length + BlockSize - 1) / BlockSize, checksum, Path.GetFileName(file)));
            }
            GetKnownComponentsResponse response = new GetKnownComponentsResponse();
            response.FileList = entries.ToArray();
            return response;
        }

        public ComponentAssemblyResponse GetFirstBlockOfComponentAssembly(string uid)
        {
            foreach (string file in Directory.GetFiles(prvComponentFolder, "*.dll"))
            {
                if (SameName(Path.GetFileNameWithoutExtension(file), uid))
                {
                    Download download = new Download();
                    download.Data = File.ReadAllBytes(file);
                    string sessionid = Guid.NewGuid().ToString();
                    prvDownloads[sessionid] = download;
                    return GetNextBlockOfComponentAssembly(sessionid);
                }
            }
            ComponentAssemblyResponse response = new ComponentAssemblyResponse();
            response.Error = ErrorCodeType.InvalidComponentName;
            return response;
        }

        public ComponentAssemblyResponse GetNextBlockOfComponentAssembly(string sessionid)
        {
            ComponentAssemblyResponse response = new ComponentAssemblyResponse();
            Download download = null;
            if (sessionid == null || !prvDownloads.TryGetValue(sessionid, out download))
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            int start = download.NextBlock * BlockSize;
            int size = Math.Min(BlockSize, download.Data.Length - start);
            response.SessionID = sessionid;
            response.BlockNo = download.NextBlock;
            response.BlockData = BitConverter.ToString(download.Data, start, size).Replace("-", "");
            response.BlockSize = size;
            response.LastBlock = start + size >= download.Data.Length;
            download.NextBlock = download.NextBlock + 1;
            if (response.LastBlock)
            {
                prvDownloads.Remove(sessionid);
            }
            return response;
        }

        public PostToLogResponse PostToLog(string sessionid, LogEntryType entrytype, string text)
        {
            PostToLogResponse response = new PostToLogResponse();
            Session session = FindSession(sessionid);
            if (session == null)
            {
                response.Error = ErrorCodeType.InvalidSessionID;
                return response;
            }
            Console.WriteLine("[" + entrytype + "] " + session.Name + ": " + text);
            return response;
        }

        private Session FindSession(string sessionid)
        {
            Session session = null;
            if (sessionid != null)
            {
                prvSessions.TryGetValue(sessionid, out session);
            }
            return session;
        }

        private Session FindClient(string name)
        {
            foreach (Session session in prvSessions.Values)
            {
                if (SameName(session.Name, name))
                {
                    return session;
                }
            }
            return null;
        }

        /// <summary>
        /// Names and UIDs are matched trimmed and without regard to case, as the contract's
        /// setters normalize them.
        /// </summary>
        private static bool SameName(string name, string other)
        {
            return String.Equals((name ?? "").Trim(), (other ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
