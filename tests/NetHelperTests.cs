/*
 * xunit tests for NetHelper: how GetHttpCookie parses cookie strings, and how GetWebHtml fetches
 * from an HttpListener on a free loopback port. Serve answers with fixed bytes, or, given null,
 * echoes back the Cookie header it received, so a test can see which cookies were sent.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ValnoDor.ElsaNo.Common;
using Xunit;

namespace Tests
{
    public class NetHelperTests
    {
        static int FreePort()
        {
            // Port 0 lets the system pick a free port; the probe stops at once so the listener can
            // bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Serves every request on 127.0.0.1 with the given bytes, or with the Cookie header it received.</summary>
        static string Serve(byte[] body)
        {
            // HttpListener prefixes must end with a slash.
            string url = "http://127.0.0.1:" + FreePort() + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The loop never ends, so the thread is a background one and does not keep the test
            // process alive.
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    // When no Cookie header arrives, the echo is an empty body.
                    byte[] answer = body ?? Encoding.UTF8.GetBytes(context.Request.Headers["Cookie"] ?? "");
                    // A set length keeps the connection open for the next request, as most servers do.
                    context.Response.ContentLength64 = answer.Length;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return url;
        }

        [Fact]
        public void GetHttpCookie_SplitsAtFirstEqualsAndTrims()
        {
            // Splitting at the first '=' keeps "YWJj==" whole, and spaces around names and values
            // are trimmed.
            CookieCollection cookies = new NetHelper().GetHttpCookie("sid=YWJj==; lang = zh-CN ", "example.com");
            Assert.Equal(2, cookies.Count);
            Assert.Equal("YWJj==", cookies["sid"].Value);
            Assert.Equal("zh-CN", cookies["lang"].Value);
            Assert.Equal("example.com", cookies["lang"].Domain);
        }

        [Fact]
        public void GetHttpCookie_QuotesCommaAndSkipsPartWithoutEquals()
        {
            // A value with a comma comes back quoted, and "flag" has no '=' so it is skipped,
            // which leaves 2 cookies.
            CookieCollection cookies = new NetHelper().GetHttpCookie("list=a,b;flag;x=1", "example.com");
            Assert.Equal(2, cookies.Count);
            Assert.Equal("\"a,b\"", cookies["list"].Value);
            Assert.Null(cookies["flag"]);
        }

        [Fact]
        public void GetWebHtml_ReadsPageAsUtf8()
        {
            string url = Serve(Encoding.UTF8.GetBytes("<p>你好</p>"));
            Assert.Equal("<p>你好</p>", new NetHelper().GetWebHtml(url));
        }

        [Fact]
        public void GetWebHtml_ReadsPageInGivenEncoding()
        {
            Encoding gb2312 = Encoding.GetEncoding("GB2312");
            string url = Serve(gb2312.GetBytes("<p>你好</p>"));
            Assert.Equal("<p>你好</p>", new NetHelper().GetWebHtml(url, gb2312));
        }

        [Fact]
        public void GetWebHtml_GivesEmptyWhereNothingListens()
        {
            // Nothing listens on this port, so both overloads must return an empty string rather
            // than throw.
            string url = "http://127.0.0.1:" + FreePort() + "/";
            NetHelper helper = new NetHelper();
            Assert.Equal("", helper.GetWebHtml(url));
            Assert.Equal("", helper.GetWebHtml(url, new CookieCollection()));
        }

        [Fact]
        public void GetWebHtml_SendsCookiesOnEveryCallToOneHost()
        {
            string url = Serve(null);
            NetHelper helper = new NetHelper();
            CookieCollection cookies = helper.GetHttpCookie("sid=YWJj==;lang=zh-CN", "127.0.0.1");
            // Three calls over kept-alive connections check that the cookies go out on every
            // request, not just the first.
            for (int call = 0; call < 3; call++)
            {
                string sent = helper.GetWebHtml(url, cookies);
                Assert.Contains("sid=YWJj==", sent);
                Assert.Contains("lang=zh-CN", sent);
            }
        }
    }
}
