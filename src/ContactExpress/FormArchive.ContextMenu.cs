/*
 * Context-menu handlers on archiveListView tick or untick each row's check box, either for every
 * row or only for highlighted rows. A menu-opening handler shows two items only while any row is
 * highlighted. The export button's handler (OnExportClicked) builds a ListViewExporter
 * for the list of the page in view, and Dispose releases the designer components.
 */
namespace ContactExpress
{
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using ListViewExport;

	public partial class FormArchive : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ContextMenuOpening(object sender, CancelEventArgs e)
		{
            // Runs every time the menu opens, so visibility follows the current selection; with
            // nothing highlighted, both items stay hidden.
            this.checkSelectedItem.Visible = this.archiveListView.SelectedItems.Count > 0;
            this.uncheckSelectedItem.Visible = this.archiveListView.SelectedItems.Count > 0;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckAllItems(object sender, EventArgs e)
		{
            foreach (ListViewItem item in this.archiveListView.Items)
            {
                item.Checked = true;
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UncheckAllItems(object sender, EventArgs e)
		{
            foreach (ListViewItem item in this.archiveListView.Items)
            {
                item.Checked = false;
            }
        }

		/// <summary>
		/// Acts on Selected (highlighted) rows, not Checked ones: with three rows highlighted, only
		/// those three get ticked and every other row keeps its box as it was.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckSelectedItems(object sender, EventArgs e)
		{
            foreach (ListViewItem item in this.archiveListView.Items)
            {
                if (item.Selected)
                {
                    item.Checked = true;
                }
            }
        }

		/// <summary>
		/// Unticks only highlighted rows and leaves the rest unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UncheckSelectedItems(object sender, EventArgs e)
		{
            foreach (ListViewItem item in this.archiveListView.Items)
            {
                if (item.Selected)
                {
                    item.Checked = false;
                }
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnExportClicked(object sender, EventArgs e)
		{
            // Each page is tested on its own, and the new exporter is not stored.
            if (this.mainTabControl.SelectedTab == this.sentPage)
            {
                new ListViewExporter(this.sentList, false);
            }
            if (this.mainTabControl.SelectedTab == this.failedPage)
            {
                new ListViewExporter(this.failedList, false);
            }
            if (this.mainTabControl.SelectedTab == this.blackListPage)
            {
                new ListViewExporter(this.archiveListView, false);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// The components container may be null when the form holds no components.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
