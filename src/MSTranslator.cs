/*
 * Talks to an HTTP translation service at the address from application settings, passing appId and
 * the other arguments in the query string. GetLanguagesCodes and Translate use GET, while
 * GetLanguageNames posts the codes as an XML string array built by WriteStringArray. Replies are
 * parsed by ReadStringArray or ReadString, which accept only the exact element names and
 * namespaces held in the fields below.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Xml;
using System.Globalization;
// http://msdn.microsoft.com/en-us/library/ff512421.aspx
namespace PETranslator
{
    internal class MSTranslator : TranslateService
    {
        /// <summary>
        /// These are compared exactly with the reply's root element, so any other namespace gives
        /// an empty list or null rather than an error.
        /// </summary>
        string xmlnsArrays = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
        string xmlnsI = "http://www.w3.org/2001/XMLSchema-instance";
        string xmlnsSerialization = "http://schemas.microsoft.com/2003/10/Serialization/";

        string appId = "YOUR_APP_ID";

        public override string ServiceName
        {
            get { return "Microsoft Translator"; }
        }

        public override IList<string> GetLanguagesCodes()
        {
            // The method name is appended straight to the configured address, so the setting must
            // already end where a method name can follow.
            string uri = Properties.Settings.Default.TranslatorAddress + "GetLanguagesForTranslate?appId=" + appId;
            HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
            WebResponse response = webRequest.GetResponse();
            Stream rStream = response.GetResponseStream();
            List<string> langCodes = new List<string>();
            this.ReadStringArray(rStream, langCodes);
            response.Close();
            return langCodes;
        }

        /// <summary>
        /// Only the first node is looked at. A string element in the serialization namespace gives
        /// its text; anything else, such as a leading XML declaration, gives null.
        /// </summary>
        private string ReadString(Stream stream)
        {
            using (XmlReader xml = XmlReader.Create(stream))
            {
                if (xml.Read())
                {
                    if (xml.Name == "string" && xml.NamespaceURI == this.xmlnsSerialization)
                    {
                        return xml.ReadElementContentAsString();
                    }
                }
            }
            return null;
        }

        private void ReadStringArray(Stream stream, List<string> names)
        {
            using (XmlReader xml = XmlReader.Create(stream))
            {
                if (xml.Read())
                {
                    if (xml.Name == "ArrayOfstring" && xml.NamespaceURI == this.xmlnsArrays)
                    {

                        // Reading an element leaves the reader on the next node, so the loop runs
                        // only while string elements follow each other directly. An empty array
                        // adds nothing.
                        if (xml.ReadToDescendant("string"))
                        {
                            do
                            {
                                names.Add(xml.ReadElementContentAsString());
                            } while (xml.Name == "string");
                        }
                    }
                }
            }
        }

        private void WriteStringArray(Stream stream, IList<string> langCodes)
        {
            // For codes en and fr this writes one unindented line with no declaration: an
            // ArrayOfstring root in the arrays namespace that declares the i prefix, holding
            // <string>en</string><string>fr</string>.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.OmitXmlDeclaration = true;
            // Disposing the writer flushes it but, with default settings, leaves the stream open
            // for the caller to close.
            using (XmlWriter xml = XmlWriter.Create(stream, settings))
            {
                xml.WriteStartElement("ArrayOfstring", xmlnsArrays);
                xml.WriteAttributeString("xmlns", "i", null, this.xmlnsI);
                foreach (var item in langCodes)
                {
                    xml.WriteStartElement("string", xmlnsArrays);
                    xml.WriteValue(item);
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
            }
        }

        public override IList<string> GetLanguageNames(IList<string> langCodes)
        {
            var currentUI = CultureInfo.CurrentCulture;
            // The locale is the current culture if the list has it, else its parent if listed,
            // else en. With culture fr-FR and a list holding fr but not fr-FR, fr is used.
            string localeCode = "en";
            // “locale”是由本地化服务（被调用的语言）在本地化这个请求的文本时的语言
            if (langCodes.Contains(currentUI.Name))
            {
                localeCode = currentUI.Name;
            }
            else if (currentUI.Parent != null && langCodes.Contains(currentUI.Parent.Name))
            {
                localeCode = currentUI.Parent.Name;
            }

            string uri = Properties.Settings.Default.TranslatorAddress + "GetLanguageNames?appId=" + appId + "&locale=" + localeCode;
            HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
            webRequest.ContentType = "text/xml";
            webRequest.Method = "POST";
            Stream rqStream = webRequest.GetRequestStream();
            WriteStringArray(rqStream, langCodes);
            // The request stream is closed to finish the body before asking for the response.
            rqStream.Close();

            WebResponse response = webRequest.GetResponse();
            Stream rStream = response.GetResponseStream();
            List<string> names = new List<string>();
            this.ReadStringArray(rStream, names);
            rStream.Close();
            return names;
        }

        public override string Translate(string src, string srcLang, string destLang)
        {
            string uri = Properties.Settings.Default.TranslatorAddress + "Translate?appId=" + appId + "&text=" + Uri.EscapeDataString(src) + "&from=" + srcLang + "&to=" + destLang;
            // The limit counts the whole escaped URI, and escaping grows non-ASCII text. Each
            // Chinese character becomes nine characters, so 200 of them already take 1800.
            if (uri.Length > 2048)
            {
                throw new InvalidDataException("无法翻译，查询内容太长。");
            }
            HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
            WebResponse response = webRequest.GetResponse();

            string text;
            using (Stream rStream = response.GetResponseStream())
            {
                text = this.ReadString(rStream);
            }
            response.Close();
            return text;
        }
    }
}
