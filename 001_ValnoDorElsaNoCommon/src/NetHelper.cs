/*
 * Turns a "name=value;..." cookie string into a CookieCollection for one domain, and fetches a
 * page's text with a web request. One fetch takes an encoding (UTF-8 when none is given) and a
 * ten-second timeout. The other sends a set of cookies and reads the reply in the system default
 * encoding. Both fetches catch every exception and return an empty string, so a failed request
 * looks the same as an empty page.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace ValnoDor.ElsaNo.Common
{
    /// <summary>
    /// Providing services of common network operations
    /// </summary>
    public class NetHelper
    {
        /// <summary>
        /// Convert Cookie from string to CookieCollection
        /// </summary>
        /// <param name="cookieStr">format is name1=value1;name2=value2</param>
        /// <param name="domain"></param>
        /// <returns></returns>
        public CookieCollection GetHttpCookie(string cookieStr, string domain)
        {
            CookieCollection collection = new CookieCollection();
            string[] arrCookie = cookieStr.Split(';');
            foreach (var item in arrCookie)
            {
                // Only the first '=' splits name from value, so a value may itself contain '=';
                // parts with no '=' are skipped.
                string[] arrCookieKV = item.Split(new char[] { '=' }, 2);
                if (arrCookieKV.Length < 2)
                    continue;
                string value = arrCookieKV[1].Trim();
                // A value that contains a comma is wrapped in double quotes, because Cookie
                // rejects unquoted commas in values; for example "a=1,2" gives the value
                // "\"1,2\"".
                if (value.IndexOf(",") >= 0)
                    value = string.Format("\"{0}\"", value);
                // Name and value are trimmed so the space after each ';' stays out of the name,
                // and the path is left empty.
                collection.Add(new Cookie(arrCookieKV[0].Trim(), value, "", domain));
            }
            return collection;
        }

        public string GetWebHtml(string url)
        {
            return GetWebHtml(url, Encoding.UTF8);
        }

        public string GetWebHtml(string url, Encoding coding)
        {
            WebResponse wResponse = null;
            Stream s = null;
            StreamReader sr = null;
            try
            {
                WebRequest wRequest = WebRequest.Create(url);
                // The timeout is in milliseconds, so 10000 means ten seconds.
                wRequest.Timeout = 10000;
                wResponse = wRequest.GetResponse();
                s = wResponse.GetResponseStream();
                sr = new StreamReader(s, coding);

                return sr.ReadToEnd();
            }
            catch
            {
                return string.Empty;
            }
            finally
            {
                // Each object is checked for null because an exception may leave the later ones
                // unassigned; they close in the reverse of the order they were opened.
                if (sr != null)
                    sr.Close();
                if (s != null)
                    s.Close();
                if (wResponse != null)
                    wResponse.Close();
            }
        }


        /// <summary>
        /// 提供Cookie获取Html源代码
        /// </summary>
        /// <param name="URL">传递URL, 例如:http://www.google.com.hk/ </param>
        /// <param name="cookie">传递CookieCollection集合</param>
        /// <returns>返回HTML字符串</returns>
        public string GetWebHtml(string URL, CookieCollection cookie)
        {
            string getHtml;
            try
            {
                //新建一个WebRequest对象,请求相应的网页
                HttpWebRequest aWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                // Each call makes a fresh container, so cookies from earlier calls are not carried
                // over; the cookies need a domain, which GetHttpCookie supplies.
                aWebRequest.CookieContainer = new CookieContainer();
                aWebRequest.CookieContainer.Add(cookie);     //设置请求相应网页的cookie
                HttpWebResponse aWebRespond = (HttpWebResponse)aWebRequest.GetResponse();  //获得响应
                // This overload reads with Encoding.Default, not UTF-8, and sets no explicit
                // timeout.
                StreamReader sr = new StreamReader(aWebRespond.GetResponseStream(), Encoding.Default);
                getHtml = sr.ReadToEnd();
                sr.Close();
                aWebRespond.Close();
            }
            catch (Exception)
            {
                // Any failure, including a failed cast to HttpWebRequest or a rejected cookie,
                // yields an empty string.
                getHtml = "";
            }
            return getHtml;
        }
    }
}
