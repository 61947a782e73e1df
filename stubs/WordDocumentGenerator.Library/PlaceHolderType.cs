// Stand-in for WordDocumentGenerator.Library, which no package registry serves; written from its
// callers in src/, with only the members that they use.
namespace WordDocumentGenerator.Library
{
    /// <summary>
    /// How a tagged content control is handled: a section, a repeat per list item, or one value.
    /// </summary>
    public enum PlaceHolderType
    {
        Container,
        Recursive,
        NonRecursive
    }
}
