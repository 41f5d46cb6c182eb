/*
 * Turns an embedded browser into an HTML mail editor and connects the form's controls to it. At
 * start-up SetUpEditor sets the captions, connects LogStore to the mail log database, loads a
 * blank page, puts its document into an editing mode and keeps it in the shared htmlDocument
 * field. It then fills the font lists and loads settings and templates. Every formatting handler
 * afterwards sends one command to that document through ExecuteDocumentCommand and returns focus
 * to the browser, so none of them works until start-up has run. The browse and preview handlers
 * check isShown first, clear isDirty after their command and refresh the menus.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using System.Text.RegularExpressions;
using mshtml;
using EASendMail;
using Org.Mentalis.Files;

namespace htmlmail.csharp
{
    public partial class FormSendMail : Form
    {



        /// Event handlers for FormSendMail

        void SetUpEditor(object sender, EventArgs e)
        {
            // The first twelve captions pass the form's own name and a loaded string to
            // ReadIniValue, while the later ones pass a loaded string alone to ReadIniEntry.
            SetToolStripItemText(MenuFile, ReadIniValue(GetControlName(this), LoadString(9128)));
            SetToolStripItemText(MenuTools, ReadIniValue(GetControlName(this), LoadString(9138)));
            SetToolStripItemText(MenuEdit, ReadIniValue(GetControlName(this), LoadString(9146)));
            SetToolStripItemText(MenuSend, ReadIniValue(GetControlName(this), LoadString(9154)));
            SetToolStripItemText(MenuExit, ReadIniValue(GetControlName(this), LoadString(9162)));
            SetText(LabelSmtpServer, ReadIniValue(GetControlName(this), LoadString(9170)));
            SetText(LabelRecipient, ReadIniValue(GetControlName(this), LoadString(9178)));
            SetText(LabelAttachment, ReadIniValue(GetControlName(this), LoadString(9186)));
            SetText(ButtonUnderline, ReadIniValue(GetControlName(this), LoadString(9194)));
            SetText(ButtonAddAttachment, ReadIniValue(GetControlName(this), LoadString(9204)));
            SetText(ButtonRemoveAttachment, ReadIniValue(GetControlName(this), LoadString(9214)));
            SetText(TabPageGeneral, ReadIniValue(GetControlName(this), LoadString(354)));
            SetToolStripItemText(MenuHelp, ReadIniEntry(LoadString(9224)));
            SetToolStripItemText(MenuView, ReadIniEntry(LoadString(9236)));
            SetColumnHeaderText(ColumnHeaderName, ReadIniEntry(LoadString(9248)));
            SetColumnHeaderText(ColumnHeaderSize, ReadIniEntry(LoadString(9260)));
            SetText(GroupBoxOptions, ReadIniEntry(LoadString(9272)));
            SetText(ButtonLoadDraft, ReadIniEntry(LoadString(9284)));
            SetText(ButtonSaveDraft, ReadIniEntry(LoadString(9296)));
            SetText(ButtonBrowse, ReadIniEntry(LoadString(9308)));
            SetText(ButtonPreview, ReadIniEntry(LoadString(9320)));
            // LogStore is connected here and disconnected again in OnFormClosedDisconnect, so
            // these two calls stay paired.
            try
            {
                ConnectStore(LogStore, LogSource);
            }
            catch (Exception)
            {
                // Without the database the mails are sent without being logged.
            }

            // Missing.Value fills the optional Navigate arguments, which the ActiveX browser takes
            // by reference; a ref argument needs a variable, hence the local.
            object missing = System.Reflection.Missing.Value;

            this.PreviewBrowser.Navigate("about:blank", ref missing,
                ref missing, ref missing, ref missing);

            // The document is read after Navigate and kept in htmlDocument, which every
            // formatting, colour, font and send handler below uses; the as-cast yields null if the
            // object is not an IHTMLDocument2.
            htmlDocument =
                GetBrowserDocument(PreviewBrowser) as mshtml.IHTMLDocument2;
            SetDocumentDesignMode(htmlDocument, LoadString(9358));

            // The font lists are filled before settings and templates are loaded.
            FillFontLists();
            LoadSmtpSettings();
            RefreshTemplates();
        }

        private void OnNavigateComplete(Object sender,
          AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e)

        {
            // The builder holds nothing, so each completed navigation leaves the document body
            // with empty inner HTML.
            System.Text.StringBuilder sb = new 	System.Text.StringBuilder();

            SetElementInnerHtml(GetDocumentBody(htmlDocument), sb.ToString());
        }

        private void OnBoldClicked(object sender, EventArgs e)
        {
            // Each of these three handlers runs one command named by a loaded string, passing
            // false and null as the last two arguments, then returns focus to the browser so the
            // user can keep typing on the same selection.
            ExecuteDocumentCommand(htmlDocument, LoadString(9366), false, null);
            FocusControl(PreviewBrowser);
        }

        private void OnItalicClicked(object sender, EventArgs e)
        {
            ExecuteDocumentCommand(htmlDocument, LoadString(9378), false, null);
            FocusControl(PreviewBrowser);
        }

        private void OnUnderlineClicked(object sender, EventArgs e)
        {
            ExecuteDocumentCommand(htmlDocument, LoadString(9394), false, null);
            FocusControl(PreviewBrowser);
        }

        /// <summary>
        /// Opens the font color dialog and applies the chosen color
        /// to the document
        /// </summary>
        private void ChooseColorAndApply(object sender, EventArgs e)
        {
            // Only an OK result applies a colour; on cancel the document is left alone but focus
            // still returns to the browser.
            if (ShowDialogResult(FontColorDialog) == DialogResult.OK )
            {
                // The format string from LoadString receives the red, green and blue components of
                // the dialog's Color, each from 0 to 255; for example orange gives 255, 165 and 0.
                string colorString = (string)FormatTextArgs(LoadString(9416),
                       GetDialogColor(FontColorDialog).R,
                       GetDialogColor(FontColorDialog).G,
                       GetDialogColor(FontColorDialog).B);

                // The formatted colour text is the value argument, unlike the three handlers
                // above, which pass null.
                ExecuteDocumentCommand(htmlDocument, LoadString(9458), false, colorString);
            }

            FocusControl(PreviewBrowser);
        }

        /// <summary>
        /// Fills the font-name box from a fixed list of loaded strings, and fills the size box with
        /// a leading loaded item followed by the numbers 1 to 6, then selects the first entry of
        /// each.
        /// </summary>
        private void FillFontLists()
        {
            string[] fontNames = new string[] 
            { 
                (string)LoadString(9480), (string)LoadString(9498), (string)LoadString(9522), (string)LoadString(9536),
                (string)LoadString(9564), (string)LoadString(9590), (string)LoadString(9610), (string)LoadString(9632),
                (string)LoadString(9658), (string)LoadString(9686), (string)LoadString(9708), (string)LoadString(9744),
                (string)LoadString(9780), (string)LoadString(9798), (string)LoadString(9830), (string)LoadString(9860),
                (string)LoadString(9876), (string)LoadString(9898), (string)LoadString(9930), (string)LoadString(9970),
                (string)LoadString(10002), (string)LoadString(10030), (string)LoadString(10068), (string)LoadString(10096),
                (string)LoadString(10128), (string)LoadString(10156), (string)LoadString(10186), (string)LoadString(10216),
                (string)LoadString(10254), (string)LoadString(10272), (string)LoadString(10298), (string)LoadString(10338),
                (string)LoadString(10370), (string)LoadString(10404), (string)LoadString(10442), (string)LoadString(10476),
                (string)LoadString(10494), (string)LoadString(10508), (string)LoadString(10528), (string)LoadString(10546),
                (string)LoadString(10590), (string)LoadString(10628), (string)LoadString(10648), (string)LoadString(10696),
                (string)LoadString(10724), (string)LoadString(10752), (string)LoadString(10784), (string)LoadString(10816),
                (string)LoadString(10836), (string)LoadString(10854), (string)LoadString(10872), (string)LoadString(10912),
                (string)LoadString(10940), (string)LoadString(10954), (string)LoadString(10974), (string)LoadString(10992),
                (string)LoadString(11016), (string)LoadString(11052), (string)LoadString(11082), (string)LoadString(11098),
                (string)LoadString(11124), (string)LoadString(11152), (string)LoadString(11202), (string)LoadString(11216),
                (string)LoadString(11240), (string)LoadString(11274), (string)LoadString(11306), (string)LoadString(11348),
                (string)LoadString(11364), (string)LoadString(50), (string)LoadString(11382), (string)LoadString(11400),
                (string)LoadString(11416), (string)LoadString(11452), (string)LoadString(11474), (string)LoadString(11496),
                (string)LoadString(11520), (string)LoadString(11544), (string)LoadString(11568), (string)LoadString(11598),
                (string)LoadString(11618), (string)LoadString(11646), (string)LoadString(11666), (string)LoadString(11684),
                (string)LoadString(11728), (string)LoadString(11752), (string)LoadString(11786), (string)LoadString(11824),
                (string)LoadString(11844), (string)LoadString(11878), (string)LoadString(11892), (string)LoadString(11906),
                (string)LoadString(11922), (string)LoadString(11944), (string)LoadString(11972), (string)LoadString(11988),
                (string)LoadString(12014), (string)LoadString(12046), (string)LoadString(12078), (string)LoadString(12112),
                (string)LoadString(12130), (string)LoadString(12146), (string)LoadString(12162), (string)LoadString(12178),
                (string)LoadString(12198), (string)LoadString(12232), (string)LoadString(12280), (string)LoadString(12320),
                (string)LoadString(12362), (string)LoadString(12408), (string)LoadString(12450), (string)LoadString(12478),
                (string)LoadString(12492), (string)LoadString(12524), (string)LoadString(12542), (string)LoadString(12562),
                (string)LoadString(12582), (string)LoadString(12604), (string)LoadString(12630), (string)LoadString(12656),
                (string)LoadString(12692), (string)LoadString(12740), (string)LoadString(12770), (string)LoadString(12798),
                (string)LoadString(12826), (string)LoadString(12862), (string)LoadString(12898), (string)LoadString(12930),
                (string)LoadString(12964), (string)LoadString(13002), (string)LoadString(13040), (string)LoadString(13066),
                (string)LoadString(13086), (string)LoadString(13106), (string)LoadString(13142), (string)LoadString(13178),
                (string)LoadString(13232), (string)LoadString(13282), (string)LoadString(13332), (string)LoadString(13386),
                (string)LoadString(13436), (string)LoadString(13486), (string)LoadString(13512), (string)LoadString(13558),
                (string)LoadString(13578), (string)LoadString(13598), (string)LoadString(13618), (string)LoadString(13638),
                (string)LoadString(13658), (string)LoadString(13678), (string)LoadString(13698), (string)LoadString(13728)
            };
          
            for (int i = 0; i < fontNames.Length; i++)
            {
                // Entries are added in array order and duplicates are not removed, so the box
                // order matches the array.
                AddComboBoxItem(GetComboBoxItems(ComboBoxFontName), fontNames[i]);
            }
            // The array is never empty, so index 0 always exists here.
            SetListControlSelectedIndex(ComboBoxFontName, 0);

            AddComboBoxItem(GetComboBoxItems(ComboBoxFontSize), LoadString(13756));
            for (int size = 1; size < 7; size++)
            {
                // Sizes are added as int values rather than strings, so the box holds seven items:
                // the loaded item at index 0 and the numbers 1 to 6 at indices 1 to 6.
                AddComboBoxItem(GetComboBoxItems(ComboBoxFontSize), size);
            }
            SetListControlSelectedIndex(ComboBoxFontSize, 0);
        }

        private void OnFontNameChosen(object sender, EventArgs e)
        {
            // The text is read before the selection is reset to index 0; swapping the two steps
            // would send the first list entry instead of the user's choice.
            string fontName = (string)GetControlText(ComboBoxFontName);
            SetListControlSelectedIndex(ComboBoxFontName, 0);
            ExecuteDocumentCommand(htmlDocument, LoadString(13778), false, fontName);
            FocusControl(PreviewBrowser);
        }

        private void OnFontSizeChosen(object sender, EventArgs e)
        {
            // Same order as the font-name handler; for example choosing 4 reads the text "4",
            // resets the box to its first entry, then sends "4" as the command value.
            string fontSize = (string)GetControlText(ComboBoxFontSize);
            SetListControlSelectedIndex(ComboBoxFontSize, 0);
            ExecuteDocumentCommand(htmlDocument, LoadString(13798), false, fontSize);
            FocusControl(PreviewBrowser);
        }

        void OnBrowseClicked(object sender, EventArgs e)
        {
            // Until the window has been shown the subject box is reset and the document is not
            // touched.
            if (!isShown)
            {
                ResetSubjectBox();
                return;
            }

            // Unlike the formatting commands this passes true and 0; isDirty is cleared only after
            // the command is issued, and UpdateMenuItems then refreshes the menus against the
            // cleared flag.
            ExecuteDocumentCommand(htmlDocument, LoadString(13818), true, 0);
            isDirty = false;
            UpdateMenuItems();
            SelectControl(PreviewBrowser);
            FocusControl(PreviewBrowser);
        }

        /// <summary>
        /// Same steps as OnBrowseClicked, differing only in the command string it loads.
        /// </summary>
        void OnPreviewClicked(object sender, EventArgs e)
        {
            if (!isShown)
            {
                ResetSubjectBox();
                return;
            }

            ExecuteDocumentCommand(htmlDocument, LoadString(13844), true, 0);
            isDirty = false;
            UpdateMenuItems();
            SelectControl(PreviewBrowser);
            FocusControl(PreviewBrowser);
        }

        void OnFormShown(object sender, EventArgs e)
        {
            // Sets IsShown to true and does nothing else.
            IsShown = true;
        }

        /// <summary>
        /// Swaps two exact colour spellings in HTML text for fixed replacements and returns the
        /// result; text containing neither comes back unchanged.
        /// </summary>
        private string NormalizeMailText(string tmpHTML)
        {
            
            // The pattern ends in two spaces and the replacement in one, so "color: windowtext  ;"
            // becomes "color: #333333 ;".
            tmpHTML = System.Text.RegularExpressions.Regex.
                Replace(tmpHTML, @"windowtext  ", "#333333 ");
            // Matching is case-sensitive, so "#0000FF " is left as it is; without
            // IgnorePatternWhitespace the '#' is not special in a pattern and matches literally.
            tmpHTML = System.Text.RegularExpressions.Regex.
                Replace(tmpHTML, @"#0000ff ", "#3333FF ");

            
            return tmpHTML;



        }

        void OnSettingsClicked(object sender, EventArgs e)
        {
            // Each click builds a new FormConfigMail and shows it through ShowFormDialog; the menu
            // handler below does exactly the same.
            ShowFormDialog(new ContactExpress.FormConfigMail());
        }

        void OnConfigMenuClicked(object sender, EventArgs e)
        {
            ShowFormDialog(new ContactExpress.FormConfigMail());
        }

        private void OnFormClosedDisconnect(object sender, FormClosedEventArgs e)
        {
          // Disconnects LogStore, undoing the ConnectStore call made at start-up.
          DisconnectStore(LogStore);
        }

        private void OnFormClosingDisableSend(object sender, FormClosingEventArgs e)
        {
           

            // Once the window has been shown the control states are left as they are; otherwise
            // UpdateControlStates(false) runs. The close is not cancelled here, since e.Cancel is
            // never set.
            if (!isShown)
                UpdateControlStates(false);
        }

        private void OnExitClicked(object sender, EventArgs e)
        {
            CloseForm(this);
        }

        /// <summary>
        /// Lists the recipients handed over as lines of address, separator and colour name, each
        /// checked, in its colour, with an empty status.
        /// </summary>
        public void _InitListeMail(ListBox listBox)
        {
            BeginListViewUpdate(ListViewRecipients);
            object enumerator = GetItemsEnumerator(GetListBoxItems(listBox));
            while (MoveEnumeratorNext(enumerator))
            {
                string[] parts = ((string)GetEnumeratorCurrent(enumerator)).Split(new string[] { (string)LoadString(15704) }, StringSplitOptions.None);
                object item = AddListViewItem(GetListViewItems(ListViewRecipients), parts[0], parts[0], string.Empty);
                AddSubItem(GetItemSubItems(item), string.Empty);
                SetListViewItemChecked(item, true);
                SetListViewItemBackColor(item, GetColorFromName(parts[parts.Length - 1]));
            }
            EndListViewUpdate(ListViewRecipients);
        }

        /// <summary>
        /// Reads the SMTP settings that FormConfigMail writes.
        /// </summary>
        private void LoadSmtpSettings()
        {
            IniReader reader = new IniReader((string)ConcatObjects(GetStartupPath(), LoadString(35338)));
            SetIniSection(reader, LoadString(14314));
            smtpServer = (string)ReadIniString(reader, LoadString(1038));
            smtpPort = ReadIniInteger(reader, LoadString(14502));
            useAuth = ReadIniBoolean(reader, LoadString(14366));
            smtpUser = (string)ReadIniString(reader, LoadString(1010));
            smtpPassword = ContactExpress.FormConfigMail.UnprotectPassword((string)ReadIniString(reader, LoadString(14332)));
            useSsl = ReadIniBoolean(reader, LoadString(14410));
            fromAddress = (string)ReadIniString(reader, LoadString(2538));
            delay = ReadIniInteger(reader, LoadString(14470));
            SetText(LabelSmtpServer, ConcatThreeObjects(smtpServer, ":", smtpPort));
        }

        /// <summary>
        /// Lists the saved drafts (the .html files of the template folder).
        /// </summary>
        private void RefreshTemplates()
        {
            ClearItems(GetComboBoxItems(ComboBoxTemplates));
            foreach (FileInfo file in Directory.CreateDirectory(TemplateFolder).GetFiles())
            {
                if (AreStringsEqual(GetFileExtension(file), ".html"))
                    AddComboBoxItem(GetComboBoxItems(ComboBoxTemplates), GetFileSystemName(file));
            }
        }

        private void OnLoadDraftClicked(object sender, EventArgs e)
        {
            string path = Path.Combine(TemplateFolder, (string)GetControlText(ComboBoxTemplates));
            if (FileExists(path))
                SetElementInnerHtml(GetDocumentBody(htmlDocument), File.ReadAllText(path));
        }

        private void OnSaveDraftClicked(object sender, EventArgs e)
        {
            SetDialogFileName(SaveDraftDialog, GetControlText(TextBoxSubject));
            if (ShowDialogResult(SaveDraftDialog) == DialogResult.OK)
            {
                WriteFileText(GetDialogFileName(SaveDraftDialog), GetElementInnerHtml(GetDocumentBody(htmlDocument)), Encoding.UTF8);
                RefreshTemplates();
            }
        }

        private void OnAddAttachmentClicked(object sender, EventArgs e)
        {
            ResetDialog(AttachmentDialog);
            SetMultiselect(AttachmentDialog, true);
            SetCheckFileExists(AttachmentDialog, true);
            SetCheckPathExists(AttachmentDialog, true);
            if (ShowDialogResult(AttachmentDialog) != DialogResult.OK)
                return;
            foreach (string file in (string[])GetSelectedFileNames(AttachmentDialog))
            {
                AddListItem(attachments, file);
                ListViewItem item = ListViewAttachments.Items.Add((string)GetSubstring(file, FindLastIndexOf(file, Path.DirectorySeparatorChar.ToString()) + 1));
                AddSubItem(GetItemSubItems(item), new FileInfo(file).Length.ToString());
            }
        }

        private void OnRemoveAttachmentClicked(object sender, EventArgs e)
        {
            for (int i = ListViewAttachments.Items.Count - 1; i >= 0; i--)
            {
                if (ListViewAttachments.Items[i].Selected)
                {
                    attachments.RemoveAt(i);
                    ListViewAttachments.Items.RemoveAt(i);
                }
            }
        }

        private void ResetSubjectBox()
        {
            ClearTextBox(TextBoxSubject);
        }

        private void UpdateMenuItems()
        {
            RefreshControl(MenuStripMain);
        }

        private void UpdateControlStates(bool enabled)
        {
            MenuSend.Enabled = enabled;
        }

        /// <summary>
        /// Sends the message to every checked recipient on a background thread, one mail at a
        /// time with the configured delay between two mails.
        /// </summary>
        private void OnSendClicked(object sender, EventArgs e)
        {
            LoadSmtpSettings();
            string subject = (string)GetControlText(TextBoxSubject);
            string html = NormalizeMailText((string)GetElementInnerHtml(GetDocumentBody(htmlDocument)));
            ArrayList recipients = new ArrayList();
            foreach (ListViewItem item in ListViewRecipients.Items)
            {
                if (IsListViewItemChecked(item))
                    AddListItem(recipients, GetListViewItemText(item));
            }
            UpdateControlStates(false);
            System.Threading.Thread thread = new System.Threading.Thread(() => SendMails(recipients, subject, html));
            SetThreadIsBackground(thread, true);
            StartThread(thread);
        }

        private void SendMails(ArrayList recipients, string subject, string html)
        {
            for (int i = 0; i < recipients.Count; i++)
            {
                if (i > 0)
                    SleepThread(delay * 1000);
                string recipient = (string)recipients[i];
                string error = null;
                try
                {
                    SmtpMail mail = new SmtpMail { From = fromAddress, To = recipient, Subject = subject };
                    ImportMailHtml(mail, html, GetStartupPath(), ImportHtmlBodyOptions.ImportLocalPictures);
                    foreach (string file in attachments)
                        AddMailAttachment(mail, file);
                    SmtpServer server = new SmtpServer(smtpServer);
                    SetServerPort(server, smtpPort);
                    if (useAuth)
                    {
                        SetServerUser(server, smtpUser);
                        SetServerPassword(server, smtpPassword);
                    }
                    SetServerConnectType(server, useSsl ? SmtpConnectType.ConnectSSLAuto : SmtpConnectType.ConnectTryTLS);
                    new SmtpClient().SendMail(server, mail);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
                bool open = InvokeIfOpen(() => ShowMailResult(recipient, error));
                LogStore.ExecuteStatement("INSERT INTO MailLog (SentDate, Email, Subject, Sender, Server, Status, Error) VALUES (?, ?, ?, ?, ?, ?, ?)",
                    DateTime.Now, recipient, subject, fromAddress, smtpServer, error == null ? "sent" : "failed", error ?? string.Empty);
                if (!open)
                    return;
            }
            InvokeIfOpen(() => UpdateControlStates(true));
        }

        /// <summary>
        /// Runs an action on the window's thread; false once the window has been closed, which
        /// ends the send.
        /// </summary>
        private bool InvokeIfOpen(MethodInvoker action)
        {
            try
            {
                Invoke(action);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows a recipient's result: the time sent on the success colour, or the error on the
        /// failure colour.
        /// </summary>
        private void ShowMailResult(string recipient, string error)
        {
            object items = GetListViewItems(ListViewRecipients);
            object item = GetListViewItemAt(items, FindListViewItemIndexByKey(items, recipient));
            SetSubItemText(GetSubItemAt(GetItemSubItems(item), 1), error ?? DateTime.Now.ToString());
            SetListViewItemBackColor(item, error == null ? GetLightGreenColor() : GetIndianRedColor());
            SetListViewItemToolTip(item, error);
        }



    

    }

}
