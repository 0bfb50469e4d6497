/*
 * Turns a path, a query, a user and optional form fields or a file into a WorkerRequest, then runs
 * it through MonoRail the way the web server would. Dispatch starts the request with the given
 * user through SiteFixture and attaches an application that hands MonoRail the container. It then
 * gets the handler for the request's verb and path, runs it and flushes the response. The Result
 * keeps the HttpContext so tests can read redirects and cookies as well as the body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using Castle.MonoRail.Framework;
using Castle.Windsor;
using SiteAPI;
using SiteAPI.Model;

namespace Enterprise.Tests.Web
{
    /// <summary>
    /// Dispatches a request to the controllers through the MonoRail handler, with the container that
    /// IocContainer.Build() made (the licence check keeps GlobalApplication from handing its own on).
    /// </summary>
    public static class Rails
    {
        /// <summary>
        /// MonoRail takes its container from the request's application instance through
        /// IContainerAccessor, and this one hands on IocContainer.Instance.
        /// </summary>
        private class Application : HttpApplication, IContainerAccessor
        {
            public IWindsorContainer Container { get { return IocContainer.Instance; } }
        }

        public class Result
        {
            public HttpContext Context;
            public string Body;
            public string RedirectLocation { get { return Context.Response.RedirectLocation; } }
            /// <summary>The body with its character references decoded, as a browser shows it.</summary>
            public string Text { get { return HttpUtility.HtmlDecode(Body); } }
        }

        /// <summary>
        /// The leading slash is trimmed because WorkerRequest resolves pages under the application
        /// path "/".
        /// </summary>
        public static Result Get(string path, string query, User user)
        {
            return Dispatch(new WorkerRequest(path.TrimStart('/'), query), user);
        }

        public static Result Post(string path, string query, User user, params string[] fields)
        {
            StringBuilder form = new StringBuilder();
            // Fields come as name and value pairs: "a", "1", "b", "2" become a=1&b=2, with each
            // part URL-encoded. An odd count reaches past the array's end.
            for (int i = 0; i < fields.Length; i += 2)
            {
                form.Append(i == 0 ? "" : "&").Append(HttpUtility.UrlEncode(fields[i])).Append('=').Append(HttpUtility.UrlEncode(fields[i + 1]));
            }
            return Dispatch(new WorkerRequest(path.TrimStart('/'), query, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form.ToString())), user);
        }

        public static Result Upload(string path, User user, string field, string fileName, byte[] content)
        {
            // A fresh GUID in the boundary makes it unlikely to appear in the file bytes.
            string boundary = "----boundary" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            // One part carries the file under the given field and file name, typed as plain bytes
            // whatever the name says.
            byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field + "\"; filename=\"" + fileName
                + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            body.Write(head, 0, head.Length);
            body.Write(content, 0, content.Length);
            body.Write(tail, 0, tail.Length);
            return Dispatch(new WorkerRequest(path.TrimStart('/'), "", "multipart/form-data; boundary=" + boundary, body.ToArray()), user);
        }

        private static Result Dispatch(WorkerRequest request, User user)
        {
            HttpContext context = SiteFixture.BeginRequest(request, user);
            // The application instance must be set before the handler factory runs, because that
            // is where the container is found.
            context.ApplicationInstance = new Application();
            IHttpHandler handler = new MonoRailHttpHandlerFactory().GetHandler(context, request.GetHttpVerbName(), context.Request.Path, null);
            handler.ProcessRequest(context);
            // Flushing writes the response into the request's writer, which Output then reads.
            context.Response.Flush();
            return new Result { Context = context, Body = request.Output };
        }
    }
}
