/*
 * Builds an XML request message as a string: a declaration and a root element named by the caller,
 * holding one child element per dictionary entry, added in the dictionary's enumeration order. One
 * overload takes plain name/text pairs. The other takes node descriptions with attributes and
 * nested children, which the private recursive helper expands. The result is serialized through a
 * StringWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using EvdeVex.Common.Models;
using Common = EvdeVex.Common;

namespace EvdeVex.Connection.Utilitys
{
    public class BuildXMLConnString
    {
        /// <summary>
        /// Only the node-description overload's catch block writes to this logger.
        /// </summary>
        private static Common.LoggerManager.ValtanoLogger logger = new Common.LoggerManager.ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 拼接XML请求报文
        /// </summary>
        /// <param name="keyValueDictionary">请求的KeyValue集合</param>
        /// <param name="rootNodeName">请求报文根节点名称</param>
        /// <returns>请求XML报文</returns>
        public static string GetRequestXML(string rootNodeName, Dictionary<string, string> keyValueDictionary)
        {
            XDocument doc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), new XElement(rootNodeName));
            XElement root = doc.Element(rootNodeName);
            // Example: rootNodeName "Req" and {"A":"1"} give <Req><A>1</A></Req> after the
            // declaration.
            foreach (KeyValuePair<string, string> item in keyValueDictionary)
            {
                // This overload has no try/catch, so an invalid element name throws to the caller.
                root.Add(new XElement(item.Key, item.Value));
            }

            var sb = new System.Text.StringBuilder();
            using (TextWriter tr = new StringWriter(sb))
            {
                doc.Save(tr);
                return sb.ToString();
            }
        }

        public static string GetRequestXML(string rootNodeName, Dictionary<string, XmlNodeElement> keyNodeDictionary)
        {
            // Any exception here, such as an invalid element name, is logged and turns into an
            // empty string rather than reaching the caller.
            try
            {
                XDocument doc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), new XElement(rootNodeName));
                XElement root = doc.Element(rootNodeName);
                foreach (KeyValuePair<string, XmlNodeElement> item in keyNodeDictionary)
                {
                    // Top-level elements take their name from the dictionary key; nested ones use
                    // KeyString instead.
                    XElement element = new XElement(item.Key, item.Value.Content);
                    if (item.Value.Propertys.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> s in item.Value.Propertys)
                        {
                            // SetAttributeValue overwrites an attribute that already has the same
                            // name.
                            element.SetAttributeValue(s.Key, s.Value);
                        }
                    }
                    if (item.Value.ChildNodes.Count > 0)
                    {
                        GetElementChild(element, item.Value.ChildNodes);
                    }
                    root.Add(element);
                }

                var sb = new System.Text.StringBuilder();
                using (TextWriter tr = new StringWriter(sb))
                {
                    doc.Save(tr);
                    return sb.ToString();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Appends each child node to the given element, recursing as deeply as the ChildNodes
        /// lists nest.
        /// </summary>
        private static void GetElementChild(XElement element, List<XmlNodeElement> childNodes)
        {
            foreach (XmlNodeElement item in childNodes)
            {
                XElement childElement = new XElement(item.KeyString, item.Content);
                if (item.Propertys.Count > 0)
                {
                    foreach (KeyValuePair<string, string> s in item.Propertys)
                    {
                        childElement.SetAttributeValue(s.Key, s.Value);
                    }
                }
                if (item.ChildNodes.Count > 0)
                {
                    GetElementChild(childElement, item.ChildNodes);
                }
                element.Add(childElement);
            }
        }
    }
}
