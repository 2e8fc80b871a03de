/*
 * Connects to the gateway over WCF basic HTTP and drives each part of its contract once, printing
 * what comes back. It opens a session, writes four controller values and reads them back by unique
 * name, then shows the pending status and the connection list. Next it sends a message to its own
 * client name as an object and as XML and reads both queues. It sets and reads the machine state,
 * then downloads the first known component block by block, summing its bytes against the listed
 * checksum. Every call after Connect passes the returned session ID, apart from the component
 * calls, and the session is dropped before the factory is closed.
 */
using System;
using System.ServiceModel;
using DALNEZOEventBusFoundation;
using GalviTra;

namespace Example
{
    /// <summary>
    /// A small event message of the example's own.
    /// </summary>
    public class GreetingMessage : GenericEventMessageObject
    {
        /// <summary>
        /// Because the parameterless constructor sets the type code, every new GreetingMessage
        /// carries 100 without the caller setting it.
        /// </summary>
        public GreetingMessage()
        {
            EventType = 100;
        }

        public string Text { get; set; }
    }

    /// <summary>
    /// Runs the gateway's jobs once against the gateway at the address in the first argument.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Same default address as GatewayService.Main, so the two programs meet when both run
            // without arguments.
            string address = args.Length > 0 ? args[0] : "http://localhost:8731/gateway/";
            ChannelFactory<IWAIInLineGateway> factory = new ChannelFactory<IWAIInLineGateway>(new BasicHttpBinding(), new EndpointAddress(address));
            // The channel's calls go through the factory, so the factory stays open until the last
            // call and is closed at the very end.
            IWAIInLineGateway gateway = factory.CreateChannel();

            // The SessionID returned here is passed to every later session call; the connect name
            // also addresses event messages to this client below.
            ConnectionResponse connection = gateway.Connect("Example");
            string session = connection.SessionID;
            Console.WriteLine("Connected: session " + session + ", gateway version " + connection.Version + ", timeout " + connection.Timeout);
            gateway.KeepAlive(session);

            // Four Add overloads: a bool, a short with an extra flag, a double array and a string,
            // each under a display name and a unique name that GetValue looks up.
            PLCDataElementCollection data = new PLCDataElementCollection();
            data.Add("Door closed", "CELL.DOOR", true);
            // The contract tests read this trailing true back as the element's IsChanged flag.
            data.Add("Speed", "CELL.SPEED", (short)120, true);
            data.Add("Axis positions", "CELL.AXES", new double[] { 10.5, -3.25 });
            data.Add("Program", "CELL.PROGRAM", "weld seam 4");
            gateway.UpdatePLCData(session, data);
            // GetPLCData returns the whole collection held by the gateway, not only the elements
            // written by this call.
            PLCDataElementCollection read = gateway.GetPLCData(session).PLCData;
            bool door = false;
            short speed = 0;
            double[] axes = null;
            string program = null;
            // GetValue returns whether the unique name was found and, through the ref argument,
            // the value itself.
            Console.WriteLine("CELL.DOOR: " + read.GetValue("CELL.DOOR", ref door) + " " + door);
            Console.WriteLine("CELL.SPEED: " + read.GetValue("CELL.SPEED", ref speed) + " " + speed);
            Console.WriteLine("CELL.AXES: " + read.GetValue("CELL.AXES", ref axes) + " " + String.Join(" ", axes));
            Console.WriteLine("CELL.PROGRAM: " + read.GetValue("CELL.PROGRAM", ref program) + " " + program);
            // A unique name that was never written is looked up, and only the returned flag is
            // printed.
            Console.WriteLine("CELL.UNKNOWN: " + read.GetValue("CELL.UNKNOWN", ref speed));

            GetPendingStatusResponse status = gateway.GetPendingStatus(session);
            Console.WriteLine("Status: connected " + status.IsConnected + ", messages waiting " + status.MessagesWaiting + ", data changed " + status.IsPlcDataChanged);
            // Every connection the gateway lists is printed, including other clients and not only
            // this session.
            foreach (ConnectionDataElement client in gateway.GetConnectionData(session).Connections)
            {
                Console.WriteLine("Connection: " + client.Name + ", active " + client.Active + ", machine state " + client.MachineState);
            }

            GreetingMessage greeting = new GreetingMessage();
            greeting.Text = "hello from the example";
            // The destination is this client's own connect name, so the loops below read the
            // message back from this session's queue.
            gateway.SendEventMessage(session, new EventBusEvent(greeting, "Example"));
            // At most 10 events are taken; any others stay queued until ClearEventMessages.
            foreach (EventBusEvent ev in gateway.GetPendingEventMessages(session, 10).PendingEvents)
            {
                // Convert is expected to give back a GreetingMessage; any other type would make
                // this cast throw InvalidCastException.
                Console.WriteLine("Event " + ev.EventID + " from " + ev.ComponentID + ": " + ((GreetingMessage)ev.Convert()).Text);
            }
            // The XML form is sent as serialized text together with the destination name, and it
            // is delivered to a queue separate from the object events.
            gateway.SendEventMessageXML(session, greeting.GetEventXml(), "Example");
            foreach (EventBusEventXML ev in gateway.GetPendingEventMessagesXML(session, 10).PendingEvents)
            {
                // In an XML event, ComponentID names the sending client, as the contract tests
                // assert.
                Console.WriteLine("XML event from " + ev.ComponentID + ":" + Environment.NewLine + ev.Message);
            }
            // Drops whatever is still queued in both the object queue and the XML queue.
            gateway.ClearEventMessages(session);

            gateway.SetMachineState(session, 3);
            Console.WriteLine("Machine state: " + gateway.GetMachineState(session).MachineState);

            // Listing and downloading components need no session ID.
            ASComponentAssenblyEntry[] components = gateway.GetKnownComponents().FileList;
            foreach (ASComponentAssenblyEntry component in components)
            {
                Console.WriteLine("Component: " + component.Name + ", " + component.Blocks + " blocks, checksum " + component.Checksum);
            }
            // Guards the components[0] access when the gateway lists no component.
            if (components.Length > 0)
            {
                // The first block response carries its own download SessionID, which is separate
                // from the client session.
                ComponentAssemblyResponse block = gateway.GetFirstBlockOfComponentAssembly(components[0].UID);
                int bytes = 0;
                int checksum = 0;
                // The loop ends either on an error response or after the block marked LastBlock.
                while (block.Error == ErrorCodeType.Success)
                {
                    // BlockData holds two hex digits per byte, so i steps by 2; for example,
                    // "0AFF" adds 10 + 255 = 265 to the sum.
                    for (int i = 0; i < block.BlockData.Length; i = i + 2)
                    {
                        checksum += System.Convert.ToByte(block.BlockData.Substring(i, 2), 16);
                    }
                    bytes += block.BlockSize;
                    Console.WriteLine("Block " + block.BlockNo + ": " + block.BlockSize + " bytes");
                    if (block.LastBlock)
                    {
                        break;
                    }
                    // The next block is requested with the download ID from the previous response,
                    // not with the client session.
                    block = gateway.GetNextBlockOfComponentAssembly(block.SessionID);
                }
                // The listed Checksum is compared as a plain sum of all the component's bytes, the
                // same sum built above.
                Console.WriteLine("Downloaded " + components[0].Name + ": " + bytes + " bytes, checksum matches " + (checksum == components[0].Checksum));
            }

            gateway.PostToLog(session, LogEntryType.Information, "example run complete");
            gateway.Disconnect(session);
            // Calls with a session ID that has been disconnected answer with an error code
            // (InvalidSessionID in the contract tests).
            Console.WriteLine("After disconnect, GetPLCData answers " + gateway.GetPLCData(session).Error);
            factory.Close();
        }
    }
}
