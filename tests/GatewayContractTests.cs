/*
 * Runs the gateway contract through a real WCF round trip. GatewayFixture hosts one GatewayService
 * on a free loopback port with BasicHttpBinding and opens a client channel to it. Through
 * IClassFixture, xUnit builds that fixture once and shares it across all tests in
 * GatewayContractTests. The service keeps a single instance, so sessions, controller data and
 * client-name routing are shared between the tests. For this reason, each test connects under its
 * own names and disconnects at the end.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using GalviTra;
using Gateway;
using Xunit;

namespace GalviTra.Tests
{
    /// <summary>
    /// Hosts the stand-in gateway on a free localhost port and opens a client channel to it.
    /// </summary>
    public class GatewayFixture : IDisposable
    {
        private readonly ServiceHost prvHost;
        private readonly ChannelFactory<IWAIInLineGateway> prvFactory;

        public GatewayFixture()
        {
            // Binding to port 0 lets the operating system pick a free port; the listener is
            // stopped again so the service host can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string address = "http://localhost:" + port + "/gateway/";

            // The component folder is the folder of the GalviTra assembly, so GalviTra.dll is
            // among the listed components.
            ComponentFolder = Path.GetDirectoryName(typeof(PLCDataElement).Assembly.Location);
            prvHost = new ServiceHost(new GatewayService(ComponentFolder), new Uri(address));
            prvHost.AddServiceEndpoint(typeof(IWAIInLineGateway), new BasicHttpBinding(), "");
            prvHost.Open();
            prvFactory = new ChannelFactory<IWAIInLineGateway>(new BasicHttpBinding(), new EndpointAddress(address));
            Gateway = prvFactory.CreateChannel();
        }

        public string ComponentFolder { get; private set; }

        public IWAIInLineGateway Gateway { get; private set; }

        public void Dispose()
        {
            // The client side is aborted before the host is closed, so closing the host does not
            // wait on an open client channel.
            prvFactory.Abort();
            prvHost.Close();
        }
    }

    public class GatewayContractTests : IClassFixture<GatewayFixture>
    {
        private readonly GatewayFixture prvFixture;
        private readonly IWAIInLineGateway prvGateway;

        public GatewayContractTests(GatewayFixture fixture)
        {
            prvFixture = fixture;
            prvGateway = fixture.Gateway;
        }

        [Fact]
        public void SessionIsOpenedKeptAndClosed()
        {
            ConnectionResponse first = prvGateway.Connect("Cell");
            Assert.Equal(ErrorCodeType.Success, first.Error);
            Assert.NotEqual("", first.SessionID);
            // A timeout of 0 is expected to come back as 1 in the response.
            ConnectionResponse second = prvGateway.ConnectEx("Robot", 0);
            Assert.Equal(1, second.Timeout);
            Assert.NotEqual(first.SessionID, second.SessionID);

            prvGateway.KeepAlive(first.SessionID);
            Assert.Equal(first.SessionID, prvGateway.Reconnect(first.SessionID).SessionID);
            prvGateway.Disconnect(first.SessionID);
            // After Disconnect, the session ID is unknown to every call, while the other session
            // keeps working.
            Assert.Equal(ErrorCodeType.InvalidSessionID, prvGateway.Reconnect(first.SessionID).Error);
            Assert.Equal(ErrorCodeType.InvalidSessionID, prvGateway.GetPLCData(first.SessionID).Error);
            Assert.Equal(ErrorCodeType.Success, prvGateway.Reconnect(second.SessionID).Error);
            prvGateway.Disconnect(second.SessionID);
        }

        [Fact]
        public void ControllerDataCrossesTheWireAndIsReadByUniqueName()
        {
            // The padded lower-case name is expected to be listed as "PLC CLIENT" at the end of
            // the test.
            string session = prvGateway.Connect(" plc client ").SessionID;
            PLCDataElementCollection data = new PLCDataElementCollection();
            data.Add("Speed", "DATA.SPEED", (short)120, true);
            data.Add("Names", "DATA.NAMES", new string[] { "a", "", "bc" });
            Assert.Equal(ErrorCodeType.Success, prvGateway.UpdatePLCData(session, data).Error);
            // UpdatePLCData marks the data as changed for every session; this session's own
            // GetPLCData clears its flag, as checked after the read.
            Assert.True(prvGateway.GetPendingStatus(session).IsPlcDataChanged);

            PLCDataElementCollection read = prvGateway.GetPLCData(session).PLCData;
            short speed = 0;
            string[] names = null;
            Assert.True(read.GetValue("DATA.SPEED", ref speed));
            Assert.Equal(120, speed);
            Assert.True(read.GetValue("DATA.NAMES", ref names));
            Assert.Equal(new string[] { "a", "", "bc" }, names);
            // DataType is compared directly with the PLCDataType code of a string array.
            Assert.Equal(PLCDataType.STRINGARRAY, read[read.FindIndex(e => e.UniqueName == "DATA.NAMES")].DataType);
            // The true passed to Add for speed is read back here as IsChanged.
            Assert.True(read[read.FindIndex(e => e.UniqueName == "DATA.SPEED")].IsChanged);
            Assert.False(prvGateway.GetPendingStatus(session).IsPlcDataChanged);

            // ErrorInfo names the unknown session ID as it was passed in.
            Assert.Equal("Unknown session unknown", prvGateway.UpdatePLCData("unknown", data).ErrorInfo);
            Assert.Contains(prvGateway.GetConnectionData(session).Connections, c => c.Name == "PLC CLIENT" && c.Active);
            prvGateway.Disconnect(session);
        }

        [Fact]
        public void EventMessagesCrossTheWireAndAreConvertedBack()
        {
            string sender = prvGateway.Connect("Sender").SessionID;
            string receiver = prvGateway.Connect("Receiver").SessionID;
            CellAlarmMessage msg = new CellAlarmMessage();
            msg.Text = "door open";
            Assert.Equal(ErrorCodeType.Success, prvGateway.SendEventMessage(sender, new EventBusEvent(msg, "Receiver")).Error);
            Assert.Equal(ErrorCodeType.Success, prvGateway.SendEventMessage(sender, new EventBusEvent(new CellAlarmMessage(), "Receiver")).Error);
            Assert.Equal(ErrorCodeType.Success, prvGateway.SendEventMessageXML(sender, msg.GetEventXml(), "Receiver").Error);
            SendEventMessageResponse refused = prvGateway.SendEventMessageXML(sender, "<x/>", "Nobody");
            Assert.Equal(ErrorCodeType.InvalidDestination, refused.Error);
            Assert.Equal("No client named Nobody", refused.ErrorDescription);
            // Two object events and one XML event count as three waiting messages; the refused
            // send is not queued.
            Assert.Equal(3, prvGateway.GetPendingStatus(receiver).MessagesWaiting);

            // With a maximum of 1, only the first object event is taken; the second stays queued
            // until ClearEventMessages.
            EventBusEventCollection events = prvGateway.GetPendingEventMessages(receiver, 1).PendingEvents;
            Assert.Single(events);
            Assert.Equal("door open", Assert.IsType<CellAlarmMessage>(events[0].Convert()).Text);
            // The XML queue is read separately and holds only the one XML message, with the
            // sender's name as ComponentID.
            EventBusEventXML xml = Assert.Single(prvGateway.GetPendingEventMessagesXML(receiver, 5).PendingEvents);
            Assert.Equal("Sender", xml.ComponentID);
            Assert.Equal(msg.GetEventXml(), xml.Message);

            Assert.Equal(ErrorCodeType.Success, prvGateway.ClearEventMessages(receiver).Error);
            Assert.Equal(0, prvGateway.GetPendingStatus(receiver).MessagesWaiting);
            prvGateway.Disconnect(sender);
            prvGateway.Disconnect(receiver);
        }

        [Fact]
        public void MachineStateIsSetAndRead()
        {
            string session = prvGateway.Connect("Machine").SessionID;
            Assert.Equal(ErrorCodeType.Success, prvGateway.SetMachineState(session, 7).Error);
            Assert.Equal(7, prvGateway.GetMachineState(session).MachineState);
            prvGateway.Disconnect(session);
            Assert.Equal(ErrorCodeType.InvalidSessionID, prvGateway.SetMachineState(session, 1).Error);
        }

        [Fact]
        public void ComponentAssemblyIsDownloadedBlockByBlock()
        {
            // The listed UID is expected in upper case, while the download below asks for it in
            // lower case and still succeeds.
            ASComponentAssenblyEntry entry = Assert.Single(prvGateway.GetKnownComponents().FileList, c => c.UID == "GALVITRA");
            byte[] expected = File.ReadAllBytes(Path.Combine(prvFixture.ComponentFolder, "GalviTra.dll"));

            MemoryStream received = new MemoryStream();
            ComponentAssemblyResponse block = prvGateway.GetFirstBlockOfComponentAssembly("galvitra");
            for (int blockno = 0; ; blockno++)
            {
                Assert.Equal(ErrorCodeType.Success, block.Error);
                Assert.Equal(blockno, block.BlockNo);
                for (int i = 0; i < block.BlockSize; i++)
                {
                    // Each byte comes from two hex digits of BlockData at offset 2 * i.
                    received.WriteByte(System.Convert.ToByte(block.BlockData.Substring(2 * i, 2), 16));
                }
                if (block.LastBlock)
                {
                    // The listed block count is the file length divided by 1024, rounded up; for
                    // example, 2500 bytes give 3 blocks, numbered 0 to 2.
                    Assert.Equal(entry.Blocks, blockno + 1);
                    break;
                }
                block = prvGateway.GetNextBlockOfComponentAssembly(block.SessionID);
            }
            Assert.Equal(expected, received.ToArray());
            Assert.Equal(ErrorCodeType.InvalidComponentName, prvGateway.GetFirstBlockOfComponentAssembly("NOPE").Error);

            // A data-contract round trip of the collection must keep the entry's Checksum.
            ASComponentAssemblyCollection collection = new ASComponentAssemblyCollection();
            collection.Add(entry);
            DataContractSerializer serializer = new DataContractSerializer(typeof(ASComponentAssemblyCollection));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, collection);
            stream.Position = 0;
            ASComponentAssemblyCollection copy = (ASComponentAssemblyCollection)serializer.ReadObject(stream);
            Assert.Equal(entry.Checksum, Assert.Single(copy).Checksum);
        }

        [Fact]
        public void LogEntryIsPosted()
        {
            string session = prvGateway.Connect("Logger").SessionID;
            Assert.Equal(ErrorCodeType.Success, prvGateway.PostToLog(session, LogEntryType.Warning, "test entry").Error);
            prvGateway.Disconnect(session);
            // After Disconnect, posting to the log with the old session is refused.
            Assert.Equal(ErrorCodeType.InvalidSessionID, prvGateway.PostToLog(session, LogEntryType.Error, "late").Error);
        }
    }
}
