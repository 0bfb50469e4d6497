/*
 * Builds and sends forum email with System.Web.Mail. The GenericEmail overloads fill in defaults
 * and join recipient arrays, and the last one copies subject, priority, sender and body from an
 * EmailTemplate. That template is looked up by EmailType in a per-language XML file, which
 * LoadEmailTemplates parses and keeps in the ASP.NET cache. GenericEmailFormatter separately
 * replaces bracketed tokens such as [sitename] in a template string. SendEmail applies SMTP
 * settings from SysConfig to one message, while SendEmails walks a list and pauses to respect a
 * connection limit.
 */
namespace DorraRo.Components
{
    using System;
    using System.Collections;

    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    using System.Xml;
    using System.Web;
    using System.Web.Mail;
    using System.IO;
    using System.Web.Caching;


    public class Emails
    {
        public Emails()
        {
        }

        /// <summary>
        /// Returns true only when SmtpMail.Send completes. When SysConfig.UseEmail is off it
        /// returns false without trying, and any exception is written to debug output, logged as
        /// EmailUnableToSend and turned into false, so callers never see it thrown.
        /// </summary>
        public static bool SendEmail(MailMessage m)
        {
            SysConfig sysConfig = Globals.SysConfig();
            if (!sysConfig.UseEmail)
            {
                return false;
            }
            // SmtpServer is static on SmtpMail, so setting it here makes each send use the server
            // currently held in SysConfig.
            SmtpMail.SmtpServer = sysConfig.SMTPServer;
            bool sMTPMastLogin = sysConfig.SMTPMastLogin;
            string sMTPName = sysConfig.SMTPName;
            string sMTPPass = sysConfig.SMTPPass;
            try
            {
                if (sMTPMastLogin)
                {
                    // These CDO configuration fields make the SMTP transport log in with the
                    // configured name and password; the value 1 selects basic authentication.
                    m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
                    m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", sMTPName);
                    m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", sMTPPass);
                }
                SmtpMail.Send(m);
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message + " : " + (e.InnerException != null ? e.InnerException.Message : string.Empty));
                BoardException ex = new BoardException(BoardExceptionType.EmailUnableToSend, e.Message);
                ex.Log();
                return false;
            }
        }

        /// <summary>
        /// Each element must be an EmailTemplate, because foreach casts it and throws
        /// InvalidCastException otherwise. SendEmail's result is ignored, so failed sends also
        /// count toward the limit.
        /// </summary>
        public static void SendEmails(ArrayList emails)
        {
            if (!Globals.SysConfig().UseEmail)
            {
                return;
            }
            int sentCount = 0;
            short smtpServerConnectionLimit = BoardConfiguration.GetConfig().SmtpServerConnectionLimit;
            foreach (EmailTemplate email in emails)
            {
                SendEmail(email);
                // A limit of -1 turns throttling off. Otherwise the calling thread sleeps 15
                // seconds after every N attempts: with a limit of 10 it pauses after the 10th, the
                // 20th and so on. A limit of 0 pauses after every message.
                if ((smtpServerConnectionLimit != -1) && (++sentCount >= smtpServerConnectionLimit))
                {
                    Thread.Sleep(new TimeSpan(0, 0, 0, 15, 0));
                    sentCount = 0;
                }
            }
        }

        private static void SendQueuedEmails()
        {
            SysConfig sysConfig = Globals.SysConfig();
            if (!sysConfig.UseEmail)
            {
                return;
            }
            short smtpServerConnectionLimit = BoardConfiguration.GetConfig().SmtpServerConnectionLimit;
            ArrayList list = new ArrayList();
            ArrayList sentList = new ArrayList();
            int sentCount = 0;
            foreach (EmailTemplate template in list)
            {
                if (SendEmail(template))
                {
                    sentList.Add(template.EmailID);
                }
                if ((smtpServerConnectionLimit != -1) && (++sentCount >= smtpServerConnectionLimit))
                {
                    Thread.Sleep(new TimeSpan(0, 0, 0, 15, 0));
                    sentCount = 0;
                }
            }
        }

        /// <summary>
        /// Writes only Hashtable keys, ArrayList items and string[] elements; any other ICollection
        /// yields an empty string. Hashtable keys come out in the table's enumeration order.
        /// </summary>
        public static string ToDelimitedString(ICollection collection, string delimiter)
        {
            StringBuilder builder = new StringBuilder();
            if (collection is Hashtable)
            {
                foreach (object key in ((Hashtable)collection).Keys)
                {
                    builder.Append(key.ToString() + delimiter);
                }
            }
            if (collection is ArrayList)
            {
                foreach (object item in (ArrayList)collection)
                {
                    builder.Append(item.ToString() + delimiter);
                }
            }
            if (collection is string[])
            {
                foreach (string text in (string[])collection)
                {
                    builder.Append(text + delimiter);
                }
            }
            // Each item is followed by the delimiter, and TrimEnd removes every trailing copy of
            // it. So {"a","b"} with "," becomes "a,b," and then "a,b", while {"a",""} also ends as
            // "a". Convert.ToChar needs a delimiter of exactly one character and throws otherwise.
            return builder.ToString().TrimEnd(new char[] { Convert.ToChar(delimiter) });
        }

        public static MailMessage GenericEmail(EmailType emailType, User user)
        {
            return GenericEmail(emailType, user, "", "", true, true);
        }

        public static MailMessage GenericEmail(EmailType emailType, User user, bool html)
        {
            return GenericEmail(emailType, user, "", "", true, html);
        }

        /// <summary>
        /// Null arrays become empty Cc and Bcc strings; otherwise their entries are joined with
        /// commas before the string overload runs.
        /// </summary>
        public static MailMessage GenericEmail(EmailType emailType, User user, string[] cc, string[] bcc, bool sendToUser, bool html)
        {
            string cc2 = "";
            string bcc2 = "";
            if (cc != null)
            {
                cc2 = ToDelimitedString(cc, ",");
            }
            if (bcc != null)
            {
                bcc2 = ToDelimitedString(bcc, ",");
            }
            return GenericEmail(emailType, user, cc2, bcc2, sendToUser, html);
        }

        public static MailMessage GenericEmail(EmailType emailType, User user, string cc, string bcc, bool sendToUser, bool html)
        {
            return GenericEmail(emailType, user.Email, cc, bcc, sendToUser, html);
        }

        public static MailMessage GenericEmail(EmailType emailType, string To)
        {
            return GenericEmail(emailType, To, true);
        }

        public static MailMessage GenericEmail(EmailType emailType, string[] To, bool html)
        {
            string toField = "";
            if (To != null)
            {
                toField = ToDelimitedString(To, ",");
            }
            return GenericEmail(emailType, toField, "", "", true, html);
        }

        public static MailMessage GenericEmail(EmailType emailType, string To, bool html)
        {
            return GenericEmail(emailType, To, "", "", true, html);
        }

        /// <summary>
        /// Always returns a MailMessage. The template comes from the DefaultLanguage table, or from
        /// ZH-CN when that table is null or lacks this EmailType. If ZH-CN lacks it too, the lookup
        /// yields null and reading Subject throws. The error is then logged, and the message keeps
        /// only the fields set before the failure. Body tokens are not replaced here.
        /// </summary>
        public static MailMessage GenericEmail(EmailType emailType, string To, string cc, string bcc, bool sendToUser, bool html)
        {
            MailMessage email = new MailMessage();
            try
            {
                Hashtable hashtable = null;
                //获取当前选择的语言
                hashtable = LoadEmailTemplates(Globals.SysConfig().DefaultLanguage);
                //如果当前没有邮件模板，则使用ZH-CN邮件模板
                if (hashtable == null || !hashtable.ContainsKey(emailType))
                    hashtable = LoadEmailTemplates("ZH-CN");
                email.Subject = ((EmailTemplate)hashtable[emailType]).Subject;
                email.Priority = ((EmailTemplate)hashtable[emailType]).Priority;
                email.From = ((EmailTemplate)hashtable[emailType]).From;
                email.Body = ((EmailTemplate)hashtable[emailType]).Body;
                if (html)
                {
                    email.BodyFormat = MailFormat.Html;
                    // Newlines become <br /> and links become anchors; the result is then trimmed
                    // and wrapped in html and body tags. Without html the body stays plain text.
                    email.Body = "<html><body>" + FormatPlainTextAsHtml(email.Body).Trim() + "</body></html>";
                }
                if (sendToUser)
                {
                    email.To = To;
                }
                else
                {
                    // With sendToUser false the To field is left empty, so only the Cc and Bcc
                    // addresses are set.
                    email.To = "";
                }
                email.Cc = cc;
                email.Bcc = bcc;
            }
            catch (Exception e)
            {
                BoardException ex = new BoardException(BoardExceptionType.EmailUnableToSend, "Error when trying to send GenericEmail", e);
                ex.Log();
            }
            return email;
        }

        private static string FormatPlainTextAsHtml(string stringToFormat)
        {
            if ((stringToFormat == null) || (stringToFormat == string.Empty))
            {
                return "";
            }
            stringToFormat = Regex.Replace(stringToFormat, "\n", "<br />", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"(http|ftp|https):\/\/[\w]+(.[\w]+)([\w\-\.,@?^=%&:/~\+#\$]*[\w\-\@?^=%&/~\+#])?", "<a href=\"$0\">$0</a>", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            return stringToFormat;
        }

        public static string GenericEmailFormatterForPassword(string stringToFormat, User user, string NewPassword, string Answer)
        {
            return GenericEmailFormatter(stringToFormat, user, NewPassword, Answer, "", "", "");
        }

        public static string GenericEmailFormatterForRoleName(string stringToFormat, string Subject, string Body, string RoleName)
        {
            return GenericEmailFormatter(stringToFormat, null, "", "", Subject, Body, RoleName);
        }


        public static string GenericEmailFormatter(string stringToFormat, User user, string NewPassword, string Answer, string Subject, string Body, string RoleName)
        {
            DateTime now = DateTime.Now;
            SysConfig sysConfig = Globals.SysConfig();
            BoardContext context = BoardContext.Current;
            string administratorEmail = sysConfig.AdministratorEmail;
            stringToFormat = Regex.Replace(stringToFormat, @"\[timesent\]", now.ToString(), RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[sitename\]", sysConfig.BBSName, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[loginurl\]", @"http://" + context.Context.Request.Url.Host + Globals.Path + "/login.aspx", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[websiteurl\]", @"http://" + context.Context.Request.Url.Host + Globals.Path, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[adminemail\]", administratorEmail, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[passwordchange\]", @"http://" + context.Context.Request.Url.Host + Globals.Path + "/User/ChangePassword.aspx", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[RoleName\]", RoleName, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[Subject\]", Subject, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[PostBody\]", Body, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            stringToFormat = Regex.Replace(stringToFormat, @"\[adminemailfrom\]", administratorEmail, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (user != null)
            {
                stringToFormat = Regex.Replace(stringToFormat, @"\[username\]", user.UserName, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                stringToFormat = Regex.Replace(stringToFormat, @"\[email\]", user.Email, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                stringToFormat = Regex.Replace(stringToFormat, @"\[Question\]", user.Question, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                if (NewPassword != "")
                {
                    stringToFormat = Regex.Replace(stringToFormat, @"\[password\]", NewPassword, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    stringToFormat = Regex.Replace(stringToFormat, @"\[Answer\]", Answer, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                }
            }
            // Every URL in the finished text is wrapped in an HTML anchor, including the login,
            // site and password-change links inserted above.
            stringToFormat = Regex.Replace(stringToFormat, @"(http|ftp|https):\/\/[\w]+(.[\w]+)([\w\-\.,@?^=%&:/~\+#]*[\w\-\@?^=%&/~\+#])?", "<a href=\"$0\">$0</a>", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            return stringToFormat;
        }

        /// <summary>
        /// Returns the cached table for the language and builds it on a miss. Each email element of
        /// Email_&lt;language&gt;.xml under Globals.FilesPath/Languages/Emails becomes an
        /// EmailTemplate keyed by EmailType. A duplicate EmailType makes Hashtable.Add throw, and
        /// that exception leaves this method.
        /// </summary>
        private static Hashtable LoadEmailTemplates(string language)
        {
            FileInfo info = null;
            String cachekey = "emailTemplates-" + language;
            if (HttpRuntime.Cache[cachekey] == null)
            {
                Hashtable hashtable = new Hashtable();
                XmlDocument document = new XmlDocument();
                try
                {
                    string fileName = System.Web.HttpContext.Current.Request.PhysicalApplicationPath + Globals.FilesPath + "/Languages/Emails/Email_" + language + ".xml";

                    info = new FileInfo(fileName);
                    // The stream is closed even when the template file does not load.
                    using (FileStream inStream = info.OpenRead())
                    {
                        document.Load(inStream);
                    }
                }
                catch (Exception exception)
                {
                    // A missing or malformed file is only logged. The empty document then adds no
                    // templates, so an empty table is cached and GenericEmail falls back to ZH-CN.
                    BoardException boardException = new BoardException(BoardExceptionType.EmailTemplateNoFound, "No email templates found for language: " + language + exception.Message);
                    boardException.Log();
                }
                foreach (XmlNode node in document.GetElementsByTagName("email"))
                {
                    EmailTemplate template = new EmailTemplate(node);
                    hashtable.Add(template.EmailType, template);
                }
                // With this absolute two-minute expiry, edits to a template file take effect
                // within two minutes. The check and the insert are not locked together, so
                // concurrent misses each build a table and the later Insert replaces the earlier
                // one.
                HttpRuntime.Cache.Insert(cachekey, hashtable, null, DateTime.Now.AddMinutes(2d), System.Web.Caching.Cache.NoSlidingExpiration);

            }
            // The cache is read again instead of returning the local table. An entry evicted in
            // between therefore yields null, which GenericEmail treats as a missing table.
            return (Hashtable)(HttpRuntime.Cache[cachekey]);
        }

        public static ArrayList EmailsInQueue()
        {
            return null;
        }

        private static void EnqueueEmail(MailMessage email)
        {
            if (email.To.Trim().Length > 0)
            {
            }
        }
    }
}
