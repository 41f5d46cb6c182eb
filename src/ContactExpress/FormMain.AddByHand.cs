/*
 * Adds e-mail addresses typed into a modal dialog to the results list. ImportEmailsToList clears
 * the shared EMail_Ajout_Manuel collection, shows FormAjoutEmail, then reads whatever that
 * collection holds, so the dialog must fill it before closing. Each address becomes a checked,
 * light-green row at the top, after which layout, counters and menus are refreshed. OpenHelp
 * starts a file under the application folder, and Dispose releases designer components.
 */
#region

using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ComponentOwl.BetterListView;

#endregion
namespace ContactExpress
{
    public partial class FormMain : Form
    {
        private void ImportEmailsToList(object sender, EventArgs e)
        {
            EMail_Ajout_Manuel.Clear();
            // ShowDialog blocks, so the collection is read only after the dialog closes. The
            // dialog is disposed then: left to the finalizer, its WebBrowser breaks the next one
            // created under Mono.
            using (FormAjoutEmail form = new FormAjoutEmail())
                form.ShowDialog();
            menuStrip.Enabled = false;
            // With nothing entered, menuStrip is re-enabled and the list is left untouched.
            if (EMail_Ajout_Manuel.Count == 0)
            {
                menuStrip.Enabled = true;
                return;
            }
            // Stays true only while rows are being inserted; it is reset near the end.
            hasManualEmails = true;
            StringEnumerator Listz;
            Listz = EMail_Ajout_Manuel.GetEnumerator();
            try
            {
                while (Listz.MoveNext())
                {
                    string z;
                    z = Listz.Current;
                    var _with1 = new BetterListViewItem();

                    _with1.SubItems[0].Text = z;
                    _with1.BackColor = Color.LightGreen;
                    _with1.ForeColor = Color.Black;
                    _with1.SubItems.Add(LookupByIndex(15442));
                    _with1.SubItems.Add("");
                    _with1.SubItems.Add(LookupByIndex(42000));
                    _with1.SubItems.Add(LookupByIndex(22826));
                    _with1.Checked = true;
                    // Inserting each row at index 0 reverses entry order: entering a then b puts b
                    // above a.
                    listViewEmail.Items.Insert(0, _with1);
                }
            }

            finally
            {
                var y = Listz as IDisposable;
                if (y != null)
                {
                    y.Dispose();
                }
            }
            menuStrip.Enabled = true;
            // Sizes the list to fill bottomPanel2 below listPanel, with its top shifted by
            // scrollOffset.
            listViewEmail.Height = bottomPanel2.Height - listPanel.Height;
            listViewEmail.Top = scrollOffset + listPanel.Height;
            UpdateCounters();
            UpdateControlStates();
            if (listViewEmail.Items.Count == 0)
            {
                buttonOptions.Enabled = false;
            }
            else
            {
                buttonOptions.Enabled = true;
            }
            listPanel.Visible = true;
            hasManualEmails = false;
            checkBoxBoldMatches.Checked = true;
            importMenuItem2.Visible = true;
            exportMenuItem.Visible = true;
        }
        private void OpenHelp(object sender, EventArgs e)
        {
            try
            {
                // Any exception from starting the process is caught and dropped, so the handler
                // returns without a message.
                Process.Start(Application.StartupPath + LookupByIndex(42142));
            }
            catch
            {
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is null when the form holds no designer components.
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
