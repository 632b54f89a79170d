// Stand-in for the RaldaZo web server: rank lists, score reports and gift codes over HTTP on 127.0.0.1.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace RaldaZoServer
{
    /// <summary>
    /// Usage: RaldaZoServer PORT [CODES_FILE]. Answers one request at a time until stopped.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: RaldaZoServer PORT [CODES_FILE]");
                return 2;
            }
            RankStore ranks = new RankStore();
            GiftCodeStore codes = new GiftCodeStore(args.Length > 1 ? File.ReadAllLines(args[1]) : new string[0]);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("RaldaZoServer listening on http://127.0.0.1:" + port + "/");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                NameValueCollection query = context.Request.QueryString;
                XmlDocument reply = new XmlDocument();
                XmlElement root = reply.CreateElement("raldazo");
                reply.AppendChild(root);
                int statusCode = 200;
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/MtGetRankPbc.ashx":
                        ranks.WriteRanklist(root, query["userId"] ?? string.Empty);
                        break;
                    case "/MtReportScorePbc.ashx":
                        AddText(root, "status", ranks.Report(query) ? "0" : "1");
                        break;
                    case "/MtGiftCodePbc.ashx":
                        string data;
                        AddText(root, "status", codes.Use(query["code"] ?? string.Empty, query["userId"] ?? string.Empty, DateTime.Today, out data));
                        AddText(root, "data", data);
                        break;
                    default:
                        statusCode = 404;
                        break;
                }
                Console.WriteLine(context.Request.Url.PathAndQuery + " -> " + statusCode);
                byte[] body = Encoding.UTF8.GetBytes(statusCode == 200 ? reply.OuterXml : "not found");
                context.Response.StatusCode = statusCode;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public static XmlElement AddText(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }
    }
}
