/*
 * Sends a real mail through the mailing window to a local SMTP server, then checks the delivered
 * message, the recipient's colour and the mail log. Send stores the server settings through the
 * settings window and loads one recipient into FormSendMail. It then clicks Send and pumps
 * messages until the send menu is enabled again. The delivery test starts aiosmtpd on a free port
 * and kills it afterwards; the failure test sends to a free port with no server behind it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Collections;
using ContactExpress;
using htmlmail.csharp;
using Xunit;

namespace ContactExpress.Tests
{
    public class MailingTests
    {
        [Fact]
        public void SendingDeliversTheMailToTheSmtpServerAndLogsIt()
        {
            // A fresh SQLite file, so the log count below sees only this test's mail.
            OleDbStore.DataSource = "=;Driver=SQLite3;Database=" + Path.GetTempFileName() + ";Source=";
            string maildir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string attachment = Path.Combine(Path.GetTempPath(), "notes.txt");
            File.WriteAllText(attachment, "attached text");
            int port = FreePort();
            // Debian's aiosmtpd keeps each mail it receives as a file of a maildir.
            using (Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m aiosmtpd -n -l 127.0.0.1:" + port + " -c aiosmtpd.handlers.Mailbox " + maildir) { UseShellExecute = false }))
            {
                try
                {
                    // Waits until the server accepts connections before the window tries to send.
                    WaitForPort(port);
                    ListViewItem item = Send(port, "ann@example.org", "Spring news", "<p>Hello <b>Ann</b></p>", attachment);
                    // LightGreen marks a delivered recipient; IndianRed marks a failed one in the
                    // next test.
                    Assert.Equal(Color.LightGreen, item.BackColor);
                }
                finally
                {
                    // Killed in finally, so the server stops even when the send or the colour
                    // assertion fails.
                    server.Kill();
                }
            }
            // The mail is read from the first file in the maildir's new folder, after the server
            // has been stopped.
            string mail = File.ReadAllText(Directory.GetFiles(Path.Combine(maildir, "new"))[0]);
            Assert.Contains("Subject: Spring news", mail);
            Assert.Contains("To: ann@example.org", mail);
            Assert.Contains("From: news@example.org", mail);
            Assert.Contains("text/html", mail);
            // Body and attachment are Base64 encoded in the message, so their encoded forms are
            // what the test searches for.
            Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("<p>Hello <b>Ann</b></p>")), mail);
            Assert.Contains("notes.txt", mail);
            Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(attachment)), mail);
            var log = new OleDbStore();
            log.Connect(OleDbStore.DataSource);
            // Exactly one log row records the mail as sent to this address with this subject.
            Assert.Equal(1, log.CountRows("SELECT * FROM MailLog WHERE Email = ? AND Subject = ? AND Status = 'sent'", "ann@example.org", "Spring news"));
        }

        [Fact]
        public void AFailingServerMarksTheRecipientAsFailed()
        {
            ListViewItem item = Send(FreePort(), "bob@example.org", "Spring news", "<p>Hello</p>", null);
            Assert.Equal(Color.IndianRed, item.BackColor);
            // The failed recipient carries an error text in its tooltip.
            Assert.NotEqual(string.Empty, item.ToolTipText);
        }

        /// <summary>
        /// Sets the SMTP server in the settings window, as on a first run, then sends from the
        /// mailing window to one recipient and waits for its result.
        /// </summary>
        private static ListViewItem Send(int port, string recipient, string subject, string html, string attachment)
        {
            // The settings file, string 35338 under the start-up folder, is removed first so the
            // window starts as on a first run.
            File.Delete(Application.StartupPath + Lookup.StringResources.GetString(35338));
            using (var settings = new FormConfigMail())
            {
                settings.Show();
                Field<TextBox>(settings, "txtSmtpServer").Text = "127.0.0.1";
                Field<NumericUpDown>(settings, "nudPort").Value = port;
                Field<TextBox>(settings, "txtFEmail").Text = "news@example.org";
                Field<ComboBox>(settings, "cmbDelay").SelectedIndex = 0;
                Field<TextBox>(settings, "txtPassword").Text = "s3cret";
                // The values are typed and the window is closed; the check below then reads the
                // file that was written.
                settings.Close();
            }
            // The password is not kept as plain text, yet the mailing window reads it back.
            Assert.DoesNotContain("s3cret", File.ReadAllText(Application.StartupPath + Lookup.StringResources.GetString(35338)));
            var list = new ListBox();
            // The recipient line is the address, then string 15704, then a colour name.
            list.Items.Add(recipient + Lookup.StringResources.GetString(15704) + "GhostWhite");
            var form = new FormSendMail(false);
            form._InitListeMail(list);
            form.Show();
            // The password read back into the mailing window matches what was typed, although the
            // file never held it as plain text.
            Assert.Equal("s3cret", Field<string>(form, "smtpPassword"));
            form.TextBoxSubject.Text = subject;
            form.htmlDocument.body.innerHTML = html;
            if (attachment != null)
                form.attachments.Add(attachment);
            Field<ToolStripMenuItem>(form, "MenuSend").PerformClick();
            ListViewItem item = form.ListViewRecipients.Items[0];
            // Send is enabled again once the mail is sent and logged.
            for (int i = 0; i < 600 && !Field<ToolStripMenuItem>(form, "MenuSend").Enabled; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            form.Close();
            // The item was taken before the form closed; its colour and tooltip were set during
            // the send.
            return item;
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>
        /// A free port the settings window accepts (it allows up to 9999).
        /// </summary>
        private static int FreePort()
        {
            var random = new Random();
            while (true)
            {
                // Ports are picked from 2000 to 9998, since the upper bound of Next is exclusive,
                // which keeps them within the window's 9999 limit.
                var listener = new TcpListener(IPAddress.Loopback, random.Next(2000, 9999));
                try
                {
                    // Start throws SocketException when the port is taken, and the loop then tries
                    // another; a successful start is stopped at once and its port is returned.
                    listener.Start();
                    listener.Stop();
                    return ((IPEndPoint)listener.LocalEndpoint).Port;
                }
                catch (SocketException)
                {
                }
            }
        }

        private static void WaitForPort(int port)
        {
            // Makes up to 100 attempts, 100 ms apart, and returns without error after the last;
            // the send that follows then shows whether the server came up.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
