/*
 * Defines the data contracts a gateway service exchanges: response envelopes that carry an error
 * code, entries for component assemblies sent in blocks, connection status rows, event bus
 * messages in two text forms, and PLC value type codes. Most property setters normalise what they
 * receive. Null strings become empty, many strings are trimmed and upper-cased, and counts are
 * clamped. Because the data contract serializer assigns members through these setters, the same
 * rules apply to values built in code and to values deserialized from the wire. EventBusEvent
 * pairs XML text with the event id that picks its type, and Convert needs both to rebuild the
 * message.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalviTra
{
    #region " Response Classes "

    /// <summary>
    /// Base for most responses in this file, so each of them serializes an Error member.
    /// </summary>
    [DataContract()]
    public class ServiceResponseBase
    {
        /// <summary>
        /// Field initializers here and in the other contracts run only on construction.
        /// DataContractSerializer skips them when deserializing, so a member missing from the
        /// incoming message keeps its type's default instead of this value.
        /// </summary>
        protected ErrorCodeType prvError = ErrorCodeType.Success;
        
        [DataMember()]
        public ErrorCodeType Error {
            get { return prvError; }
            set { prvError = value; }
        }
    }
    
    
    [DataContract()]
    public class GetKnownComponentsResponse : ServiceResponseBase
    {
        /// <summary>
        /// Stays null until a handler assigns it, so an empty result may arrive as null rather than
        /// as an empty array.
        /// </summary>
        private ASComponentAssenblyEntry[] prvFileList = null;
        
        [DataMember()]
        public ASComponentAssenblyEntry[] FileList {
            get { return prvFileList; }
            set { prvFileList = value; }
        }
    }
    
    /// <summary>
    /// Every string setter stores trimmed, upper-cased text and never null, so two entries that
    /// differ only in case or surrounding spaces end up with equal Name, UID and FileUID values.
    /// </summary>
    [DataContract()]
    public class ASComponentAssenblyEntry
    {
        private bool prvActive = false;
        private string prvName = "";
        private string prvUID = "";
        /// <summary>
        /// These -1 starting values survive only while the properties are unassigned. Once Blocks
        /// has been set it is at least 0.
        /// </summary>
        private int prvBlocks = -1;
        private int prvChecksum = -1;
        private string prvFileUID = "";
        
        public ASComponentAssenblyEntry()
        {
        }
        
        /// <summary>
        /// Assigns through the properties rather than the fields so constructed entries get the
        /// same normalisation as deserialized ones. For example, a name of " abc " is stored as
        /// "ABC" and blocks of -5 as 0.
        /// </summary>
        public ASComponentAssenblyEntry(bool active, string name, string uid, int blocks, int checksum, string fileuid)
        {
            Active = active;
            Name = name;
            UID = uid;
            Blocks = blocks;
            Checksum = checksum;
            FileUID = fileuid;
        }
        
        [DataMember()]
        public bool Active {
            get { return prvActive; }
            set { prvActive = value; }
        }
        
        [DataMember()]
        public string Name {
            get { return prvName; }
            set
            {
                prvName = value;
                if (prvName == null) {
                    prvName = "";
                }
                // ToUpper without arguments uses the current culture, so a few letters can
                // upper-case differently on machines with different culture settings.
                prvName = prvName.Trim().ToUpper();
            }
        }
        
        [DataMember()]
        public string UID {
            get { return prvUID; }
            set
            {
                prvUID = value;
                if (prvUID == null) {
                    prvUID = "";
                }
                prvUID = prvUID.Trim().ToUpper();
            }
        }
        
        [DataMember()]
        public string FileUID {
            get { return prvFileUID; }
            set
            {
                prvFileUID = value;
                if (prvFileUID == null) {
                    prvFileUID = "";
                }
                prvFileUID = prvFileUID.Trim().ToUpper();
            }
        }
        
        [DataMember()]
        public int Blocks {
            get { return prvBlocks; }
            set
            {
                prvBlocks = value;
                // Any value below 1 becomes 0. For example, -1 and 0 are both stored as 0, while 3
                // stays 3.
                if (prvBlocks < 1) {
                    prvBlocks = 0;
                }
            }
        }
        
        [DataMember()]
        public int Checksum {
            get { return prvChecksum; }
            set { prvChecksum = value; }
        }
    }
    
    /// <summary>
    /// Registered as a collection contract so it serializes as a plain list of entries rather than
    /// as an object with list internals.
    /// </summary>
    [KnownType(typeof(ASComponentAssenblyEntry))]
    [CollectionDataContract()]
    public class ASComponentAssemblyCollection : List<ASComponentAssenblyEntry>
    {
    }
    
    [DataContract()]
    public class ClearEventMessagesResponse : ServiceResponseBase
    {
    }
    
    /// <summary>
    /// Carries one block of an assembly transfer along with its session id, position, size and
    /// last-block flag.
    /// </summary>
    [DataContract()]
    public class ComponentAssemblyResponse : ServiceResponseBase
    {
        private string prvSessionID = "";
        private bool prvLastBlock = false;
        private int prvBlockNo = -1;
        private string prvBlockData = "";
        private int prvBlockSize = 0;

        
        [DataMember()]
        public int BlockSize {
            get { return prvBlockSize; }
            set
            {
                prvBlockSize = value;
                // Same clamping rule as Blocks: zero or any negative size is stored as 0.
                if (prvBlockSize < 1)
                    prvBlockSize = 0;
            }
        }
        
        [DataMember()]
        public string SessionID {
            get { return prvSessionID; }
            set
            {
                prvSessionID = value;
                if (prvSessionID == null)
                    prvSessionID = "";
            }
        }
        
        [DataMember()]
        public bool LastBlock {
            get { return prvLastBlock; }
            set { prvLastBlock = value; }
        }
        
        [DataMember()]
        public int BlockNo {
            get { return prvBlockNo; }
            set
            {
                prvBlockNo = value;
                // Unlike the size, this floor is -1, not 0. For example, -7 becomes -1, while -1
                // and 0 are kept.
                if (prvBlockNo < -1) {
                    prvBlockNo = -1;
                }
            }
        }
        
        [DataMember()]
        public string BlockData {
            get { return prvBlockData; }
            set
            {
                prvBlockData = value;
                if (prvBlockData == null) {
                    prvBlockData = "";
                }
                // The payload text is trimmed and upper-cased on every assignment, so lower-case
                // letters or leading and trailing spaces in a block do not survive a round trip.
                prvBlockData = prvBlockData.Trim().ToUpper();
            }
        }
    }
    
    /// <summary>
    /// Name and ErrorCode get the same null-to-empty, upper-case and trim treatment as the assembly
    /// entry strings, here upper-casing before trimming.
    /// </summary>
    [DataContract()]
    public class ConnectionDataElement
    {
        private bool prvActive = false;
        private bool prvDataChanged = false;
        private bool prvDisconnected = false;
        private string prvErrorCode = "";
        private int prvErrorFacility = 0;
        private int prvMachineState = 0;
        private string prvName = "";
        private bool prvTimedOut = false;

        public ConnectionDataElement()
        {
        }
        
        /// <summary>
        /// The parameter order does not follow the property order, so callers must pass timedout
        /// and machinestate before errorcode and errorfacility, with datachanged last. Each value
        /// goes through its property setter.
        /// </summary>
        public ConnectionDataElement(string name, bool active, bool disconnected, bool timedout, int machinestate, string errorcode, int errorfacility, bool datachanged)
        {
            Name = name;
            Active = active;
            Disconnected = disconnected;
            DataChanged = datachanged;
            ErrorCode = errorcode;
            ErrorFacility = errorfacility;
            MachineState = machinestate;
            TimedOut = timedout;
        }
        
        [DataMember()]
        public string Name {
            get { return prvName; }
            set
            {
                prvName = value;
                if (prvName == null) {
                    prvName = "";
                }
                prvName = prvName.ToUpper().Trim();
            }
        }
        
        [DataMember()]
        public bool Active {
            get { return prvActive; }
            set { prvActive = value; }
        }
        
        [DataMember()]
        public bool Disconnected {
            get { return prvDisconnected; }
            set { prvDisconnected = value; }
        }
        
        [DataMember()]
        public bool DataChanged {
            get { return prvDataChanged; }
            set { prvDataChanged = value; }
        }
        
        [DataMember()]
        public bool TimedOut {
            get { return prvTimedOut; }
            set { prvTimedOut = value; }
        }        

        [DataMember()]
        public string ErrorCode {
            get { return prvErrorCode; }
            set
            {
                prvErrorCode = value;
                if (prvErrorCode == null) {
                    prvErrorCode = "";
                }
                prvErrorCode = prvErrorCode.ToUpper().Trim();
            }
        }
        
        [DataMember()]
        public int ErrorFacility {
            get { return prvErrorFacility; }
            set { prvErrorFacility = value; }
        }
        
        [DataMember()]
        public int MachineState {
            get { return prvMachineState; }
            set { prvMachineState = value; }
        }
    }




    [CollectionDataContract()]
    [KnownType(typeof(ConnectionDataElement))]
    public class ConnectionDataElementCollection : List<ConnectionDataElement>
    {
        public ConnectionDataElementCollection()
        {
        }
        
        /// <summary>
        /// Copies the supplied sequence into the new list as List&lt;T&gt;'s constructor does. The
        /// element objects themselves are shared with the source.
        /// </summary>
        public ConnectionDataElementCollection(IEnumerable<ConnectionDataElement> prototype) : base(prototype)
        {
        }
    }
    
    /// <summary>
    /// Version and SessionID are trimmed but, unlike the entry classes, keep their case.
    /// </summary>
    [DataContract()]
    public class ConnectionResponse : ServiceResponseBase
    {
        protected string prvSessionID = "";
        /// <summary>
        /// With no access modifier this field is private, like its neighbours.
        /// </summary>
        System.String prvVersion = "";
        private int prvTimeout = 0;


        [DataMember()]
        public string Version {
            get { return prvVersion; }
            set
            {
                prvVersion = value;
                if (prvVersion == null) {
                    prvVersion = "";
                }
                prvVersion = prvVersion.Trim();
            }
        }
        
        [DataMember()]
        public string SessionID {
            get { return prvSessionID; }
            set
            {
                prvSessionID = value;
                if (prvSessionID == null) {
                    prvSessionID = "";
                }
                prvSessionID = prvSessionID.Trim();
            }
        }
        
        [DataMember()]
        public int Timeout {
            get { return prvTimeout; }
            set
            {
                // The setter never stores less than 1. For example, 0 or -30 become 1 while 45
                // stays 45. Because the field starts at 0, an instance whose Timeout was never
                // assigned still reports 0.
                if (value < 1) {
                    prvTimeout = 1;
                }
                else {
                    prvTimeout = value;
                }
            }
        }
    }
    /// <summary>
    /// Holds one event bus message as XML text plus the event id that selects the XML type. The
    /// object-based constructor serializes through SerializeMessage, and Convert reverses that with
    /// DeserializeMessage, so Message and EventID must be kept in step.
    /// </summary>
    [DataContract()]
    public class EventBusEvent
    {
        /// <summary>
        /// Starts null, but the setter turns null into "", so only a default-constructed instance
        /// whose Message was never set returns null.
        /// </summary>
        private string prvMessage = null;
        private int prvEventID = -1;
        private string prvComponentID = "";

        public EventBusEvent()
        {
        }
        
        public EventBusEvent(string msg, int eventid, string componentid)
        {
            Message = msg;
            EventID = eventid;
            ComponentID = componentid;
        }
        
        /// <summary>
        /// EventID comes from msg.EventType, the same id SerializeMessage used to choose the XML
        /// type, which keeps the pair consistent. If serialization fails, Message is "" and Convert
        /// later returns null.
        /// </summary>
        public EventBusEvent(DALNEZOEventBusFoundation.GenericEventMessageObject msg, string componentid)
        {
            Message = SerializeMessage(msg);
            EventID = msg.EventType;
            ComponentID = componentid;
        }
        
        [DataMember()]
        public int EventID {
            get { return prvEventID; }
            set { prvEventID = value; }
        }
        
        [DataMember()]
        public string Message {
            get { return prvMessage; }
            set
            {
                prvMessage = value;
                if (prvMessage == null) {
                    prvMessage = "";
                }
            }
        }
        
        [DataMember()]
        public string ComponentID {
            get { return prvComponentID; }
            set
            {
                prvComponentID = value;
                if (prvComponentID == null) {
                    prvComponentID = "";
                }
                prvComponentID = prvComponentID.Trim();
            }
        }
        
        /// <summary>
        /// Returns null when Message is empty or cannot be parsed, or when EventID maps to no type.
        /// </summary>
        public DALNEZOEventBusFoundation.GenericEventMessageObject Convert()
        {
            return DeserializeMessage(prvMessage, prvEventID);
        }
        
        /// <summary>
        /// Looks up the concrete type for msg.EventType and XML-serializes msg with an empty
        /// default namespace. Every failure returns "" instead of throwing, so callers cannot tell
        /// an unknown event type from a serializer error.
        /// </summary>
        public static String SerializeMessage(DALNEZOEventBusFoundation.GenericEventMessageObject msg)
        {
            System.Xml.Serialization.XmlSerializer serializer = null;
            System.IO.StringWriter writer = null;
            Type WhatToSerialize = null;


            WhatToSerialize = DALNEZOEventBusFoundation.GenericEventMessageType.GetTypeForMessage(msg.EventType);
            if (WhatToSerialize == null)
            {
                return "";
            }
            try
            {
                writer = new System.IO.StringWriter();
            }
            catch(Exception eX)
            {
                return "";
            }
            // The serializer is built for the looked-up type, not msg.GetType(). If msg's runtime
            // type does not fit that type, Serialize throws and the catch below turns the failure
            // into an empty string.
            serializer = new System.Xml.Serialization.XmlSerializer(WhatToSerialize, "");
            try
            {
                serializer.Serialize(writer, msg);
            }
            catch(Exception eX)
            {
                return "";
            }
            // Returns the text collected by the StringWriter. Because StringWriter reports UTF-16,
            // the XML declaration in the result names utf-16.
            return writer.ToString();
        }
        
        /// <summary>
        /// Null input, blank or whitespace-only input, an unknown id and any parse error each
        /// return null, so a null result says only that no message could be rebuilt.
        /// </summary>
        public static DALNEZOEventBusFoundation.GenericEventMessageObject DeserializeMessage(String msg, int msgid)
        {
            System.Type WhatToSerialize = null;
            System.Xml.Serialization.XmlSerializer deserializer = null;
            System.IO.StringReader ms = null;
            DALNEZOEventBusFoundation.GenericEventMessageObject gmsg = null;

            if ((msg == null))
            {
                return null;
            }
            if ((msg.Trim() == ""))
            {
                return null;
            }
            WhatToSerialize = DALNEZOEventBusFoundation.GenericEventMessageType.GetTypeForMessage(msgid);
            if ((WhatToSerialize == null))
            {
                return null;
            }
            try
            {
                ms = new System.IO.StringReader(msg);
            }
            catch(Exception eX)
            {
                return null;
            }
            try
            {
                deserializer = new System.Xml.Serialization.XmlSerializer(WhatToSerialize);
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // With DTDs prohibited and no resolver set, the reader throws on a DOCTYPE and
                // does not fetch external entities. That exception is caught below and yields
                // null.
                settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                // The using block disposes the XmlReader as soon as deserialization finishes or
                // throws.
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(ms, settings))
                {
                    gmsg = (DALNEZOEventBusFoundation.GenericEventMessageObject)deserializer.Deserialize(reader);
                }
            }
            catch(Exception eX)
            {
                return null;
            }
            return gmsg;
        }
    }

    /// <summary>
    /// Like EventBusEvent, but Message holds the text from msg.GetEventXml() and no event id is
    /// carried, so this class offers no way back to a message object.
    /// </summary>
    [DataContract()]
    public class EventBusEventXML
    {
        private string prvMessage = null;
        private string prvComponentID = "";

        public EventBusEventXML()
        {
        }
        
        public EventBusEventXML(string msg, string componentid)
        {
            Message = msg;
            ComponentID = componentid;
        }
        
        public EventBusEventXML(DALNEZOEventBusFoundation.GenericEventMessageObject msg, string componentid)
        {
            Message = msg.GetEventXml();
            ComponentID = componentid;
        }
        
        [DataMember()]
        public string Message {
            get { return prvMessage; }
            set
            {
                prvMessage = value;
                if (prvMessage == null) {
                    prvMessage = "";
                }
            }
        }
        
        [DataMember()]
        public string ComponentID {
            get { return prvComponentID; }
            set
            {
                prvComponentID = value;
                if (prvComponentID == null) {
                    prvComponentID = "";
                }
                prvComponentID = prvComponentID.Trim();
            }
        }
    }

    /// <summary>
    /// Collection contract so pending events serialize as a plain list of EventBusEvent items.
    /// </summary>
    [CollectionDataContract()]
    [KnownType(typeof(EventBusEvent))]
    public class EventBusEventCollection : List<EventBusEvent>
    {
    }

    /// <summary>
    /// Same list form as EventBusEventCollection, for the XML variant.
    /// </summary>
    [CollectionDataContract()]
    [KnownType(typeof(EventBusEventXML))]
    public class EventBusEventXMLCollection : List<EventBusEventXML>
    {
    }

    /// <summary>
    /// Does not derive from ServiceResponseBase and instead declares its own Error member with the
    /// same Success starting value.
    /// </summary>
    [DataContract()]
    public class GetConnectionDataResponse
    {
        /// <summary>
        /// Null until assigned, so clients should expect a null Connections array when nothing was
        /// filled in.
        /// </summary>
        ConnectionDataElement[] prvConnections = null;
        ErrorCodeType prvError = ErrorCodeType.Success;
        
        [DataMember()]
        public ConnectionDataElement[] Connections {
            get { return prvConnections; }
            set { prvConnections = value; }
        }
        
        [DataMember()]
        public ErrorCodeType Error {
            get { return prvError; }
            set { prvError = value; }
        }
    }
    
    [DataContract()]
    public class GetMachineStateMessageResponse : ServiceResponseBase
    {
        private int prvMachineState = 0;
        
        [DataMember()]
        public int MachineState {
            get { return prvMachineState; }
            set { prvMachineState = value; }
        }
    }

    [DataContract()]
    public class GetPendingEventMessagesResponse : ServiceResponseBase
    {
        /// <summary>
        /// Starts as an empty collection, but the setter accepts null, unlike PLCData in
        /// GetPLCDataResponse.
        /// </summary>
        private EventBusEventCollection prvPendingEvents = new EventBusEventCollection();

        
        [DataMember()]
        public EventBusEventCollection PendingEvents {
            get { return prvPendingEvents; }
            set { prvPendingEvents = value; }
        }
    }
    [DataContract()]
    public class GetPendingEventMessagesResponseXML : ServiceResponseBase
    {
        private EventBusEventXMLCollection prvPendingEvents = new EventBusEventXMLCollection();

        
        [DataMember()]
        public EventBusEventXMLCollection PendingEvents {
            get { return prvPendingEvents; }
            set { prvPendingEvents = value; }
        }
    }

    /// <summary>
    /// Flags and a count that a client can poll before deciding which detailed calls to make.
    /// </summary>
    [DataContract()]
    public class GetPendingStatusResponse : ServiceResponseBase
    {
        private bool prvIsConnected = false;
        private bool prvIsConnectionTableChanged = false;
        private bool prvIsPlcDataChanged = false;
        private int prvMessagesWaiting = 0;

        [DataMember()]
        public bool IsConnected {
            get { return prvIsConnected; }
            set { prvIsConnected = value; }
        }
        
        [DataMember()]
        public bool IsConnectionTableChanged {
            get { return prvIsConnectionTableChanged; }
            set { prvIsConnectionTableChanged = value; }
        }
        
        [DataMember()]
        public bool IsPlcDataChanged {
            get { return prvIsPlcDataChanged; }
            set { prvIsPlcDataChanged = value; }
        }
        
        [DataMember()]
        public int MessagesWaiting {
            get { return prvMessagesWaiting; }
            set { prvMessagesWaiting = value; }
        }
    }

    [DataContract()]
    public class GetPLCDataResponse : ServiceResponseBase
    {
        /// <summary>
        /// The setter replaces null with a new empty collection, so after construction or any
        /// assignment PLCData is not null.
        /// </summary>
        private PLCDataElementCollection prvPLCData = new PLCDataElementCollection();

        [DataMember()]
        public PLCDataElementCollection PLCData {
            get { return prvPLCData; }
            set
            {
                prvPLCData = value;
                if (prvPLCData == null) {
                    prvPLCData = new PLCDataElementCollection();
                }
            }
        }
    }

    [DataContract()]
    public class SendEventMessageResponse : ServiceResponseBase
    {
        /// <summary>
        /// Unlike most string members here, the setter stores null as given instead of turning it
        /// into "".
        /// </summary>
        private string _errorDescription = "";
        
        [DataMember()]
        public string ErrorDescription {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }
    }
    
    /// <summary>
    /// Integer codes for PLC value kinds. _Minimum and _Maximum equal the lowest and highest codes,
    /// so a range check against them admits all 22 codes. Most scalar codes have their array code
    /// one above them (BOOLEAN 1 and BOOLEANARRAY 2, WORD 21 and WORDARRAY 22), but NATIVE 15 and
    /// UNKNOWN 20 have no array partner.
    /// </summary>
    public class PLCDataType
    {
        public const int _Minimum = 1;
        public const int BOOLEAN = 1;
        public const int BOOLEANARRAY = 2;
        public const int BYTE = 3;
        public const int BYTEARRAY = 4;
        public const int CHAR = 5;
        public const int CHARARRAY = 6;
        public const int DOUBLE = 7;
        public const int DOUBLEARRAY = 8;
        public const int DWORD = 9;
        public const int DWORDARRAY = 10;
        public const int FLOAT = 11;
        public const int FLOATARRAY = 12;
        public const int LONG = 13;
        public const int LONGARRAY = 14;
        public const int NATIVE = 15;
        public const int SHORT = 16;
        public const int SHORTARRAY = 17;
        public const int STRING = 18;
        public const int STRINGARRAY = 19;
        public const int UNKNOWN = 20;
        public const int WORD = 21;
        public const int WORDARRAY = 22;
        public const int _Maximum = 22;
    }
    #endregion
}
