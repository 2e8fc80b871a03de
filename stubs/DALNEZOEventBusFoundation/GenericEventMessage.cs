// Replacement for the event bus's foundation library (DALNEZOEventBusFoundation), which can't be
// had here. It holds only the members that GalviTra calls, written from those callers.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace DALNEZOEventBusFoundation
{
    /// <summary>
    /// Base class of the event messages; each message class sets its own EventType.
    /// </summary>
    public class GenericEventMessageObject
    {
        private int prvEventType = 0;

        public int EventType
        {
            get { return prvEventType; }
            set { prvEventType = value; }
        }

        /// <summary>
        /// The message XML-serialized as its own runtime type.
        /// </summary>
        public string GetEventXml()
        {
            XmlSerializer serializer = new XmlSerializer(GetType());
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, this);
            return writer.ToString();
        }
    }

    /// <summary>
    /// Finds the message class for an event type among the loaded assemblies.
    /// </summary>
    public static class GenericEventMessageType
    {
        /// <summary>
        /// The non-abstract subclass of GenericEventMessageObject with a public parameterless
        /// constructor whose new instance has this EventType; null when there is none.
        /// </summary>
        public static Type GetTypeForMessage(int eventtype)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types = null;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException eX)
                {
                    types = eX.Types;
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type type in types)
                {
                    if (type == null || type.IsAbstract || type.ContainsGenericParameters
                        || !type.IsSubclassOf(typeof(GenericEventMessageObject))
                        || type.GetConstructor(Type.EmptyTypes) == null)
                    {
                        continue;
                    }
                    GenericEventMessageObject msg = (GenericEventMessageObject)Activator.CreateInstance(type);
                    if (msg.EventType == eventtype)
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
