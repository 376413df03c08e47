// Stand-in for the three affiliate networks' order services (www.linktech.cn, track.weiyi.com,
// o.yiqifa.com), which the order search pages call and which cannot be reached from here.
// The site reaches it through http_proxy; it answers from the accounts and orders of a data file
// (see stubs/affiliate-data.txt), re-read on each request, and 404 for any other host.
// Usage: dotnet AffiliateStub.dll <port> <data file>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace AffiliateStub
{
    /// <summary>
    /// 数据文件中的一笔订单
    /// </summary>
    public class Order
    {
        public string Network;
        public string Account;
        public string OrderNo;
        public DateTime Time;
        public int State;
        public int Count;
        public decimal Price;
        public decimal Commission;
        public string Member;
        public string Merchant;
    }

    /// <summary>
    /// 一个应答：状态、类型、内容
    /// </summary>
    public class Reply
    {
        public int Status = 200;
        public string Type;
        public byte[] Body;
    }

    public class Program
    {
        static string dataFile;
        static Encoding gb2312;

        public static void Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            gb2312 = Encoding.GetEncoding("gb2312");
            dataFile = args[1];
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("affiliate stand-in on 127.0.0.1:" + args[0] + ", data " + dataFile);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        /// <summary>
        /// 读一个请求（代理请求行中的绝对地址，或 Host 头），作答后关闭连接
        /// </summary>
        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    string target = request.Length > 1 ? request[1] : "/";
                    string host = "", line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                        {
                            host = line.Substring(5).Trim();
                        }
                    }
                    if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    {
                        int slash = target.IndexOf('/', 7);
                        host = slash < 0 ? target.Substring(7) : target.Substring(7, slash - 7);
                        target = slash < 0 ? "/" : target.Substring(slash);
                    }
                    host = host.Split(':')[0].ToLowerInvariant();
                    Console.WriteLine(host + target);
                    Reply reply = Answer(host, target);
                    string reason = reply.Status == 200 ? "OK" : reply.Status == 403 ? "Forbidden" : reply.Status == 404 ? "Not Found" : "Bad Request";
                    // 不送 Content-Length，以关闭连接结束内容：页面读完不关的应答，Mono 才会放回连接
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + reply.Status + " " + reason + "\r\nContent-Type: " + reply.Type
                        + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(reply.Body, 0, reply.Body.Length);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        static Reply Answer(string host, string target)
        {
            string path = target.Split('?')[0];
            Dictionary<string, string> query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (target.IndexOf('?') > 0)
            {
                foreach (string pair in target.Substring(target.IndexOf('?') + 1).Split('&'))
                {
                    string[] nv = pair.Split(new char[] { '=' }, 2);
                    query[WebUtility.UrlDecode(nv[0])] = nv.Length > 1 ? WebUtility.UrlDecode(nv[1]) : "";
                }
            }
            Dictionary<string, string> accounts = new Dictionary<string, string>();
            List<Order> orders = new List<Order>();
            Load(accounts, orders);
            if (host == "www.linktech.cn" && path == "/AC/trans_list.htm")
            {
                return Linktech(query, accounts, orders);
            }
            if (host == "track.weiyi.com" && path == "/dataget.aspx")
            {
                return Weiyi(query, accounts, orders);
            }
            if (host == "o.yiqifa.com" && path == "/servlet/queryCpsMultiRow")
            {
                return Yiqifa(query, accounts, orders);
            }
            return Text(404, "Not Found");
        }

        /// <summary>
        /// 领克特：XML response / is_success / error_desc / order_list/order；sign = MD5("linktech^" + 密码)
        /// </summary>
        static Reply Linktech(Dictionary<string, string> q, Dictionary<string, string> accounts, List<Order> orders)
        {
            string password;
            DateTime start, end;
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<response>\n");
            if (!accounts.TryGetValue("linktech " + Get(q, "account_id"), out password)
                || Get(q, "sign") != Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("linktech^" + password))))
            {
                return Xml(xml.Append("<is_success result=\"false\"/>\n<error_desc>wrong sign</error_desc>\n</response>\n"));
            }
            if (!Day(Get(q, "syyyymmdd"), out start) || !Day(Get(q, "eyyyymmdd"), out end))
            {
                return Xml(xml.Append("<is_success result=\"false\"/>\n<error_desc>wrong date</error_desc>\n</response>\n"));
            }
            xml.Append("<is_success result=\"true\"/>\n<error_desc></error_desc>\n<order_list>\n");
            foreach (Order o in Find(orders, "linktech", Get(q, "account_id"), start, end))
            {
                xml.Append("<order>").Append(Node("order_code", o.OrderNo)).Append(Node("stat_code", o.State)).Append(Node("commission", o.Commission))
                    .Append(Node("u_id", o.Member)).Append(Node("merchant_id", o.Merchant)).Append(Node("order_time", o.Time.ToString("yyyyMMdd HHmmss")))
                    .Append(Node("item_count", o.Count)).Append(Node("item_price", o.Price)).Append(Node("sales", o.Count * o.Price)).Append("</order>\n");
            }
            return Xml(xml.Append("</order_list>\n</response>\n"));
        }

        /// <summary>
        /// 唯一：XML datalist/datarow；密码错误时为 gb2312 文本 [error]...[/error]
        /// </summary>
        static Reply Weiyi(Dictionary<string, string> q, Dictionary<string, string> accounts, List<Order> orders)
        {
            string password;
            DateTime start, end;
            if (!accounts.TryGetValue("weiyi " + Get(q, "memberid"), out password) || Get(q, "pwd") != password)
            {
                return Text(200, "[error]用户名或密码错误[/error]");
            }
            if (!Day(Get(q, "starttime"), out start) || !Day(Get(q, "endtime"), out end))
            {
                return Text(200, "[error]日期格式错误[/error]");
            }
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<datalist>\n");
            foreach (Order o in Find(orders, "weiyi", Get(q, "memberid"), start, end))
            {
                xml.Append("<datarow>").Append(Node("orderid", o.OrderNo)).Append(Node("commission", o.Commission)).Append(Node("uid", o.Member))
                    .Append(Node("stat", o.State)).Append(Node("merchantid", o.Merchant)).Append(Node("cdate", o.Time.ToString("yyyy-MM-dd HH:mm:ss")))
                    .Append(Node("pnum", o.Count)).Append(Node("price", o.Price)).Append(Node("sumprice", o.Count * o.Price)).Append("</datarow>\n");
            }
            return Xml(xml.Append("</datalist>\n"));
        }

        /// <summary>
        /// 亿起发：gb2312 文本，每行以逗号结束，字段以 | 分隔，金额单位为分：
        /// 0 帐号 | 1 活动 | 2 网站编号 | 3 商城 | 4 下单时间 | 5 订单号 | 6 | 7 | 8 数量 | 9 单价 | 10 会员ID | 11 状态 | 12 佣金
        /// </summary>
        static Reply Yiqifa(Dictionary<string, string> q, Dictionary<string, string> accounts, List<Order> orders)
        {
            string password;
            DateTime start, end;
            if (!accounts.TryGetValue("yiqifa " + Get(q, "username"), out password) || Get(q, "privatekey") != password)
            {
                return Text(403, "用户名或私钥错误");
            }
            if (!Day(Get(q, "st"), out start) || !Day(Get(q, "ed"), out end))
            {
                return Text(400, "日期格式错误");
            }
            StringBuilder text = new StringBuilder();
            foreach (Order o in Find(orders, "yiqifa", Get(q, "username"), start, end))
            {
                text.Append(string.Join("|", o.Account, "", Get(q, "sid"), o.Merchant, o.Time.ToString("yyyy-MM-dd HH:mm:ss"), o.OrderNo, "", "",
                    o.Count, Fen(o.Price), o.Member, o.State, Fen(o.Commission))).Append(",\n");
            }
            return Text(200, text.ToString());
        }

        /// <summary>
        /// 读数据文件：account 行与 order 行（格式见文件开头）
        /// </summary>
        static void Load(Dictionary<string, string> accounts, List<Order> orders)
        {
            foreach (string line in File.ReadAllLines(dataFile))
            {
                string[] f = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length >= 4 && f[0] == "account")
                {
                    accounts[f[1] + " " + f[2]] = f[3];
                }
                else if (f.Length >= 12 && f[0] == "order")
                {
                    Order o = new Order();
                    o.Network = f[1];
                    o.Account = f[2];
                    o.OrderNo = f[3];
                    o.Time = DateTime.ParseExact(f[4] + " " + f[5], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    o.State = int.Parse(f[6]);
                    o.Count = int.Parse(f[7]);
                    o.Price = decimal.Parse(f[8], CultureInfo.InvariantCulture);
                    o.Commission = decimal.Parse(f[9], CultureInfo.InvariantCulture);
                    o.Member = f[10];
                    o.Merchant = f[11];
                    orders.Add(o);
                }
            }
        }

        /// <summary>
        /// 帐号在 [start, end] 日期内（含两端）的订单
        /// </summary>
        static List<Order> Find(List<Order> orders, string network, string account, DateTime start, DateTime end)
        {
            return orders.FindAll(o => o.Network == network && o.Account == account && o.Time.Date >= start && o.Time.Date <= end);
        }

        /// <summary>
        /// 页面送来的日期：20261201、2026-12-01、2026年12月1日, 星期二 等，取年月日
        /// </summary>
        static bool Day(string text, out DateTime day)
        {
            Match m = Regex.Match(text, @"(\d{4})\D{0,3}?(\d{1,2})\D{0,3}?(\d{1,2})");
            day = DateTime.MinValue;
            return m.Success && DateTime.TryParseExact(m.Groups[1].Value + "-" + m.Groups[2].Value + "-" + m.Groups[3].Value, "yyyy-M-d",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out day);
        }

        static string Get(Dictionary<string, string> q, string name)
        {
            string value;
            return q.TryGetValue(name, out value) ? value : "";
        }

        static string Node(string name, object value)
        {
            return "<" + name + ">" + SecurityElement.Escape(Convert.ToString(value, CultureInfo.InvariantCulture)) + "</" + name + ">";
        }

        static long Fen(decimal yuan)
        {
            return (long)Math.Round(yuan * 100);
        }

        static Reply Xml(StringBuilder xml)
        {
            Reply reply = new Reply();
            reply.Type = "text/xml; charset=utf-8";
            reply.Body = Encoding.UTF8.GetBytes(xml.ToString());
            return reply;
        }

        static Reply Text(int status, string text)
        {
            Reply reply = new Reply();
            reply.Status = status;
            reply.Type = "text/plain; charset=gb2312";
            reply.Body = gb2312.GetBytes(text);
            return reply;
        }
    }
}
