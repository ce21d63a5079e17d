/*
 * Turns an XML string into an object of the given runtime type through XmlSerializer, and callers
 * cast the result.
 */
using System;
using System.IO;
using System.Xml.Serialization;

public class PluginXmlUtil
{
    public static object Deserialize(Type type, string xml)
    {
        XmlSerializer serializer = new XmlSerializer(type);
        using (StringReader reader = new StringReader(xml))
        {
            return serializer.Deserialize(reader);
        }
    }
}
