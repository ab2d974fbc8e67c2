// Plain stand-in for the mshtml renderer (not rebuildable here): a real WebBrowser
// document is not this type, so "Document as HTMLDocument" yields null at run time.
namespace mshtml
{
    /// <summary>An HTML document holding one root element.</summary>
    public class HTMLDocument
    {
        public IHTMLElement documentElement { get; } = new IHTMLElement();
    }

    /// <summary>An element whose markup can be read and replaced.</summary>
    public class IHTMLElement
    {
        public string innerHTML { get; set; } = string.Empty;
    }
}
