using System.Windows.Forms;

namespace Wananc
{
    /// <summary>
    /// The read-only rich text block the panels use for carrier text (RTF from the provider data)
    /// and for their own messages. The panels set everything they need on it themselves.
    /// </summary>
    public class WanLiteRichText : RichTextBox
    {
    }
}
