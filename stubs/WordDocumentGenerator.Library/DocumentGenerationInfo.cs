// Stand-in for WordDocumentGenerator.Library, which no package registry serves; written from its
// callers in src/, with only the members that they use.
namespace WordDocumentGenerator.Library
{
    /// <summary>
    /// What a caller hands a generator: the template's .docx bytes and the object that fills it.
    /// </summary>
    public class DocumentGenerationInfo
    {
        public byte[] TemplateData { get; set; }

        public object DataContext { get; set; }
    }
}
