/*
 * Fills a Word template's content controls from a Book object. The base generator gets a
 * tag-to-kind table and calls back into one of the Found methods for each control it meets.
 * Container tags (the five top-level sections) pass one part of the Book down to their child
 * elements. Recursive tags clone their control once per list item, and non-recursive tags write
 * one string into their control or delete it. Each level narrows the data context, from Book to
 * Cover, Summary, Role, the chapter list or Note, then to Actor, Chapter or Param, so a tag works
 * only inside the block whose data type its case casts to.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.Generic;
using WordDocumentGenerator.Library;

namespace Book2Word
{
    /// <summary>
    /// The tag strings below must match the tags on the template's content controls. GetTagValue
    /// yields a name from a control, and that name is what every switch in this class compares
    /// against these constants.
    /// </summary>
    public class BookToWordConverter : DocumentGenerator
    {
        /// <summary>
        /// Top-level sections. ContainerPlaceholderFound gives each of them one property of the
        /// Book.
        /// </summary>
        protected const string PlaceholderJubenCover = "JubenCover";
        protected const string PlaceholderJubenSummary = "JubenSummary";
        protected const string PlaceholderJubenActors = "JubenActors";
        protected const string PlaceholderJubenBody = "JubenBody";
        protected const string PlaceholderJubenNote = "JubenNote";

        /// <summary>
        /// Repeated blocks: Actor repeats over Role.Actors and Scene repeats over the Book's
        /// chapter list.
        /// </summary>
        protected const string PlaceholderActor = "Actor";
        protected const string PlaceholderScene = "Scene";

        /// <summary>
        /// Repeated Param blocks under a Summary, a Note or a Chapter, in that order.
        /// </summary>
        protected const string PlaceholderParamSummary = "ParamSummary";
        protected const string PlaceholderParamNote = "ParamNote";
        protected const string PlaceholderParamScene = "ParamScene";

        /// <summary>
        /// Single values, each read from the Cover passed down by the JubenCover section.
        /// </summary>
        protected const string PlaceholderCoverName = "Name";
        protected const string PlaceholderCoverAuthor = "Author";
        protected const string PlaceholderCoverSource = "Source";
        protected const string PlaceholderCoverType = "Type";
        protected const string PlaceholderCoverStyle = "Style";
        protected const string PlaceholderCoverDate = "Date";
        protected const string PlaceholderCoverContact = "Contact";
        protected const string PlaceholderCoverCopyright = "Copyright";

        /// <summary>
        /// SummaryTitle and ShortSummary read the Summary itself. SummaryText reads Param.Text, so
        /// it resolves only inside a ParamSummary clone.
        /// </summary>
        protected const string PlaceholderSummaryTitle = "SummaryTitle";
        protected const string PlaceholderShortSummary = "ShortSummary";
        protected const string PlaceholderSummaryText = "SummaryText";

        /// <summary>
        /// ActorTitle reads the Role directly. The other two read each Actor inside an Actor clone.
        /// </summary>
        protected const string PlaceholderActorTitle = "ActorTitle";
        protected const string PlaceholderActorSummary = "ActorSummary";
        protected const string PlaceholderActorDescription = "ActorDescription";
        
        /// <summary>
        /// Manage, Section and Scene values all read the current Chapter inside a Scene clone.
        /// </summary>
        protected const string PlaceholderManageNumber = "ManageNumber";
        protected const string PlaceholderManageName = "ManageName";

        protected const string PlaceholderSectionNumber = "SectionNumber";
        protected const string PlaceholderSectionName = "SectionName";

        protected const string PlaceholderSceneNumber = "SceneNumber";
        protected const string PlaceholderSceneTitle = "SceneTitle";

        /// <summary>
        /// Both read Param.Text, but only when Param.Type is "action" or "parenthetical"
        /// respectively.
        /// </summary>
        protected const string PlaceholderActionText = "ActionText";
        protected const string PlaceholderParamParenthetical = "ParamParenthetical";

        /// <summary>
        /// NoteTitle reads the Note. NoteText reads Param.Text inside a ParamNote clone.
        /// </summary>
        protected const string PlaceholderNoteTitle = "NoteTitle";
        protected const string PlaceholderNoteText = "NoteText";

        /// <summary>
        /// All template and output settings go straight to the base generator; this class adds only
        /// the tag handling.
        /// </summary>
        public BookToWordConverter(DocumentGenerationInfo generationInfo) : base(generationInfo)
        {
        }


        /// <summary>
        /// Tells the base generator how each tag is handled. Container tags narrow the data for
        /// their children, Recursive tags repeat per list item, and NonRecursive tags take a single
        /// value. A new tag needs both an entry here and a case in the matching handler's switch.
        /// </summary>
        protected override Dictionary<string, PlaceHolderType> GetPlaceHolderTagToTypeCollection()
        {
            return new Dictionary<string, PlaceHolderType>
            {
                {PlaceholderJubenCover, PlaceHolderType.Container},
                {PlaceholderJubenSummary,PlaceHolderType.Container},
                {PlaceholderJubenActors,PlaceHolderType.Container},
                {PlaceholderJubenBody,PlaceHolderType.Container},
                {PlaceholderJubenNote,PlaceHolderType.Container},
                {PlaceholderActor,PlaceHolderType.Recursive},
                {PlaceholderScene,PlaceHolderType.Recursive},
                {PlaceholderParamSummary,PlaceHolderType.Recursive},
                {PlaceholderParamNote,PlaceHolderType.Recursive},
                {PlaceholderParamScene,PlaceHolderType.Recursive},
                {PlaceholderCoverName,PlaceHolderType.NonRecursive},
                {PlaceholderCoverAuthor,PlaceHolderType.NonRecursive},
                {PlaceholderCoverSource,PlaceHolderType.NonRecursive},
                {PlaceholderCoverType,PlaceHolderType.NonRecursive},
                {PlaceholderCoverStyle,PlaceHolderType.NonRecursive},
                {PlaceholderCoverDate,PlaceHolderType.NonRecursive},
                {PlaceholderCoverContact,PlaceHolderType.NonRecursive},
                {PlaceholderCoverCopyright,PlaceHolderType.NonRecursive},
                {PlaceholderSummaryTitle,PlaceHolderType.NonRecursive},
                {PlaceholderNoteTitle,PlaceHolderType.NonRecursive},
                {PlaceholderShortSummary,PlaceHolderType.NonRecursive},
                {PlaceholderSummaryText,PlaceHolderType.NonRecursive},
                {PlaceholderNoteText,PlaceHolderType.NonRecursive},
                {PlaceholderActorTitle,PlaceHolderType.NonRecursive},
                {PlaceholderActorSummary,PlaceHolderType.NonRecursive},
                {PlaceholderActorDescription,PlaceHolderType.NonRecursive},
                {PlaceholderManageNumber,PlaceHolderType.NonRecursive},
                {PlaceholderManageName,PlaceHolderType.NonRecursive},
                {PlaceholderSectionNumber,PlaceHolderType.NonRecursive},
                {PlaceholderSectionName,PlaceHolderType.NonRecursive},
                {PlaceholderSceneNumber,PlaceHolderType.NonRecursive},
                {PlaceholderSceneTitle,PlaceHolderType.NonRecursive},
                {PlaceholderActionText,PlaceHolderType.NonRecursive},
                {PlaceholderParamParenthetical,PlaceHolderType.NonRecursive}
            };
        }

        /// <summary>
        /// Left empty, so a control routed here is not changed by this class. No tag in the table
        /// above is mapped to the ignore kind.
        /// </summary>
        protected override void IgnorePlaceholderFound(string placeholderTag,
            OpenXmlElementDataContext openXmlElementDataContext)
        {
        }

        /// <summary>
        /// Writes one string into a single content control. The tag name picks the source property,
        /// and the context's type depends on which section or clone the control sits in.
        /// </summary>
        protected override void NonRecursivePlaceholderFound(string placeholderTag,
            OpenXmlElementDataContext openXmlElementDataContext)
        {
            // A null context or data context returns before anything changes, so the control keeps
            // its template content rather than being removed.
            if (openXmlElementDataContext == null || openXmlElementDataContext.Element == null ||
       openXmlElementDataContext.DataContext == null) return;

            var placeholderName = string.Empty;
            var format = string.Empty;

            // The switch below is driven by the name read from the element, not by placeholderTag.
            // The format output is not read.
            GetTagValue(openXmlElementDataContext.Element as SdtElement, out placeholderName, out format);

            // Both values stay empty for a tag with no case and for a Param whose Type does not
            // match. An empty value leads to removal at the end.
            var placeholderValue = string.Empty;
            var controlValue = string.Empty;
            switch (placeholderName)
            {
                // Each cast must match the context passed down by the enclosing section or clone.
                // For example, a Cover tag placed under JubenSummary receives a Summary; the cast
                // yields null and reading the property throws a NullReferenceException.
                case PlaceholderCoverName:
                    placeholderValue = (openXmlElementDataContext.DataContext as Cover).Name;
                    controlValue = (openXmlElementDataContext.DataContext as Cover).Name;
                    break;
                case PlaceholderCoverAuthor:
                    placeholderValue = (openXmlElementDataContext.DataContext as Cover).Author;
                    controlValue = (openXmlElementDataContext.DataContext as Cover).Author;
                    break;
                case PlaceholderCoverSource:
                    placeholderValue = (openXmlElementDataContext.DataContext as Cover).Source;
                    controlValue = (openXmlElementDataContext.DataContext as Cover).Source;
                    break;
                case PlaceholderCoverType:
                    placeholderValue = (openXmlElementDataContext.DataContext as Cover).Type;
                    controlValue = (openXmlElementDataContext.DataContext as Cover).Type;
                    break;
                case PlaceholderCoverStyle:
                    placeholderValue = (openXmlElementDataContext.DataContext as Cover).Style;
                    controlValue = (openXmlElementDataContext.DataContext as Cover).Style;
                    break;
                case PlaceholderCoverDate:
                    placeholderValue = (openXmlElementDataContext.DataContext as Cover).PublishDate;
                    controlValue = (openXmlElementDataContext.DataContext as Cover).PublishDate;
                    break;
                case PlaceholderCoverContact:
                    placeholderValue = (openXmlElementDataContext.DataContext as Cover).Contact;
                    controlValue = (openXmlElementDataContext.DataContext as Cover).Contact;
                    break;
                case PlaceholderCoverCopyright:
                    placeholderValue = (openXmlElementDataContext.DataContext as Cover).Copyright;
                    controlValue = (openXmlElementDataContext.DataContext as Cover).Copyright;
                    break;
                // Summary tags sit directly in the JubenSummary section, whose context is the
                // Book's Summary.
                case PlaceholderSummaryTitle:
                    placeholderValue = (openXmlElementDataContext.DataContext as Summary).SummaryTitle;
                    controlValue = (openXmlElementDataContext.DataContext as Summary).SummaryTitle;
                    break;
                case PlaceholderShortSummary:
                    placeholderValue = (openXmlElementDataContext.DataContext as Summary).ShortSummary;
                    controlValue = (openXmlElementDataContext.DataContext as Summary).ShortSummary;
                    break;
                // Reached once per Param in a ParamSummary clone, so the context here is a Param,
                // not the Summary.
                case PlaceholderSummaryText:
                    placeholderValue = (openXmlElementDataContext.DataContext as Param).Text;
                    controlValue = (openXmlElementDataContext.DataContext as Param).Text;
                    break;
                // NoteTitle sits directly in the JubenNote section, whose context is the Note.
                case PlaceholderNoteTitle:
                    placeholderValue = (openXmlElementDataContext.DataContext as Note).NoteTitle;
                    controlValue = (openXmlElementDataContext.DataContext as Note).NoteTitle;
                    break;
                // Like SummaryText, this runs inside a clone whose context is a single Param of
                // the Note.
                case PlaceholderNoteText:
                    placeholderValue = (openXmlElementDataContext.DataContext as Param).Text;
                    controlValue = (openXmlElementDataContext.DataContext as Param).Text;
                    break;
                // ActorTitle sits directly in JubenActors, whose context is the Role. The two
                // Actor tags below sit inside an Actor clone.
                case PlaceholderActorTitle:
                    placeholderValue = (openXmlElementDataContext.DataContext as Role).ActorTitle;
                    controlValue = (openXmlElementDataContext.DataContext as Role).ActorTitle;
                    break;
                case PlaceholderActorSummary:
                    placeholderValue = (openXmlElementDataContext.DataContext as Actor).ActorSummary;
                    controlValue = (openXmlElementDataContext.DataContext as Actor).ActorSummary;
                    break;
                case PlaceholderActorDescription:
                    placeholderValue = (openXmlElementDataContext.DataContext as Actor).ActorDescription;
                    controlValue = (openXmlElementDataContext.DataContext as Actor).ActorDescription;
                    break;
                // Chapter tags are reached inside a Scene clone, where the context is one Chapter
                // of the list.
                case PlaceholderManageName:
                    placeholderValue = (openXmlElementDataContext.DataContext as Chapter).ManageName;
                    controlValue = (openXmlElementDataContext.DataContext as Chapter).ManageName;
                    break;
                case PlaceholderManageNumber:
                    placeholderValue = (openXmlElementDataContext.DataContext as Chapter).ManageNumber;
                    controlValue = (openXmlElementDataContext.DataContext as Chapter).ManageNumber;
                    break;
                case PlaceholderSectionName:
                    placeholderValue = (openXmlElementDataContext.DataContext as Chapter).SectionName;
                    controlValue = (openXmlElementDataContext.DataContext as Chapter).SectionName;
                    break;
                case PlaceholderSectionNumber:
                    placeholderValue = (openXmlElementDataContext.DataContext as Chapter).SectionNumber;
                    controlValue = (openXmlElementDataContext.DataContext as Chapter).SectionNumber;
                    break;
                // Scene tags take the chapter's ChapterTitle and ChapterNumber fields. The numbers
                // are strings and are written exactly as given.
                case PlaceholderSceneTitle:
                    placeholderValue = (openXmlElementDataContext.DataContext as Chapter).ChapterTitle;
                    controlValue = (openXmlElementDataContext.DataContext as Chapter).ChapterTitle;
                    break;
                case PlaceholderSceneNumber:
                    placeholderValue = (openXmlElementDataContext.DataContext as Chapter).ChapterNumber;
                    controlValue = (openXmlElementDataContext.DataContext as Chapter).ChapterNumber;
                    break;
                // The Type comparison is exact and case-sensitive. For a Param with Type
                // "parenthetical", this case leaves both values empty, which deletes the
                // ActionText control, while the case below fills the parenthetical control. One
                // template block therefore keeps only the control that fits the Param.
                case PlaceholderActionText:
                    if ((openXmlElementDataContext.DataContext as Param).Type != "action")
                        break;

                    placeholderValue = (openXmlElementDataContext.DataContext as Param).Text;
                    controlValue = (openXmlElementDataContext.DataContext as Param).Text;
                    break;
                // Same filter for "parenthetical". Any Type other than these two, including null,
                // removes both of these controls in that clone.
                case PlaceholderParamParenthetical:
                    if ((openXmlElementDataContext.DataContext as Param).Type == "parenthetical")
                    {
                        placeholderValue = (openXmlElementDataContext.DataContext as Param).Text;
                        controlValue = (openXmlElementDataContext.DataContext as Param).Text;
                    }
                    break;
            }

            // The control's tag is rewritten only when there is a value. The name and value, for
            // example Name and the cover's name, are combined by GetFullTagValue, and the result
            // is set as the tag.
            if (!string.IsNullOrEmpty(placeholderValue))
            {
                SetTagValue(openXmlElementDataContext.Element as SdtElement,
                    GetFullTagValue(placeholderName, placeholderValue));
            }

            // A null or empty value deletes the whole control, so a field missing from the JSON
            // leaves no blank control in the output. A tag with no case here is also deleted.
            if (!string.IsNullOrEmpty(controlValue))
            {
                SetContentOfContentControl(openXmlElementDataContext.Element as SdtElement, controlValue);
            }
            else
            {
                (openXmlElementDataContext.Element as SdtElement).Remove();
            }
        }

        /// <summary>
        /// Expands a repeated block. The control acts as a template: it is cloned once per list
        /// item with that item as the clone's context, and the template itself is then removed.
        /// </summary>
        protected override void RecursivePlaceholderFound(string placeholderTag,
            OpenXmlElementDataContext openXmlElementDataContext)
        {
            if (openXmlElementDataContext == null || openXmlElementDataContext.Element == null ||
       openXmlElementDataContext.DataContext == null) return;

            var placeholderName = string.Empty;
            var format = string.Empty;

            // As in the other handlers, the name read from the element decides the case.
            GetTagValue(openXmlElementDataContext.Element as SdtElement, out placeholderName, out format);

            switch (placeholderName)
            {
                // With a null Actors list, no clone is made but the template is still removed, so
                // the block disappears. With three actors, three clones are made, each bound to
                // one Actor.
                case PlaceholderActor:
                    if ((openXmlElementDataContext.DataContext as Role).Actors != null)
                        foreach (var actor in (openXmlElementDataContext.DataContext as Role).Actors)
                        {
                            CloneElementAndSetContentInPlaceholders(
                                new OpenXmlElementDataContext
                                {
                                    Element = openXmlElementDataContext.Element,
                                    DataContext = actor
                                });
                        }
                    // Removal comes after the loop because every clone is made from this same
                    // element.
                    openXmlElementDataContext.Element.Remove();
                    break;
                // The context here is the Book's Chapters list as JubenBody passed it down, and
                // each clone is bound to one Chapter.
                case PlaceholderScene:
                    // Unlike the other cases there is no null check on the list here; a JSON book
                    // without chapters passes a null data context, which the check above returns on.
                    foreach (var chapter in (openXmlElementDataContext.DataContext as List<Chapter>))
                    {
                        CloneElementAndSetContentInPlaceholders(
                            new OpenXmlElementDataContext
                            {
                                Element = openXmlElementDataContext.Element,
                                DataContext = chapter
                            });
                    }
                    openXmlElementDataContext.Element.Remove();
                    break;
                // Summary params. Each clone receives a Param, which the SummaryText tag then
                // reads.
                case PlaceholderParamSummary:
                    if ((openXmlElementDataContext.DataContext as Summary).Params != null)
                        foreach (var param in (openXmlElementDataContext.DataContext as Summary).Params)
                        {
                            CloneElementAndSetContentInPlaceholders(
                                new OpenXmlElementDataContext
                                {
                                    Element = openXmlElementDataContext.Element,
                                    DataContext = param
                                });
                        }
                    openXmlElementDataContext.Element.Remove();
                    break;
                // Note params. A null list again removes the block without cloning.
                case PlaceholderParamNote:
                    if ((openXmlElementDataContext.DataContext as Note).Params != null)
                        foreach (var param in (openXmlElementDataContext.DataContext as Note).Params)
                        {
                            CloneElementAndSetContentInPlaceholders(
                                new OpenXmlElementDataContext
                                {
                                    Element = openXmlElementDataContext.Element,
                                    DataContext = param
                                });
                        }
                    openXmlElementDataContext.Element.Remove();
                    break;
                // Params of one chapter. This block is nested inside a Scene clone, so its context
                // is a Chapter, and each Param clone is filtered by the action and parenthetical
                // cases.
                case PlaceholderParamScene:
                    if ((openXmlElementDataContext.DataContext as Chapter).Params != null)
                        foreach (var param in (openXmlElementDataContext.DataContext as Chapter).Params)
                        {
                            CloneElementAndSetContentInPlaceholders(
                                new OpenXmlElementDataContext
                                {
                                    Element = openXmlElementDataContext.Element,
                                    DataContext = param
                                });
                        }
                    openXmlElementDataContext.Element.Remove();
                    break;
            }
        }

        /// <summary>
        /// Handles the five top-level sections, whose context is the whole Book. The container
        /// control itself is kept, and each of its direct child elements is processed with the
        /// matching part of the Book.
        /// </summary>
        protected override void ContainerPlaceholderFound(string placeholderTag,
            OpenXmlElementDataContext openXmlElementDataContext)
        {

            // A null Book returns here, and the section stays as it is in the template.
            if (openXmlElementDataContext == null || openXmlElementDataContext.Element == null ||
    openXmlElementDataContext.DataContext == null) return;

            var placeholderName = string.Empty;
            var format = string.Empty;

            GetTagValue(openXmlElementDataContext.Element as SdtElement, out placeholderName, out format);

            switch (placeholderName)
            {
                case PlaceholderJubenCover:
                    // Each child is passed on with the Cover as context. The handlers in this
                    // class return early when that context is null, so a Book without a Cover
                    // leaves those controls unfilled.
                    foreach (var element in openXmlElementDataContext.Element.Elements())
                    {
                        SetContentInPlaceholders(new OpenXmlElementDataContext
                        {
                            Element = element,
                            DataContext = (openXmlElementDataContext.DataContext as Book).Cover
                        });
                    }
                    break;
                // Children receive the Summary. The ParamSummary block inside then repeats over
                // its Params.
                case PlaceholderJubenSummary:
                    foreach (var element in openXmlElementDataContext.Element.Elements())
                    {
                        SetContentInPlaceholders(new OpenXmlElementDataContext
                        {
                            Element = element,
                            DataContext = (openXmlElementDataContext.DataContext as Book).Summary
                        });
                    }
                    break;
                // Children receive the Role, which feeds ActorTitle and the Actor block.
                case PlaceholderJubenActors:
                    foreach (var element in openXmlElementDataContext.Element.Elements())
                    {
                        SetContentInPlaceholders(new OpenXmlElementDataContext
                        {
                            Element = element,
                            DataContext = (openXmlElementDataContext.DataContext as Book).Role
                        });
                    }
                    break;
                // Passes the chapter list itself rather than one Chapter, because the Scene block
                // inside does the per-chapter cloning.
                case PlaceholderJubenBody:
                    foreach (var element in openXmlElementDataContext.Element.Elements())
                    {
                        SetContentInPlaceholders(new OpenXmlElementDataContext
                        {
                            Element = element,
                            DataContext = (openXmlElementDataContext.DataContext as Book).Chapters
                        });
                    }
                    break;
                // Children receive the Note. The ParamNote block inside then repeats over its
                // Params.
                case PlaceholderJubenNote:
                    foreach (var element in openXmlElementDataContext.Element.Elements())
                    {
                        SetContentInPlaceholders(new OpenXmlElementDataContext
                        {
                            Element = element,
                            DataContext = (openXmlElementDataContext.DataContext as Book).Note
                        });
                    }
                    break;
            }
        }
    }




}
