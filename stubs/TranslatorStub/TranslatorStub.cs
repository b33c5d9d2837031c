// Stand-in for the online translation service that MSTranslator calls, which can't be reached
// here. It listens on 127.0.0.1 at the port given on its command line and answers the three
// requests MSTranslator makes, in the XML that MSTranslator reads: GetLanguagesForTranslate (a
// fixed list of language codes), GetLanguageNames (the names of the posted codes) and Translate
// (no machine translation: the text it was sent, marked with the target language code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace TranslatorStub
{
    public static class Program
    {
        const string ArraysNs = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
        const string SerializationNs = "http://schemas.microsoft.com/2003/10/Serialization/";

        static readonly Dictionary<string, string> Names = new Dictionary<string, string>
        {
            { "en", "English" }, { "zh-CHS", "Chinese Simplified" }, { "zh-CHT", "Chinese Traditional" },
            { "ja", "Japanese" }, { "de", "German" }, { "fr", "French" }
        };

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8123;
            Start(port);
            Console.WriteLine("Translator stand-in on http://127.0.0.1:" + port + "/ (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts serving on 127.0.0.1:port; stop it with the returned listener's Stop.</summary>
        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    Answer(context);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body;
            if (path.EndsWith("/GetLanguagesForTranslate"))
                body = StringArray(Names.Keys);
            else if (path.EndsWith("/GetLanguageNames"))
            {
                List<string> names = new List<string>();
                foreach (string code in ReadStringArray(context.Request.InputStream))
                    names.Add(Names.ContainsKey(code) ? Names[code] : code);
                body = StringArray(names);
            }
            else if (path.EndsWith("/Translate"))
            {
                string text = context.Request.QueryString["text"] ?? "";
                string to = context.Request.QueryString["to"] ?? "";
                body = "<string xmlns=\"" + SerializationNs + "\">" + SecurityElementEscape("[" + to + "] " + text) + "</string>";
            }
            else
            {
                context.Response.StatusCode = 404;
                body = "";
            }
            byte[] data = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        static string SecurityElementEscape(string text)
        {
            return System.Security.SecurityElement.Escape(text);
        }

        static string StringArray(IEnumerable<string> items)
        {
            StringBuilder sb = new StringBuilder("<ArrayOfstring xmlns=\"" + ArraysNs + "\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\">");
            foreach (string item in items)
                sb.Append("<string>").Append(SecurityElementEscape(item)).Append("</string>");
            return sb.Append("</ArrayOfstring>").ToString();
        }

        static List<string> ReadStringArray(Stream stream)
        {
            List<string> items = new List<string>();
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            foreach (XmlNode node in doc.GetElementsByTagName("string", ArraysNs))
                items.Add(node.InnerText);
            return items;
        }
    }
}
