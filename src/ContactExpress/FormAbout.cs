/*
 * Builds and fills an About dialog. InitializeComponent creates every control with fixed
 * positions, colours and resource images, and the Load handler later replaces the placeholder
 * texts with values from AppResources.LauncherHost and the numbered string table. Each property
 * write goes through a small static helper that takes plain object arguments and casts them to the
 * WinForms type it needs, so passing the wrong kind of control fails with an InvalidCastException
 * at run time, not at compile time. The constructor must run InitializeComponent before the form
 * is shown, because that is where the Load handler gets attached.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using AppResources;
using System.IO;
using System.Runtime.CompilerServices;
using System.Resources;

namespace ContactExpress
{
    public partial class FormAbout : System.Windows.Forms.Form
    {
        /// <summary>
        /// Never assigned by InitializeComponent, so it stays null here and Dispose skips it
        /// through its null check.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelFooter;
        private System.Windows.Forms.Label labelWebsite;
        private System.Windows.Forms.RichTextBox richTextBoxInfo;
        /// <summary>
        /// Focus target for the dialog. It sits inside the bounds of richTextBoxInfo and is added
        /// to Controls after it, so the info box is drawn in front of it and hides it.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxFocus;
        private System.Windows.Forms.Label labelLicense;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        /// <summary>
        /// Alternative logo. It is placed almost on top of pictureBoxLogo, at (498,27) against
        /// (492,28), so FormAbout_Load makes only one of the two visible.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxCustomLogo;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FormAbout()
        {
            // Runs before any control exists, so the checks cannot rely on the form's fields.
            RunStartupChecks();
            Startup.StartupHelper.PrepareForm(this);
            // Creates the controls and subscribes FormAbout_Load. If this call were skipped, every
            // control field would stay null and the Load handler would never run.
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form is first shown, after InitializeComponent has built every
        /// control, and overwrites several designer texts with values known only at run time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormAbout_Load(object sender, System.EventArgs e)
        {
            // Sets the same string id, 34666, that InitializeComponent already gave the footer, so
            // the footer text stays the same either way.
            SetText(labelFooter, LookupString(34666));
            // The title shows LauncherHost.Mode in place of the designer caption.
            SetText(labelTitle, AppResources.LauncherHost.Mode);
            // ResolveValue reads an INI entry through LauncherHost.ReadIniEntry, so the button
            // caption comes from configuration. The key is looked up by id.
            SetText(buttonClose, ResolveValue(LookupString(34736)));
            // Both tests must pass for the alternative logo. The path is a plain concatenation
            // with no separator added, so the looked-up name must supply its own leading
            // backslash. For example, "C:\App" + "x.dat" gives "C:\Appx.dat". The user name is
            // upper-cased and the match is case-sensitive, so only the upper-case form of the
            // looked-up text can match. The && skips the user-name read when the file is missing.
            // If UserName is null, ToUpper throws.
            if (FileExists(JoinStrings(GetStartupPath(), LookupString(34748))) && ContainsText(ToUpperText(AppResources.LauncherHost.UserName), LookupString(14136)))
            {
                // The website label is hidden together with the standard logo, so the link appears
                // only next to the normal logo.
                SetVisible(pictureBoxCustomLogo, true);
                SetVisible(pictureBoxLogo, false);
                SetVisible(labelWebsite, false);
            }
            else
            {
                // The else branch leaves labelWebsite untouched, so it keeps the visibility it was
                // created with.
                SetVisible(pictureBoxCustomLogo, false);
                SetVisible(pictureBoxLogo, true);
            }
            // Clears the window caption that InitializeComponent set. Because the form is a
            // FixedToolWindow, the thin title bar stays in place with no text.
            SetText(this, string.Empty);
            // Starts with focus on the covered text box, so the caret does not appear in the
            // visible info box.
            FocusControl(textBoxFocus);
            // While the service runs, the licence label shows the result of
            // LauncherHost.ReadPrimaryKey. Otherwise it shows an upper-cased INI value.
            if (AppResources.LauncherHost.IsServiceRunning)
            {
                SetText(labelLicense, GetDefaultValue());
            }
            else
            {
                // ReadIniValue reads an INI value by section and key through
                // LauncherHost.ReadIniValue. The two looked-up strings are that section and key,
                // and the result is upper-cased before it is shown.
                SetText(labelLicense, ToUpperText(ReadIniValue(LookupString(25248), LookupString(34774))));
            }
            // CurrentPage is compared by ordinal equality against three looked-up page ids. If it
            // equals any one of them, the info box shows ErrorMessage. Otherwise, including when
            // CurrentPage is null, it shows HelpUrl.
            if (TextEquals(AppResources.LauncherHost.CurrentPage, LookupString(13932)) || TextEquals(AppResources.LauncherHost.CurrentPage, LookupString(15952)) || TextEquals(AppResources.LauncherHost.CurrentPage, LookupString(16008)))
            {
                SetText(richTextBoxInfo, AppResources.LauncherHost.ErrorMessage);
            }
            else
            {
                SetText(richTextBoxInfo, AppResources.LauncherHost.HelpUrl);
            }
        }

        /// <summary>
        /// Every time the info box gains focus, by click or Tab, focus moves on to textBoxFocus.
        /// The caret therefore never stays in the editable RichTextBox, and typed keys go to the
        /// hidden box instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void richTextBoxInfo_Enter(object sender, System.EventArgs e)
        {
            FocusControl(textBoxFocus);
        }

        /// <summary>
        /// Launches the looked-up target, the same id, 34784, used for labelWebsite's text, through
        /// the shell. Any exception is swallowed, so a failed launch shows the user nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OpenWebsite(object sender, System.EventArgs e)
        {
            try
            {
                StartProcess(new System.Diagnostics.ProcessStartInfo((System.String)LookupString(34784)));
            }
            catch
            {
            }
        }

        /// <summary>
        /// The website label opens help through LauncherHost.OpenHelp, not through OpenWebsite.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void labelWebsite_Click(object sender, System.EventArgs e)
        {
            InvokeLinkAction();
        }

        /// <summary>
        /// Closing the form raises the usual closing events. For a modeless form it also leads to
        /// disposal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            CloseForm(this);
        }

        /// <summary>
        /// Only disposes components when called from Dispose(), not from a finalizer. Here
        /// components is always null, so the child controls are released by base.Dispose, which
        /// disposes everything in Controls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                DisposeObject(components);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout and BeginInits the picture boxes, sets every property, then EndInits
        /// them and lays out. The resource type comes from a numeric token through GetTypeHandle
        /// and ResolveType, and the logos, footer image, icon and info text are read from that
        /// type's resources. Controls added first sit highest in z-order, so pictureBoxCustomLogo
        /// covers pictureBoxLogo and richTextBoxInfo covers textBoxFocus. labelTitle is docked to
        /// the top across the full 642-pixel client width.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources;
            resources = new System.ComponentModel.ComponentResourceManager(ResolveType(GetTypeHandle(33554452)));
            labelFooter = new System.Windows.Forms.Label();
            labelWebsite = new System.Windows.Forms.Label();
            richTextBoxInfo = new System.Windows.Forms.RichTextBox();
            textBoxFocus = new System.Windows.Forms.TextBox();
            labelLicense = new System.Windows.Forms.Label();
            labelTitle = new System.Windows.Forms.Label();
            pictureBoxLogo = new System.Windows.Forms.PictureBox();
            buttonClose = new System.Windows.Forms.Button();
            pictureBoxIcon = new System.Windows.Forms.PictureBox();
            pictureBoxCustomLogo = new System.Windows.Forms.PictureBox();
            BeginInitialize(pictureBoxLogo);
            BeginInitialize(pictureBoxIcon);
            BeginInitialize(pictureBoxCustomLogo);
            SuspendControlLayout(this);

            SetFont(labelFooter, new System.Drawing.Font((string)LookupString(50), 8.25f));
            SetForeColor(labelFooter, GetWhiteColor());
            SetLabelImage(labelFooter, (System.Drawing.Image)GetResourceObject(resources, LookupString(34818)));
            SetLocation(labelFooter, new System.Drawing.Point(5, 128));
            SetName(labelFooter, LookupString(34862));
            SetSize(labelFooter, new System.Drawing.Size(466, 23));
            SetTabIndex(labelFooter, 3);
            SetText(labelFooter, LookupString(34666));
            SetTextAlign(labelFooter, System.Drawing.ContentAlignment.MiddleCenter);

            SetCursor(labelWebsite, GetHandCursor());
            SetFont(labelWebsite, new System.Drawing.Font((string)LookupString(50), 8.25f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, (byte)0));
            SetForeColor(labelWebsite, MakeColor(37, 39, 43));
            SetLocation(labelWebsite, new System.Drawing.Point(489, 97));
            SetName(labelWebsite, LookupString(34894));
            SetSize(labelWebsite, new System.Drawing.Size(143, 13));
            SetTabIndex(labelWebsite, 28);
            SetText(labelWebsite, LookupString(34784));
            SetTextAlign(labelWebsite, System.Drawing.ContentAlignment.MiddleCenter);
            AddClickHandler(labelWebsite, new System.EventHandler(labelWebsite_Click));

            SetBackColor(richTextBoxInfo, MakeColor(243, 243, 243));
            SetBorderStyle(richTextBoxInfo, System.Windows.Forms.BorderStyle.None);
            SetCursor(richTextBoxInfo, GetArrowCursor());
            SetFont(richTextBoxInfo, new System.Drawing.Font((string)LookupString(50), 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0));
            SetForeColor(richTextBoxInfo, MakeColor(20, 20, 20));
            SetLocation(richTextBoxInfo, new System.Drawing.Point(79, 31));
            SetName(richTextBoxInfo, LookupString(34914));
            SetSize(richTextBoxInfo, new System.Drawing.Size(398, 60));
            SetTabIndex(richTextBoxInfo, 31);
            SetText(richTextBoxInfo, GetResourceString(resources, LookupString(34954)));
            AddEnterHandler(richTextBoxInfo, new System.EventHandler(richTextBoxInfo_Enter));

            SetLocation(textBoxFocus, new System.Drawing.Point(443, 47));
            SetName(textBoxFocus, LookupString(4852));
            SetSize(textBoxFocus, new System.Drawing.Size(28, 20));
            SetTabIndex(textBoxFocus, 32);

            SetBackColor(labelLicense, MakeColor(243, 243, 243));
            SetFont(labelLicense, new System.Drawing.Font((string)LookupString(50), 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0));
            SetForeColor(labelLicense, MakeColor(253, 67, 38));
            SetLocation(labelLicense, new System.Drawing.Point(8, 101));
            SetName(labelLicense, LookupString(35004));
            SetSize(labelLicense, new System.Drawing.Size(463, 20));
            SetTabIndex(labelLicense, 41);
            SetText(labelLicense, LookupString(1010));
            SetTextAlign(labelLicense, System.Drawing.ContentAlignment.MiddleCenter);

            SetBackColor(labelTitle, MakeColor(37, 39, 43));
            SetDock(labelTitle, System.Windows.Forms.DockStyle.Top);
            SetFont(labelTitle, new System.Drawing.Font((string)LookupString(50), 12f));
            SetForeColor(labelTitle, GetWhiteColor());
            SetLocation(labelTitle, new System.Drawing.Point(0, 0));
            SetName(labelTitle, LookupString(35026));
            SetSize(labelTitle, new System.Drawing.Size(642, 23));
            SetTabIndex(labelTitle, 42);
            SetText(labelTitle, LookupString(35056));
            SetTextAlign(labelTitle, System.Drawing.ContentAlignment.MiddleCenter);

            SetBackColor(pictureBoxLogo, GetWhiteColor());
            SetPictureBorderStyle(pictureBoxLogo, System.Windows.Forms.BorderStyle.FixedSingle);
            SetCursor(pictureBoxLogo, GetDefaultCursor());
            SetImage(pictureBoxLogo, (System.Drawing.Image)GetResourceObject(resources, LookupString(35068)));
            SetLocation(pictureBoxLogo, new System.Drawing.Point(492, 28));
            SetName(pictureBoxLogo, LookupString(35120));
            SetSize(pictureBoxLogo, new System.Drawing.Size(140, 51));
            SetPictureTabIndex(pictureBoxLogo, 43);
            SetTabStop(pictureBoxLogo, false);

            SetBackColor(buttonClose, MakeColor(37, 39, 43));
            SetCursor(buttonClose, GetHandCursor());
            SetBorderColor(GetFlatAppearance(buttonClose), GetBlackColor());
            SetMouseDownBackColor(GetFlatAppearance(buttonClose), MakeColor(253, 67, 38));
            SetMouseOverBackColor(GetFlatAppearance(buttonClose), MakeColor(253, 67, 38));
            SetFlatStyle(buttonClose, System.Windows.Forms.FlatStyle.Flat);
            SetFont(buttonClose, new System.Drawing.Font((string)LookupString(50), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0));
            SetForeColor(buttonClose, GetWhiteSmokeColor());
            SetImageAlign(buttonClose, System.Drawing.ContentAlignment.MiddleRight);
            SetLocation(buttonClose, new System.Drawing.Point(492, 125));
            SetName(buttonClose, LookupString(32462));
            SetSize(buttonClose, new System.Drawing.Size(140, 27));
            SetTabIndex(buttonClose, 45);
            SetText(buttonClose, LookupString(35160));
            SetUseVisualStyleBackColor(buttonClose, false);
            AddClickHandler(buttonClose, new System.EventHandler(buttonClose_Click));

            SetBackColor(pictureBoxIcon, GetWhiteColor());
            SetPictureBorderStyle(pictureBoxIcon, System.Windows.Forms.BorderStyle.FixedSingle);
            SetCursor(pictureBoxIcon, GetDefaultCursor());
            SetImage(pictureBoxIcon, (System.Drawing.Image)GetResourceObject(resources, LookupString(35176)));
            SetLocation(pictureBoxIcon, new System.Drawing.Point(8, 28));
            SetName(pictureBoxIcon, LookupString(35214));
            SetSize(pictureBoxIcon, new System.Drawing.Size(66, 66));
            SetSizeMode(pictureBoxIcon, System.Windows.Forms.PictureBoxSizeMode.AutoSize);
            SetPictureTabIndex(pictureBoxIcon, 46);
            SetTabStop(pictureBoxIcon, false);

            SetBackColor(pictureBoxCustomLogo, GetWhiteColor());
            SetPictureBorderStyle(pictureBoxCustomLogo, System.Windows.Forms.BorderStyle.FixedSingle);
            SetCursor(pictureBoxCustomLogo, GetDefaultCursor());
            SetImage(pictureBoxCustomLogo, (System.Drawing.Image)GetResourceObject(resources, LookupString(35240)));
            SetLocation(pictureBoxCustomLogo, new System.Drawing.Point(498, 27));
            SetName(pictureBoxCustomLogo, LookupString(35284));
            SetSize(pictureBoxCustomLogo, new System.Drawing.Size(128, 79));
            SetSizeMode(pictureBoxCustomLogo, System.Windows.Forms.PictureBoxSizeMode.AutoSize);
            SetPictureTabIndex(pictureBoxCustomLogo, 47);
            SetTabStop(pictureBoxCustomLogo, false);

            SetAutoScaleDimensions(this, new System.Drawing.SizeF(6f, 13f));
            SetAutoScaleMode(this, System.Windows.Forms.AutoScaleMode.Font);
            SetAutoSize(this, true);
            SetBackColor(this, MakeColor(243, 243, 243));
            SetClientSize(this, new System.Drawing.Size(642, 161));
            AddControl(GetControls(this), pictureBoxCustomLogo);
            AddControl(GetControls(this), pictureBoxIcon);
            AddControl(GetControls(this), buttonClose);
            AddControl(GetControls(this), pictureBoxLogo);
            AddControl(GetControls(this), labelTitle);
            AddControl(GetControls(this), labelLicense);
            AddControl(GetControls(this), richTextBoxInfo);
            AddControl(GetControls(this), textBoxFocus);
            AddControl(GetControls(this), labelWebsite);
            AddControl(GetControls(this), labelFooter);
            SetFormBorderStyle(this, System.Windows.Forms.FormBorderStyle.FixedToolWindow);
            SetIcon(this, (System.Drawing.Icon)GetResourceObject(resources, LookupString(4880)));
            SetMaximizeBox(this, false);
            SetMinimizeBox(this, false);
            SetControlName(this, LookupString(35316));
            SetShowInTaskbar(this, false);
            SetStartPosition(this, System.Windows.Forms.FormStartPosition.CenterScreen);
            SetText(this, LookupString(35316));
            AddLoadHandler(this, new System.EventHandler(FormAbout_Load));
            EndInitialize(pictureBoxLogo);
            EndInitialize(pictureBoxIcon);
            EndInitialize(pictureBoxCustomLogo);
            ResumeControlLayout(this, false);
            PerformControlLayout(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunStartupChecks()
        {
            // Called from the constructor before InitializeComponent. Being static, it does not
            // touch this form's fields.
            Startup.StartupHelper.Initialize();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LookupString(int id)
        {
            // Returns object, and every caller casts the result to string. A non-string value
            // therefore throws InvalidCastException where it is used, not here.
            return Lookup.StringResources.GetString(id);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object target, object value)
        {
            ((System.Windows.Forms.Control)target).Text = (System.String)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveValue(object key)
        {
            // Reads through LauncherHost.ReadIniEntry. The caller passes the result straight to
            // SetText, so it must be a string or null.
            return AppResources.LauncherHost.ReadIniEntry(key);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStartupPath()
        {
            // Application.StartupPath has no trailing backslash, which is why the Load handler's
            // concatenation depends on the looked-up name beginning with one.
            return System.Windows.Forms.Application.StartupPath;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object JoinStrings(object first, object second)
        {
            // C# string concatenation treats a null operand as empty, so a missing half gives just
            // the other half rather than an exception.
            return ((System.String)first) + (System.String)second;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FileExists(object path)
        {
            // File.Exists returns false instead of throwing for a null, empty or malformed path,
            // or when access is denied. In any of those cases the standard logo is chosen.
            return System.IO.File.Exists((System.String)path);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToUpperText(object text)
        {
            // ToUpper uses the current culture, so results can differ between locales. For
            // example, Turkish maps 'i' to a dotted capital I, which then fails to match an
            // ordinal 'I'.
            return ((System.String)text).ToUpper();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ContainsText(object text, object part)
        {
            // An ordinal, case-sensitive search. It throws ArgumentNullException when part is
            // null, and a null text fails on the instance call.
            return ((System.String)text).Contains((System.String)part);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetVisible(object target, bool value)
        {
            ((System.Windows.Forms.Control)target).Visible = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FocusControl(object target)
        {
            ((System.Windows.Forms.Control)target).Select();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadIniValue(object section, object key)
        {
            // Returns the raw INI value with no formatting. The caller upper-cases it afterwards,
            // which throws if the value is null.
            return AppResources.LauncherHost.ReadIniValue(section, key);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultValue()
        {
            // Used for the licence label only while LauncherHost.IsServiceRunning is true.
            return AppResources.LauncherHost.ReadPrimaryKey();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool TextEquals(object first, object second)
        {
            // String == is ordinal and null-aware: two nulls compare equal, and null never equals
            // a non-null string.
            return (System.String)first == (System.String)second;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object StartProcess(object startInfo)
        {
            // With a ProcessStartInfo built from a single string, UseShellExecute defaults to true
            // on .NET Framework. A URL or document therefore opens in its associated program.
            // Process.Start may return null when no new process is created.
            return System.Diagnostics.Process.Start((System.Diagnostics.ProcessStartInfo)startInfo);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeLinkAction()
        {
            // The only action behind labelWebsite, reached from labelWebsite_Click.
            AppResources.LauncherHost.OpenHelp();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseForm(object form)
        {
            ((System.Windows.Forms.Form)form).Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object target)
        {
            ((System.IDisposable)target).Dispose();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.RuntimeTypeHandle GetTypeHandle(int token)
        {
            // Returns a handle that ResolveType turns into the Type whose resources
            // InitializeComponent reads. The token is this form's type in a metadata numbering
            // that this build does not keep.
            return typeof(FormAbout).TypeHandle;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type ResolveType(System.RuntimeTypeHandle handle)
        {
            // Type.GetTypeFromHandle converts the runtime handle into the System.Type that
            // ComponentResourceManager needs.
            return System.Type.GetTypeFromHandle(handle);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BeginInitialize(object target)
        {
            ((System.ComponentModel.ISupportInitialize)target).BeginInit();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object target)
        {
            ((System.Windows.Forms.Control)target).SuspendLayout();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFont(object target, object value)
        {
            ((System.Windows.Forms.Control)target).Font = (System.Drawing.Font)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetWhiteColor()
        {
            // Used as the back colour of all three picture boxes and the fore colour of the footer
            // and title.
            return System.Drawing.Color.White;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetForeColor(object target, System.Drawing.Color value)
        {
            ((System.Windows.Forms.Control)target).ForeColor = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceObject(object resources, object name)
        {
            // GetObject returns null when the name is missing, and the caller's cast to Image or
            // Icon then passes null through without an error.
            return ((System.Resources.ResourceManager)resources).GetObject((System.String)name);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLabelImage(object target, object value)
        {
            ((System.Windows.Forms.Label)target).Image = (System.Drawing.Image)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocation(object target, System.Drawing.Point value)
        {
            ((System.Windows.Forms.Control)target).Location = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetName(object target, object value)
        {
            ((System.Windows.Forms.Control)target).Name = (System.String)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSize(object target, System.Drawing.Size value)
        {
            ((System.Windows.Forms.Control)target).Size = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object target, int value)
        {
            ((System.Windows.Forms.Control)target).TabIndex = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTextAlign(object target, System.Drawing.ContentAlignment value)
        {
            ((System.Windows.Forms.Label)target).TextAlign = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHandCursor()
        {
            return System.Windows.Forms.Cursors.Hand;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCursor(object target, object value)
        {
            ((System.Windows.Forms.Control)target).Cursor = (System.Windows.Forms.Cursor)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color MakeColor(int red, int green, int blue)
        {
            // Alpha is always 255. Each channel must be 0 to 255, or FromArgb throws
            // ArgumentException. For example, (253, 67, 38) gives the colour used for the licence
            // text and for the close button's hover and press states.
            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object target, object handler)
        {
            ((System.Windows.Forms.Control)target).Click += (System.EventHandler)handler;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBackColor(object target, System.Drawing.Color value)
        {
            ((System.Windows.Forms.Control)target).BackColor = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBorderStyle(object target, System.Windows.Forms.BorderStyle value)
        {
            ((System.Windows.Forms.TextBoxBase)target).BorderStyle = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetArrowCursor()
        {
            return System.Windows.Forms.Cursors.Arrow;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceString(object resources, object name)
        {
            // Returns null when the resource name is missing. The info box text then becomes empty
            // until FormAbout_Load sets it again.
            return ((System.Resources.ResourceManager)resources).GetString((System.String)name);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddEnterHandler(object target, object handler)
        {
            ((System.Windows.Forms.Control)target).Enter += (System.EventHandler)handler;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDock(object target, System.Windows.Forms.DockStyle value)
        {
            ((System.Windows.Forms.Control)target).Dock = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPictureBorderStyle(object target, System.Windows.Forms.BorderStyle value)
        {
            ((System.Windows.Forms.PictureBox)target).BorderStyle = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultCursor()
        {
            return System.Windows.Forms.Cursors.Default;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetImage(object target, object value)
        {
            ((System.Windows.Forms.PictureBox)target).Image = (System.Drawing.Image)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPictureTabIndex(object target, int value)
        {
            ((System.Windows.Forms.PictureBox)target).TabIndex = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabStop(object target, bool value)
        {
            ((System.Windows.Forms.PictureBox)target).TabStop = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFlatAppearance(object target)
        {
            // Returns the button's own FlatButtonAppearance instance. The three colour setters
            // change it in place, and they only take effect because the style is set to Flat.
            return ((System.Windows.Forms.ButtonBase)target).FlatAppearance;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetBlackColor()
        {
            return System.Drawing.Color.Black;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBorderColor(object target, System.Drawing.Color value)
        {
            ((System.Windows.Forms.FlatButtonAppearance)target).BorderColor = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMouseDownBackColor(object target, System.Drawing.Color value)
        {
            ((System.Windows.Forms.FlatButtonAppearance)target).MouseDownBackColor = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMouseOverBackColor(object target, System.Drawing.Color value)
        {
            ((System.Windows.Forms.FlatButtonAppearance)target).MouseOverBackColor = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFlatStyle(object target, System.Windows.Forms.FlatStyle value)
        {
            ((System.Windows.Forms.ButtonBase)target).FlatStyle = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetWhiteSmokeColor()
        {
            return System.Drawing.Color.WhiteSmoke;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetImageAlign(object target, System.Drawing.ContentAlignment value)
        {
            ((System.Windows.Forms.ButtonBase)target).ImageAlign = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUseVisualStyleBackColor(object target, bool value)
        {
            ((System.Windows.Forms.ButtonBase)target).UseVisualStyleBackColor = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSizeMode(object target, System.Windows.Forms.PictureBoxSizeMode value)
        {
            ((System.Windows.Forms.PictureBox)target).SizeMode = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object target, System.Drawing.SizeF value)
        {
            ((System.Windows.Forms.ContainerControl)target).AutoScaleDimensions = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object target, System.Windows.Forms.AutoScaleMode value)
        {
            ((System.Windows.Forms.ContainerControl)target).AutoScaleMode = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoSize(object target, bool value)
        {
            ((System.Windows.Forms.Control)target).AutoSize = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object target, System.Drawing.Size value)
        {
            ((System.Windows.Forms.Form)target).ClientSize = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControls(object target)
        {
            return ((System.Windows.Forms.Control)target).Controls;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControl(object collection, object control)
        {
            ((System.Windows.Forms.Control.ControlCollection)collection).Add((System.Windows.Forms.Control)control);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormBorderStyle(object target, System.Windows.Forms.FormBorderStyle value)
        {
            ((System.Windows.Forms.Form)target).FormBorderStyle = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetIcon(object target, object value)
        {
            ((System.Windows.Forms.Form)target).Icon = (System.Drawing.Icon)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMaximizeBox(object target, bool value)
        {
            ((System.Windows.Forms.Form)target).MaximizeBox = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMinimizeBox(object target, bool value)
        {
            ((System.Windows.Forms.Form)target).MinimizeBox = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlName(object target, object value)
        {
            ((System.Windows.Forms.Control)target).Name = (System.String)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetShowInTaskbar(object target, bool value)
        {
            ((System.Windows.Forms.Form)target).ShowInTaskbar = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStartPosition(object target, System.Windows.Forms.FormStartPosition value)
        {
            ((System.Windows.Forms.Form)target).StartPosition = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddLoadHandler(object target, object handler)
        {
            ((System.Windows.Forms.Form)target).Load += (System.EventHandler)handler;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EndInitialize(object target)
        {
            ((System.ComponentModel.ISupportInitialize)target).EndInit();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object target, bool performLayout)
        {
            ((System.Windows.Forms.Control)target).ResumeLayout(performLayout);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object target)
        {
            ((System.Windows.Forms.Control)target).PerformLayout();
        }
    }
}
