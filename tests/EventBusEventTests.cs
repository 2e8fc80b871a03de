/*
 * Checks that EventBusEvent carries a message as serialized text along with its type code and a
 * trimmed component ID, and that Convert restores the same class and values. It also checks that
 * EventBusEventXML holds the XML of the message class. The second test covers the failing cases: a
 * type code with no message class, text that is blank or broken, and a default-constructed event,
 * each of which gives an empty string or null.
 */
using System;
using DALNEZOEventBusFoundation;
using GalviTra;
using Xunit;

namespace GalviTra.Tests
{
    public class CellAlarmMessage : GenericEventMessageObject
    {
        /// <summary>
        /// 4711 is the type code that maps back to this class during deserialization; the contract
        /// tests also send this class over the wire.
        /// </summary>
        public const int CellAlarmEventType = 4711;

        public CellAlarmMessage()
        {
            EventType = CellAlarmEventType;
        }

        public string Text { get; set; }

        public int Level { get; set; }
    }

    public class EventBusEventTests
    {
        [Fact]
        public void MessageIsCarriedAsTextAndConvertedBack()
        {
            CellAlarmMessage msg = new CellAlarmMessage();
            msg.Text = "door open";
            msg.Level = 3;

            // The padded name is expected to come back trimmed in ComponentID.
            EventBusEvent ev = new EventBusEvent(msg, " Cell1 ");
            Assert.Equal(CellAlarmMessage.CellAlarmEventType, ev.EventID);
            Assert.Equal("Cell1", ev.ComponentID);
            Assert.Contains("door open", ev.Message);

            CellAlarmMessage back = Assert.IsType<CellAlarmMessage>(ev.Convert());
            Assert.Equal("door open", back.Text);
            Assert.Equal(3, back.Level);

            EventBusEventXML xml = new EventBusEventXML(msg, "Cell1");
            Assert.Contains("<CellAlarmMessage", xml.Message);
            Assert.Contains("<Text>door open</Text>", xml.Message);
            // DeserializeMessage takes XML text and a type code and returns an instance of the
            // class registered for that code.
            Assert.Equal(CellAlarmMessage.CellAlarmEventType, EventBusEvent.DeserializeMessage(xml.Message, CellAlarmMessage.CellAlarmEventType).EventType);
        }

        [Fact]
        public void UnknownTypeOrBadTextGivesEmptyAndNull()
        {
            CellAlarmMessage msg = new CellAlarmMessage();
            // No class has this type code, so serialization is expected to give an empty string
            // and Convert to give null.
            msg.EventType = 999999;
            Assert.Equal("", EventBusEvent.SerializeMessage(msg));
            EventBusEvent ev = new EventBusEvent(msg, "Cell1");
            Assert.Equal("", ev.Message);
            Assert.Null(ev.Convert());

            string text = EventBusEvent.SerializeMessage(new CellAlarmMessage());
            // Text that is valid but paired with a type code that has no class gives null.
            Assert.Null(EventBusEvent.DeserializeMessage(text, 999999));
            Assert.Null(EventBusEvent.DeserializeMessage("  ", CellAlarmMessage.CellAlarmEventType));
            Assert.Null(EventBusEvent.DeserializeMessage("<broken", CellAlarmMessage.CellAlarmEventType));
            Assert.Null(new EventBusEvent().Convert());
        }
    }
}
