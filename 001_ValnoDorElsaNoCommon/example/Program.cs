/*
 * Command-line example for NetHelper. With only a URL it prints the page's HTML. With a second
 * argument it turns the semicolon-separated cookie string into cookies for the URL's host, lists
 * them, and then fetches the page sending those cookies.
 */
using System;
using System.Net;
using ValnoDor.ElsaNo.Common;

namespace NetHelperExample
{
    /// <summary>
    /// Usage: NetHelperExample.exe URL ["name1=value1;name2=value2"]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: NetHelperExample.exe URL [\"name1=value1;name2=value2\"]");
                return;
            }
            NetHelper helper = new NetHelper();
            if (args.Length == 1)
            {
                Console.WriteLine(helper.GetWebHtml(args[0]));
                return;
            }
            // The cookie domain is the URL's host, so a malformed URL throws from the Uri
            // constructor before anything is fetched.
            CookieCollection cookies = helper.GetHttpCookie(args[1], new Uri(args[0]).Host);
            foreach (Cookie cookie in cookies)
                Console.WriteLine("cookie: {0} = {1} (domain {2})", cookie.Name, cookie.Value, cookie.Domain);
            Console.WriteLine(helper.GetWebHtml(args[0], cookies));
        }
    }
}
