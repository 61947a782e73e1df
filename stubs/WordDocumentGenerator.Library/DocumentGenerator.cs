// Stand-in for WordDocumentGenerator.Library, which no package registry serves; written from its
// callers in src/, with only the members that they use.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace WordDocumentGenerator.Library
{
    /// <summary>
    /// Fills a .docx template by walking its content controls and handing each tagged control to
    /// the handler of its placeholder type.
    /// </summary>
    public abstract class DocumentGenerator
    {
        private readonly DocumentGenerationInfo generationInfo;
        private Dictionary<string, PlaceHolderType> placeHolderTagToType;

        protected DocumentGenerator(DocumentGenerationInfo generationInfo)
        {
            this.generationInfo = generationInfo;
        }

        protected abstract Dictionary<string, PlaceHolderType> GetPlaceHolderTagToTypeCollection();

        protected abstract void IgnorePlaceholderFound(string placeholderTag,
            OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void NonRecursivePlaceholderFound(string placeholderTag,
            OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void RecursivePlaceholderFound(string placeholderTag,
            OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void ContainerPlaceholderFound(string placeholderTag,
            OpenXmlElementDataContext openXmlElementDataContext);

        /// <summary>
        /// Fills a copy of the template with the info's data context and returns the .docx bytes.
        /// </summary>
        public byte[] GenerateDocument()
        {
            placeHolderTagToType = GetPlaceHolderTagToTypeCollection();
            using (var stream = new MemoryStream())
            {
                stream.Write(generationInfo.TemplateData, 0, generationInfo.TemplateData.Length);
                using (var document = WordprocessingDocument.Open(stream, true))
                {
                    SetContentInPlaceholders(new OpenXmlElementDataContext
                    {
                        Element = document.MainDocumentPart.Document.Body,
                        DataContext = generationInfo.DataContext
                    });
                    document.Save();
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Hands a tagged content control to its handler, which takes over its content; an untagged
        /// or unknown control and any other element have their children walked.
        /// </summary>
        protected void SetContentInPlaceholders(OpenXmlElementDataContext openXmlElementDataContext)
        {
            var element = openXmlElementDataContext.Element;
            if (element is SdtElement sdtElement)
            {
                var name = string.Empty;
                var value = string.Empty;
                GetTagValue(sdtElement, out name, out value);

                PlaceHolderType type;
                if (placeHolderTagToType.TryGetValue(name, out type))
                {
                    switch (type)
                    {
                        case PlaceHolderType.Container:
                            ContainerPlaceholderFound(name, openXmlElementDataContext);
                            break;
                        case PlaceHolderType.Recursive:
                            RecursivePlaceholderFound(name, openXmlElementDataContext);
                            break;
                        case PlaceHolderType.NonRecursive:
                            NonRecursivePlaceholderFound(name, openXmlElementDataContext);
                            break;
                    }
                    return;
                }
                IgnorePlaceholderFound(name, openXmlElementDataContext);
            }

            SetContentInChildren(element, openXmlElementDataContext.DataContext);
        }

        /// <summary>
        /// Inserts a deep copy of the element before it, so repeated items keep their order, and
        /// fills the copy's children from the given data context.
        /// </summary>
        protected void CloneElementAndSetContentInPlaceholders(OpenXmlElementDataContext openXmlElementDataContext)
        {
            var clone = openXmlElementDataContext.Element.CloneNode(true);
            openXmlElementDataContext.Element.InsertBeforeSelf(clone);
            SetContentInChildren(clone, openXmlElementDataContext.DataContext);
        }

        private void SetContentInChildren(OpenXmlElement element, object dataContext)
        {
            // A copy, because the handlers clone and remove siblings while the walk goes on.
            foreach (var child in element.Elements().ToList())
            {
                SetContentInPlaceholders(new OpenXmlElementDataContext
                {
                    Element = child,
                    DataContext = dataContext
                });
            }
        }

        /// <summary>
        /// Splits a tag of the form <c>Name</c> or <c>Name:value</c> at its first colon.
        /// </summary>
        protected static void GetTagValue(SdtElement element, out string name, out string value)
        {
            var tag = element.SdtProperties?.GetFirstChild<Tag>()?.Val?.Value ?? string.Empty;
            var colon = tag.IndexOf(':');
            name = colon < 0 ? tag : tag.Substring(0, colon);
            value = colon < 0 ? string.Empty : tag.Substring(colon + 1);
        }

        protected static void SetTagValue(SdtElement element, string fullTagValue)
        {
            element.SdtProperties.GetFirstChild<Tag>().Val = fullTagValue;
        }

        protected static string GetFullTagValue(string name, string value)
        {
            return name + ":" + value;
        }

        /// <summary>
        /// Puts the text in place of the control's placeholder text, in its first run so that the
        /// run's formatting stays, and clears the showing-placeholder mark.
        /// </summary>
        protected static void SetContentOfContentControl(SdtElement element, string text)
        {
            element.SdtProperties?.GetFirstChild<ShowingPlaceholder>()?.Remove();
            var runs = element.Descendants<Run>().ToList();
            foreach (var run in runs.Skip(1))
            {
                run.Remove();
            }
            runs[0].RemoveAllChildren<Text>();
            runs[0].AppendChild(new Text(text) { Space = SpaceProcessingModeValues.Preserve });
        }
    }
}
