/*
 * Static helpers that each take a control or component typed as object, cast it to its concrete
 * Windows Forms, BetterListView or AGauge type, and then set one property, read one value or
 * subscribe one event handler. Together they carry out the window's setup: list views and their
 * column headers, flat buttons, labels, panels, the gauge's arc, needle and scale, the form's own
 * settings and handler wiring, and finally the EndInit, ResumeLayout and PerformLayout steps. No
 * state is kept between calls, and each call touches only the object passed in. A wrong argument
 * type fails at the cast with InvalidCastException, and a null target fails with
 * NullReferenceException.
 */
using ComponentOwl.BetterListView;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Web;
using System.Windows.Forms;

namespace ContactExpress
{
	public partial class FormMain : Form
	{
		/// <summary>
		/// NoInlining makes the JIT compile every helper as a real call of its own. Property
		/// setters like this one apply immediately, so the value only lasts until something else
		/// sets the same property.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListViewHeaderStyle(object o, BetterListViewHeaderStyle p)
		{
			((BetterListView)o).HeaderStyle = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListViewLabelEditMode(object o, BetterListViewLabelEditMode p)
		{
			((BetterListView)o).LabelEditModeItems = p;
		}

		/// <summary>
		/// Every call adds the handler again with +=, so wiring the same delegate twice makes it
		/// run twice for each checked change. A null p casts to a null delegate, which adds
		/// nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddListViewItemCheckedHandler(object o, object p)
		{
			((BetterListView)o).ItemChecked += (BetterListViewItemCheckedEventHandler)p;
		}

		/// <summary>
		/// The cast is to BetterListViewElementBase rather than to an item type, so any element
		/// derived from that base can be passed here. A null p casts to a null Image.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListItemImage(object o, object p)
		{
			((BetterListViewElementBase)o).Image = (Image)p;
		}

		/// <summary>
		/// This sets the element's Name, not its displayed text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListItemName(object o, object p)
		{
			((BetterListViewElementBase)o).Name = (string)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetColumnHeaderStyle(object o, BetterListViewColumnHeaderStyle p)
		{
			((BetterListViewColumnHeader)o).Style = p;
		}

		/// <summary>
		/// The shared Cursors.Hand instance comes back typed as object so that it can be passed
		/// straight into SetControlCursor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHandCursor()
		{
			return Cursors.Hand;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlCursor(object o, object p)
		{
			((Control)o).Cursor = (Cursor)p;
		}

		/// <summary>
		/// FlatAppearance is a reference to the button's own appearance object, not a copy. The
		/// colour setters below therefore change the button directly when they are handed this
		/// result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFlatAppearance(object o)
		{
			return ((ButtonBase)o).FlatAppearance;
		}

		/// <summary>
		/// Windows Forms uses the FlatAppearance colours only when the button's FlatStyle is Flat,
		/// so SetButtonFlatStyle decides whether this border colour is shown at all.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFlatButtonBorderColor(object o, Color p)
		{
			((FlatButtonAppearance)o).BorderColor = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFlatButtonMouseDownColor(object o, Color p)
		{
			((FlatButtonAppearance)o).MouseDownBackColor = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFlatButtonMouseOverColor(object o, Color p)
		{
			((FlatButtonAppearance)o).MouseOverBackColor = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetButtonFlatStyle(object o, FlatStyle p)
		{
			((ButtonBase)o).FlatStyle = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetGrayColor()
		{
			return Color.Gray;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLabelImage(object o, object p)
		{
			((Label)o).Image = (Image)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPanelBorderStyle(object o, BorderStyle p)
		{
			((Panel)o).BorderStyle = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetButtonImage(object o, object p)
		{
			((ButtonBase)o).Image = (Image)p;
		}

		/// <summary>
		/// As with the other Add helpers, each call subscribes once more and never removes an
		/// earlier subscription. A delegate of the wrong type fails at the cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlTextChangedHandler(object o, object p)
		{
			((Control)o).TextChanged += (EventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlEnterHandler(object o, object p)
		{
			((Control)o).Enter += (EventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlKeyPressHandler(object o, object p)
		{
			((Control)o).KeyPress += (KeyPressEventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlKeyUpHandler(object o, object p)
		{
			((Control)o).KeyUp += (KeyEventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlLeaveHandler(object o, object p)
		{
			((Control)o).Leave += (EventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddCheckBoxCheckedChangedHandler(object o, object p)
		{
			((CheckBox)o).CheckedChanged += (EventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlDock(object o, DockStyle p)
		{
			((Control)o).Dock = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetButtonTextAlign(object o, ContentAlignment p)
		{
			((ButtonBase)o).TextAlign = p;
		}

		/// <summary>
		/// The AGauge helpers below each set one gauge property from a value passed by value. The
		/// arc, needle and scale values are applied as given, with no checks here on their range.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeBaseArcColor(object o, Color p)
		{
			((AGauge)o).BaseArcColor = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeBaseArcRadius(object o, int p)
		{
			((AGauge)o).BaseArcRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeBaseArcStart(object o, int p)
		{
			((AGauge)o).BaseArcStart = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeBaseArcSweep(object o, int p)
		{
			((AGauge)o).BaseArcSweep = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeBaseArcWidth(object o, int p)
		{
			((AGauge)o).BaseArcWidth = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeCenter(object o, Point p)
		{
			((AGauge)o).Center = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeMinValue(object o, float p)
		{
			((AGauge)o).MinValue = p;
		}

		/// <summary>
		/// NeedleColor1 takes an AGaugeNeedleColor enum value, while NeedleColor2 takes a plain
		/// Color, so the two needle colours are not interchangeable.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeNeedleColor1(object o, AGaugeNeedleColor p)
		{
			((AGauge)o).NeedleColor1 = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeNeedleColor2(object o, Color p)
		{
			((AGauge)o).NeedleColor2 = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeNeedleRadius(object o, int p)
		{
			((AGauge)o).NeedleRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeNeedleType(object o, NeedleType p)
		{
			((AGauge)o).NeedleType = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeNeedleWidth(object o, int p)
		{
			((AGauge)o).NeedleWidth = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesInterColor(object o, Color p)
		{
			((AGauge)o).ScaleLinesInterColor = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesInterInnerRadius(object o, int p)
		{
			((AGauge)o).ScaleLinesInterInnerRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesInterOuterRadius(object o, int p)
		{
			((AGauge)o).ScaleLinesInterOuterRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesInterWidth(object o, int p)
		{
			((AGauge)o).ScaleLinesInterWidth = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMajorColor(object o, Color p)
		{
			((AGauge)o).ScaleLinesMajorColor = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMajorInnerRadius(object o, int p)
		{
			((AGauge)o).ScaleLinesMajorInnerRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMajorOuterRadius(object o, int p)
		{
			((AGauge)o).ScaleLinesMajorOuterRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMajorWidth(object o, int p)
		{
			((AGauge)o).ScaleLinesMajorWidth = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMinorColor(object o, Color p)
		{
			((AGauge)o).ScaleLinesMinorColor = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMinorInnerRadius(object o, int p)
		{
			((AGauge)o).ScaleLinesMinorInnerRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMinorOuterRadius(object o, int p)
		{
			((AGauge)o).ScaleLinesMinorOuterRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMinorTicks(object o, int p)
		{
			((AGauge)o).ScaleLinesMinorTicks = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleLinesMinorWidth(object o, int p)
		{
			((AGauge)o).ScaleLinesMinorWidth = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleNumbersColor(object o, Color p)
		{
			((AGauge)o).ScaleNumbersColor = p;
		}

		/// <summary>
		/// The format string is stored as given. A p that is not a string fails at the cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleNumbersFormat(object o, object p)
		{
			((AGauge)o).ScaleNumbersFormat = (string)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleNumbersRadius(object o, int p)
		{
			((AGauge)o).ScaleNumbersRadius = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleNumbersRotation(object o, int p)
		{
			((AGauge)o).ScaleNumbersRotation = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleNumbersStartScaleLine(object o, int p)
		{
			((AGauge)o).ScaleNumbersStartScaleLine = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetGaugeScaleNumbersStepScaleLines(object o, int p)
		{
			((AGauge)o).ScaleNumbersStepScaleLines = p;
		}

		/// <summary>
		/// AutoScaleDimensions is the baseline that Windows Forms compares with the current device
		/// to scale the form, and it is used together with the mode set by
		/// SetContainerAutoScaleMode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetContainerAutoScaleDimensions(object o, SizeF p)
		{
			((ContainerControl)o).AutoScaleDimensions = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetContainerAutoScaleMode(object o, AutoScaleMode p)
		{
			((ContainerControl)o).AutoScaleMode = p;
		}

		/// <summary>
		/// ClientSize is the inner area without the title bar and borders, so the outer window size
		/// also depends on the border style.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormClientSize(object o, System.Drawing.Size p)
		{
			((Form)o).ClientSize = p;
		}

		/// <summary>
		/// Returns the live ControlCollection, typed as object. Adding a control to it makes that
		/// control a child of o.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlControls(object o)
		{
			return ((Control)o).Controls;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormBorderStyle(object o, FormBorderStyle p)
		{
			((Form)o).FormBorderStyle = p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormIcon(object o, object p)
		{
			((Form)o).Icon = (Icon)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlName(object o, object p)
		{
			((Control)o).Name = (string)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormStartPosition(object o, FormStartPosition p)
		{
			((Form)o).StartPosition = p;
		}

		/// <summary>
		/// FormClosing handlers added here receive FormClosingEventArgs, and setting Cancel in them
		/// keeps the form open.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddFormClosingHandler(object o, object p)
		{
			((Form)o).FormClosing += (FormClosingEventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddFormLoadHandler(object o, object p)
		{
			((Form)o).Load += (EventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddFormShownHandler(object o, object p)
		{
			((Form)o).Shown += (EventHandler)p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlResizeHandler(object o, object p)
		{
			((Control)o).Resize += (EventHandler)p;
		}

		/// <summary>
		/// ResumeLayout ends a SuspendLayout on the same control. With p false any pending layout
		/// is not run, which is why a PerformLayout call can follow.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayout(object o, bool p)
		{
			((Control)o).ResumeLayout(p);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PerformControlLayout(object o)
		{
			((Control)o).PerformLayout();
		}

		/// <summary>
		/// EndInit ends a batch of property settings on a component that supports
		/// ISupportInitialize. o must implement that interface or the cast fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndInitComponent(object o)
		{
			((ISupportInitialize)o).EndInit();
		}

		/// <summary>
		/// The body is the same as ResumeControlLayout; only the name separates form-level use from
		/// control-level use.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeFormLayout(object o, bool p)
		{
			((Control)o).ResumeLayout(p);
		}

		/// <summary>
		/// The body is the same as PerformControlLayout. It forces a layout pass on the given
		/// control and its children.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PerformFormLayout(object control)
		{
			((Control)control).PerformLayout();
		}
	}
}
