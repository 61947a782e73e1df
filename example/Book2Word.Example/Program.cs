using System;
using System.IO;
using WordDocumentGenerator.Library;

namespace Book2Word.Example
{
    /// <summary>
    /// Turns the JSON book at args[0] into a .docx at args[1], filled from the template that src/ ships.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var book = Book.getFromJsonStr(File.ReadAllText(args[0]));
            var info = new DocumentGenerationInfo
            {
                TemplateData = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Template.docx")),
                DataContext = book
            };
            File.WriteAllBytes(args[1], new BookToWordConverter(info).GenerateDocument());
        }
    }
}
