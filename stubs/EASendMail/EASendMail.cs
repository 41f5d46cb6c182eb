/*
 * Stand-in for EASendMail, a commercial SMTP library that no registry serves. It keeps the members
 * the program calls (SmtpMail, SmtpServer, SmtpClient with its nested event delegates,
 * SmtpConnectType, ImportHtmlBodyOptions) and hands the real sending on to System.Net.Mail:
 * the HTML body, the attachments and the extra headers.
 * System.Net.Mail has no implicit SSL (port 465), so every SSL connect type uses STARTTLS.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace EASendMail
{
    public enum SmtpConnectType { ConnectNormal, ConnectSSLAuto, ConnectSTARTTLS, ConnectDirectSSL, ConnectTryTLS }

    [Flags]
    public enum ImportHtmlBodyOptions { NoOptions = 0, ImportLocalPictures = 1, ImportHttpPictures = 2, ImportCss = 4, ErrorThrowException = 8 }

    public class HeaderCollection : NameValueCollection
    {
    }

    public class Attachment
    {
        public Attachment(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }

    public class SmtpServer
    {
        public SmtpServer(string server)
        {
            Server = server;
        }

        public string Server { get; set; }
        public int Port { get; set; } = 25;
        public string User { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public SmtpConnectType ConnectType { get; set; }
        public string HeloDomain { get; set; } = Dns.GetHostName();
    }

    public class SmtpMail
    {
        private readonly List<Attachment> attachments = new List<Attachment>();

        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; } = string.Empty;
        public string Charset { get; set; } = "utf-8";
        public string HtmlBody { get; set; } = string.Empty;
        public HeaderCollection Headers { get; } = new HeaderCollection();

        /// <summary>
        /// Takes html as the body. Its pictures stay the links the HTML gives: Mono's
        /// System.Net.Mail drops inline parts that sit beside attachments.
        /// </summary>
        public void ImportHtml(string html, string basePath, ImportHtmlBodyOptions options)
        {
            HtmlBody = html;
        }

        public Attachment AddAttachment(string fileName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException(fileName);
            var attachment = new Attachment(fileName);
            attachments.Add(attachment);
            return attachment;
        }

        internal MailMessage ToMessage()
        {
            var message = new MailMessage(From, To) { Subject = Subject, Body = HtmlBody, IsBodyHtml = true };
            message.SubjectEncoding = message.BodyEncoding = string.Equals(Charset, "utf-8", StringComparison.OrdinalIgnoreCase) ? new UTF8Encoding(false) : Encoding.GetEncoding(Charset);
            foreach (var attachment in attachments) message.Attachments.Add(new System.Net.Mail.Attachment(attachment.FileName));
            message.Headers.Add(Headers);
            return message;
        }
    }

    public class SmtpClient
    {
        public delegate void OnIdleEventHandler(object sender, ref bool cancel);
        public delegate void OnAuthorizedEventHandler(object sender, ref bool cancel);
        public delegate void OnConnectedEventHandler(object sender, ref bool cancel);
        public delegate void OnSecuringEventHandler(object sender, ref bool cancel);
        public delegate void OnSendingDataStreamEventHandler(object sender, int sent, int total, ref bool cancel);

        public event OnIdleEventHandler OnIdle;
        public event OnAuthorizedEventHandler OnAuthorized;
        public event OnConnectedEventHandler OnConnected;
        public event OnSecuringEventHandler OnSecuring;
        public event OnSendingDataStreamEventHandler OnSendingDataStream;

        /// <summary>
        /// Sends the mail through the server; an event handler that sets cancel stops the send.
        /// </summary>
        public void SendMail(SmtpServer server, SmtpMail mail)
        {
            bool cancel = false;
            bool ssl = server.ConnectType != SmtpConnectType.ConnectNormal && server.ConnectType != SmtpConnectType.ConnectTryTLS;
            using (var message = mail.ToMessage())
            using (var client = new System.Net.Mail.SmtpClient(server.Server, server.Port) { EnableSsl = ssl })
            {
                if (server.User.Length != 0) client.Credentials = new NetworkCredential(server.User, server.Password);
                OnConnected?.Invoke(this, ref cancel);
                if (ssl) OnSecuring?.Invoke(this, ref cancel);
                if (server.User.Length != 0) OnAuthorized?.Invoke(this, ref cancel);
                OnSendingDataStream?.Invoke(this, 0, 0, ref cancel);
                if (cancel) throw new OperationCanceledException();
                client.Send(message);
                OnIdle?.Invoke(this, ref cancel);
            }
        }
    }
}
