// Plain stand-in for the mshtml renderer (not rebuildable here): the two MSHTML dispatch interfaces that
// VKSignInHelper reads, declared with MSHTML's interface and dispatch ids, so a WebBrowser's document casts to them.
using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>IHTMLDocument3: the document's root element.</summary>
    [ComImport, Guid("3050F485-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface HTMLDocument
    {
        [DispId(1075)]
        IHTMLElement documentElement { get; }
    }

    /// <summary>IHTMLElement: an element whose markup can be read and replaced.</summary>
    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement
    {
        [DispId(-2147417086)]
        string innerHTML { get; set; }
    }
}
