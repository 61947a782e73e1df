// Stand-in for WordDocumentGenerator.Library, which no package registry serves; written from its
// callers in src/, with only the members that they use.
using DocumentFormat.OpenXml;

namespace WordDocumentGenerator.Library
{
    /// <summary>
    /// An element of the document together with the object its placeholders read from.
    /// </summary>
    public class OpenXmlElementDataContext
    {
        public OpenXmlElement Element { get; set; }

        public object DataContext { get; set; }
    }
}
