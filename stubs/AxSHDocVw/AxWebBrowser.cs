/*
 * Stand-in for mshtml and AxSHDocVw, Internet Explorer's editable document and its ActiveX
 * browser control: a renderer that is not here. The control shows the document body's HTML in a
 * plain text box, so the body can be typed, set, read and sent. Navigate gives a new, empty
 * document and raises NavigateComplete2 afterwards, as the browser does; execCommand has no
 * renderer behind it and does nothing.
 */
using System;
using System.Windows.Forms;

namespace mshtml
{
    public interface IHTMLElement
    {
        string innerHTML { get; set; }
    }

    public interface IHTMLDocument2
    {
        string designMode { get; set; }
        IHTMLElement body { get; }
        bool execCommand(string cmdID, bool showUI, object value);
    }

    public class HTMLDocumentClass : IHTMLDocument2, IHTMLElement
    {
        private readonly TextBox box;

        public HTMLDocumentClass(TextBox box)
        {
            this.box = box;
        }

        public string designMode { get; set; } = "Inherit";
        public IHTMLElement body => this;
        public string innerHTML { get => box.Text; set => box.Text = value; }

        public bool execCommand(string cmdID, bool showUI, object value) => false;
    }
}

namespace AxSHDocVw
{
    public class DWebBrowserEvents2_NavigateComplete2Event
    {
        public DWebBrowserEvents2_NavigateComplete2Event(object pDisp, object uRL)
        {
            this.pDisp = pDisp;
            this.uRL = uRL;
        }

        public object pDisp;
        public object uRL;
    }

    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);

    public class AxWebBrowser : UserControl
    {
        private readonly TextBox box = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public AxWebBrowser()
        {
            Controls.Add(box);
        }

        public object Document { get; private set; }

        public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            box.Clear();
            Document = new mshtml.HTMLDocumentClass(box);
            var done = new DWebBrowserEvents2_NavigateComplete2Event(this, URL);
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(() => NavigateComplete2?.Invoke(this, done)));
        }
    }
}
