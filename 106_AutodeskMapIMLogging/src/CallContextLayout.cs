/*
 * Renders each log4net event as a log4j-style XML element whose child elements use the log4IM
 * prefix. FormatXml first changes the event's own property dictionary. It copies the call-context
 * SESSION value, fills machinename, app and the log4net identity and user name when they are
 * missing, and moves the log4net:UserName, log4net:Identity and log4net:HostName entries to
 * unprefixed keys. It then writes logger, timestamp, level and thread, the message, an optional
 * NDC, every property, any exception text and, when enabled, caller location. These property
 * changes stay on the loggingEvent after formatting.
 */
namespace Autodesk.Map.IM.Logging
{
    using log4net.Layout;
    using log4net.Core;
    using System.Xml;
    using log4net.Util;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using System.Runtime.Remoting.Messaging;

    public class CallContextLayout : XmlLayoutSchemaLog4j
    {
        private const string MachineNameProperty = "machinename";
        private const string AppProperty = "app";
        private const string UserNameProperty = "UserName";
        private const string IdentityProperty = "Identity";
        private const string HostNameProperty = "HostName";

        /// <summary>
        /// Epoch that the timestamp is measured from, to give Java-style milliseconds.
        /// </summary>
        static readonly private DateTime s_date1970 = new DateTime(1970, 1, 1);

        public CallContextLayout() {}
        /// <summary>
        /// The flag goes to the base class and is read back through LocationInfo to decide whether
        /// the locationInfo element is written.
        /// </summary>
        public CallContextLayout(bool locationInfo) : base(locationInfo) { }

        protected override void FormatXml(XmlWriter writer, LoggingEvent loggingEvent)
        {
            object tmpSession = CallContext.GetData("SESSION");
            if (tmpSession != null)
            {
                loggingEvent.GetProperties()["SESSION"] = tmpSession;
            }
            // Each of these fills a key only when it is absent, so a value already on the event is
            // kept.
            if (loggingEvent.LookupProperty("log4net:HostName") != null && loggingEvent.LookupProperty(MachineNameProperty) == null)
            {
                loggingEvent.GetProperties()[MachineNameProperty] = loggingEvent.LookupProperty("log4net:HostName");
            }
            if (loggingEvent.LookupProperty(AppProperty) == null && loggingEvent.Domain != null && loggingEvent.Domain.Length > 0)
            {
                loggingEvent.GetProperties()[AppProperty] = loggingEvent.Domain;
            }
            if (loggingEvent.Identity != null && loggingEvent.Identity.Length > 0 && loggingEvent.LookupProperty("log4net:Identity") == null)
            {
                loggingEvent.GetProperties()["log4net:Identity"] = loggingEvent.Identity;
            }
            if (loggingEvent.UserName != null && loggingEvent.UserName.Length > 0 && loggingEvent.LookupProperty("log4net:UserName") == null)
            {
                loggingEvent.GetProperties()["log4net:UserName"] = loggingEvent.UserName;
            }

            //produce a log4j compatible xml log entry
            loggingEvent.GetProperties()[UserNameProperty] = loggingEvent.GetProperties()["log4net:UserName"];
            loggingEvent.GetProperties().Remove("log4net:UserName");
            loggingEvent.GetProperties()[IdentityProperty] = loggingEvent.GetProperties()["log4net:Identity"];
            loggingEvent.GetProperties().Remove("log4net:Identity");
            loggingEvent.GetProperties()[HostNameProperty] = loggingEvent.GetProperties()["log4net:HostName"];
            loggingEvent.GetProperties().Remove("log4net:HostName");

            // Translate the logging event into the Log4J Xml
            writer.WriteStartElement("log4IM:event");

            writer.WriteAttributeString("logger", loggingEvent.LoggerName);

            // Calculate the event time 
            // time in Java is in milliseconds since 1 January 1970
            TimeSpan elapsedTime = loggingEvent.TimeStamp.ToUniversalTime() - s_date1970;
            // The cast truncates fractional milliseconds: an event 1.5007 seconds after the epoch
            // in UTC gives 1500.
            writer.WriteAttributeString("timestamp", XmlConvert.ToString((long)elapsedTime.TotalMilliseconds));

            writer.WriteAttributeString("level", loggingEvent.Level.DisplayName);

            writer.WriteAttributeString("thread", loggingEvent.ThreadName);

            // message
            writer.WriteStartElement("log4IM:message");
            writer.WriteString(loggingEvent.RenderedMessage);
            writer.WriteEndElement();

            // Append the NDC if not null or empty
            object tmp = loggingEvent.LookupProperty("NDC");
            if (tmp != null)
            {
                // The NDC value is rendered through the repository's renderer map, and the element
                // is skipped when it renders to null or empty.
                string tmpNDC = loggingEvent.Repository.RendererMap.FindAndRender(tmp);
                if (tmpNDC != null && tmpNDC.Length > 0)
                {
                    writer.WriteStartElement("log4IM:NDC");
                    writer.WriteString(tmpNDC);
                    writer.WriteEndElement();
                }
            }

            PropertiesDictionary propertiesDictionary = loggingEvent.GetProperties();
            if (propertiesDictionary.Count > 0)
            {
                writer.WriteStartElement("log4IM:properties");

                foreach (DictionaryEntry entry in propertiesDictionary)
                {
                    writer.WriteStartElement("log4IM:data");
                    // Keys are cast to string, so a non-string key would throw
                    // InvalidCastException here.
                    writer.WriteAttributeString("name", (string)entry.Key);

                    // Use an ObjectRenderer to convert the object to a string
                    string value = loggingEvent.Repository.RendererMap.FindAndRender(entry.Value);
                    writer.WriteAttributeString("value", value);

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            string exceptionString = loggingEvent.GetExceptionString();
            if (exceptionString != null && exceptionString.Length > 0)
            {
                writer.WriteStartElement("log4IM:throwable");
                writer.WriteString(exceptionString);
                writer.WriteEndElement();
            }

            // LocationInfo is the inherited flag set through the constructor.
            if (LocationInfo)
            {
                LocationInfo locationInfo = loggingEvent.LocationInformation;

                writer.WriteStartElement("log4IM:locationInfo");
                writer.WriteAttributeString("class", locationInfo.ClassName);
                writer.WriteAttributeString("method", locationInfo.MethodName);
                writer.WriteAttributeString("file", locationInfo.FileName);
                writer.WriteAttributeString("line", locationInfo.LineNumber);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    }
}
