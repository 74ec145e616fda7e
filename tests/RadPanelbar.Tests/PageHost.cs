using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using Telerik.WebControls;
using Xunit;

// One shared site and a WinForms dialog: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RadPanelbar.Tests
{
    /// <summary>
    /// Runs pages of a site folder through the ASP.NET runtime in its own application domain.
    /// </summary>
    public class PageHost : MarshalByRefObject
    {
        private static PageHost _host;
        private static string _site;

        /// <summary>
        /// Writes the page into the shared site and returns what a GET, or a POST of the form
        /// fields, renders.
        /// </summary>
        public static string Request(string name, string markup, string postBody = null)
        {
            if (markup != null)
            {
                File.WriteAllText(Path.Combine(Site, name), markup);
            }
            return _host.Process(name, postBody);
        }

        /// <summary>
        /// The site folder, made with its bin and its site map on first use.
        /// </summary>
        public static string Site
        {
            get
            {
                if (_host == null)
                {
                    Start();
                }
                return _site;
            }
        }

        private static void Start()
        {
            _site = Path.Combine(Path.GetTempPath(), "panelbar-site-" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(_site, "bin");
            Directory.CreateDirectory(bin);
            foreach (string dll in new[] { typeof(PageHost).Assembly.Location, typeof(Telerik.WebControls.RadPanelbar).Assembly.Location, typeof(Xunit.Assert).Assembly.Location })
            {
                File.Copy(dll, Path.Combine(bin, Path.GetFileName(dll)));
            }
            File.WriteAllText(Path.Combine(_site, "Web.sitemap"), @"<siteMap xmlns=""http://schemas.microsoft.com/AspNet/SiteMap-File-1.0"">
  <siteMapNode url=""~/Home.aspx"" title=""Home"">
    <siteMapNode url=""~/Products.aspx"" title=""Products"">
      <siteMapNode url=""~/SiteMapBound.aspx"" title=""Current"" />
    </siteMapNode>
    <siteMapNode url=""~/About.aspx"" title=""About"" />
  </siteMapNode>
</siteMap>");
            _host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", _site);
        }

        /// <summary>
        /// The items as "text(children)" in Items order.
        /// </summary>
        public static string Shape(RadPanelItemCollection items)
        {
            return string.Join(" ", items.Cast<RadPanelItem>().Select(item => item.Text + (item.Items.Count > 0 ? "(" + Shape(item.Items) + ")" : "")));
        }

        /// <summary>
        /// The rendered items of the panelbar with ID Bar as text: "(A B(C))" nests, and a mark
        /// before a text says the item is selected (*), expanded (+) or disabled (-).
        /// </summary>
        public static string Shape(string html)
        {
            string bar = Regex.Match(html, "<div id=\"Bar\".*?(?=<div id=|<script|</form>)", RegexOptions.Singleline).Value;
            bar = Regex.Replace(bar, "<li class=\"item([^\"]*)\">", match => " " + match.Groups[1].Value.Replace(" selected", "*").Replace(" expanded", "+").Replace(" disabled", "-"));
            bar = Regex.Replace(Regex.Replace(bar, "<ul[^>]*>", "(").Replace("</ul>", ")"), "<[^>]*>", "");
            return Regex.Replace(bar, "\\s+", " ").Replace("( ", "(").Trim();
        }

        /// <summary>
        /// Calls the static method of the test class inside a page's Load, with the page; its
        /// failure becomes the test's.
        /// </summary>
        public static void RunInPage(Type type, string method)
        {
            Request("Run.aspx", "<%@ Page Language=\"C#\" Inherits=\"RadPanelbar.Tests.RunPage\" %>");
            string result = _host.Process("Run.aspx", null, "type=" + HttpUtility.UrlEncode(type.AssemblyQualifiedName) + "&method=" + method);
            Assert.True(result == "OK", result);
        }

        public string Process(string page, string postBody, string query = "")
        {
            StringWriter writer = new StringWriter();
            HttpRuntime.ProcessRequest(postBody == null ? new SimpleWorkerRequest(page, query, writer) : new PostRequest(page, postBody, writer));
            return writer.ToString();
        }

        /// <summary>
        /// The body of a postback from the rendered page: its hidden fields and the event target.
        /// </summary>
        public static string PostBackBody(string html, string target, string argument)
        {
            StringBuilder body = new StringBuilder();
            foreach (Match field in Regex.Matches(html, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
            {
                if (field.Groups[1].Value != "__EVENTTARGET" && field.Groups[1].Value != "__EVENTARGUMENT")
                {
                    body.Append(field.Groups[1].Value).Append('=').Append(HttpUtility.UrlEncode(HttpUtility.HtmlDecode(field.Groups[2].Value))).Append('&');
                }
            }
            return body.Append("__EVENTTARGET=").Append(HttpUtility.UrlEncode(target)).Append("&__EVENTARGUMENT=").Append(HttpUtility.UrlEncode(argument)).ToString();
        }

        private class PostRequest : SimpleWorkerRequest
        {
            private readonly byte[] _body;

            public PostRequest(string page, string body, TextWriter output) : base(page, "", output)
            {
                _body = Encoding.UTF8.GetBytes(body);
            }

            public override string GetHttpVerbName()
            {
                return "POST";
            }

            public override byte[] GetPreloadedEntityBody()
            {
                return _body;
            }

            public override bool IsEntireEntityBodyIsPreloaded()
            {
                return true;
            }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderContentType)
                {
                    return "application/x-www-form-urlencoded";
                }
                if (index == HeaderContentLength)
                {
                    return _body.Length.ToString();
                }
                return base.GetKnownRequestHeader(index);
            }
        }
    }

    /// <summary>
    /// Page that runs a test method, named in its query, inside its Load.
    /// </summary>
    public class RunPage : Page
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Type.GetType(Request.QueryString["type"]).GetMethod(Request.QueryString["method"], BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { this });
                Response.Write("OK");
            }
            catch (TargetInvocationException error)
            {
                Response.Write(error.InnerException.ToString());
            }
            Response.End();
        }
    }
}
