using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DalroVia
{
    /// <summary>
    /// A RichTextBox whose whole content is read and written as RTF text: the cover page editor of
    /// QuotationPreview, whose RTF is kept in the quotation XML and written into the cover page
    /// document.
    /// </summary>
    public class WPFRichTextBox : RichTextBox
    {
        /// <summary>
        /// The editor's content as RTF. RTF is 7-bit text, so Latin-1 reads it byte for byte.
        /// </summary>
        public string GetRtf()
        {
            TextRange trContent = new TextRange(Document.ContentStart, Document.ContentEnd);
            using (MemoryStream msRtf = new MemoryStream())
            {
                trContent.Save(msRtf, DataFormats.Rtf);
                return Encoding.Latin1.GetString(msRtf.ToArray());
            }
        }

        /// <summary>
        /// Replaces the editor's content with the given RTF.
        /// </summary>
        public void SetRtf(string strRtf)
        {
            TextRange trContent = new TextRange(Document.ContentStart, Document.ContentEnd);
            using (MemoryStream msRtf = new MemoryStream(Encoding.Latin1.GetBytes(strRtf)))
            {
                trContent.Load(msRtf, DataFormats.Rtf);
            }
        }
    }
}
