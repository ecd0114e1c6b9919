/*
 * Turns objects into text and back. ToString lists each public field and then each public property
 * as name = value pairs inside angle brackets. ToXmlString and ToXml both use XmlSerializer with
 * an empty namespace set. ToXmlString returns a placeholder on null or failure, while ToXml
 * returns an empty string for null and lets exceptions escape. ToObject deserializes XML into a
 * given type.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

namespace Century
{
    public static class TypeConvert
    {
        /// <summary>
        /// 将对象转换为字符格式
        /// </summary>
        /// <param name="obj">要转换的对象</param>
        /// <returns>返回表示对象的字符串</returns>
        /// <remarks>对象的公共字段将会依次输出，格式 汇名=值;</remarks>
        public static string ToString(object obj)
        {
            if (obj == null)
            {
                return "<null>";
            }
            string result = string.Empty;
            Type objType = obj.GetType();
            result = "<" + objType.ToString() + ": ";
            // Example: for type NS.P with public field A = 1 and readable property B returning
            // null, the result is <NS.P: A = 1; B = null; >.
            foreach (FieldInfo fi in objType.GetFields())
            {
                object value = fi.GetValue(obj);
                if (value == null)
                {
                    result += fi.Name + " = null; ";
                }
                else
                {
                    result += fi.Name + " = " + value.ToString() + "; ";
                }
            }
            foreach (PropertyInfo pi in objType.GetProperties())
            {
                object value = null;
                // Write-only properties keep null and print as null. A getter that throws,
                // including an indexed property read with no index, prints N/A instead of ending
                // the dump.
                if (pi.CanRead)
                {
                    try
                    {
                        value = pi.GetValue(obj, null);
                    }
                    catch
                    {
                        value = "N/A";
                    }
                }
                if (value == null)
                {
                    result += pi.Name + " = null; ";
                }
                else
                {
                    result += pi.Name + " = " + value.ToString() + "; ";
                }
            }
            result += ">";
            return result;
        }

        public static string ToXmlString(object obj)
        {
            if (obj == null)
            {
                return "<null/>";
            }
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);
                // An empty XmlSerializerNamespaces keeps the default xsi and xsd declarations off
                // the root element.
                xmlSerializer.Serialize(sw, obj, new XmlSerializerNamespaces());
                sw.Flush();
                sw.Close();
                return sb.ToString();
            }
            catch
            {
                return "<N.A/>";
            }
        }

        public static string ToXml(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            xmlSerializer.Serialize(sw, obj, new XmlSerializerNamespaces());
            sw.Flush();
            sw.Close();
            return sb.ToString();
        }

        public static object ToObject(string xml, Type type)
        {
            // Only the exact empty string maps to null, matching ToXml's output for null. A null
            // string passes this test and reaches StringReader, which throws
            // ArgumentNullException.
            if (xml == string.Empty)
            {
                return null;
            }
            XmlSerializer xmlSerializer = new XmlSerializer(type);
            StringReader st = new StringReader(xml);
            return xmlSerializer.Deserialize(st);
        }
    }
}
