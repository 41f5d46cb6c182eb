/*
 * Stand-in for ScreenScraper, an outside Windows COM library that reads a window's text through
 * accessibility (GetAAText, UIElem and their factory). Nothing here can read another window's
 * text, so this plain stand-in lets the callers run and returns no text.
 */
namespace ScreenScraper
{
    public interface IUIElem
    {
        int hwnd { get; set; }
    }

    /// <summary>A window element, named by its window handle.</summary>
    public class UIElem : IUIElem
    {
        public int hwnd { get; set; }
    }

    public interface IGetAAText5
    {
        object GetFullTextFromUIElem(UIElem e);
    }

    public class GetAAText : IGetAAText5
    {
        public object GetFullTextFromUIElem(UIElem e) { return string.Empty; }
    }

    public sealed class ComFactory
    {
        public static readonly ComFactory Instance = new ComFactory();

        public object NewGetAAText() { return new GetAAText(); }

        public object NewUIElem() { return new UIElem(); }
    }
}
