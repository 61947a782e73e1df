/*
 * Runs BookToWordConverter over the Template.docx beside the test binaries and inspects the
 * generated body through its content controls, matched by the name part of their tags. Each test
 * fills one section of a Book and checks the text of the controls with that name and their order.
 * It also checks that controls for empty data are gone. Generate reopens the returned bytes
 * read-only, so the checks see exactly what GenerateDocument saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using WordDocumentGenerator.Library;
using Xunit;

namespace Book2Word.Tests
{
    public class ConverterTests
    {
        private static WordprocessingDocument Generate(Book book)
        {
            var info = new DocumentGenerationInfo
            {
                TemplateData = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Template.docx")),
                DataContext = book
            };
            var bytes = new BookToWordConverter(info).GenerateDocument();
            return WordprocessingDocument.Open(new MemoryStream(bytes), false);
        }

        private static Body BodyOf(Book book)
        {
            return Generate(book).MainDocumentPart.Document.Body;
        }

        private static List<SdtElement> Controls(OpenXmlElement root, string name)
        {
            // Tags are compared on the text before the first colon, so a filled control tagged
            // Name:value matches like an unfilled one; every content control under root is
            // expected to carry a Tag with a value.
            return root.Descendants<SdtElement>()
                .Where(e => e.SdtProperties.GetFirstChild<Tag>().Val.Value.Split(':')[0] == name)
                .ToList();
        }

        private static List<string> Texts(OpenXmlElement root, string name)
        {
            // InnerText joins all text under a control, so a control with nested controls yields
            // one concatenated string.
            return Controls(root, name).Select(e => e.InnerText).ToList();
        }

        /// <summary>
        /// Builds one Param per argument, in order, with only Text set.
        /// </summary>
        private static List<Param> Params(params string[] texts)
        {
            return texts.Select(t => new Param { Text = t }).ToList();
        }

        [Fact]
        public void CoverShowsEachFieldAndRemovesAnEmptyOne()
        {
            var body = BodyOf(new Book
            {
                Cover = new Cover
                {
                    Name = "Dawn", Author = "Ann Lee", Source = "Original", Type = "Film", Style = "Drama",
                    PublishDate = "2026-01-02", Contact = "ann@example.org", Copyright = ""
                }
            });

            var cover = Controls(body, "JubenCover").Single();
            Assert.Equal(new[] { "Dawn", "Ann Lee", "Original", "Film", "Drama", "2026-01-02", "ann@example.org" },
                cover.Descendants<SdtRun>().Select(e => e.InnerText));
            Assert.Empty(Controls(body, "Copyright"));
            var name = Controls(body, "Name").Single();
            // A filled control keeps its name and stores the value after a colon, as
            // GetFullTagValue builds it.
            Assert.Equal("Name:Dawn", name.SdtProperties.GetFirstChild<Tag>().Val.Value);
            // Filling clears the showing-placeholder mark and leaves one run, which still carries
            // the bold formatting.
            Assert.Null(name.SdtProperties.GetFirstChild<ShowingPlaceholder>());
            Assert.NotNull(name.Descendants<Run>().Single().RunProperties.Bold);
        }

        [Fact]
        public void SummaryShowsTitleShortSummaryAndEachParamInOrder()
        {
            var body = BodyOf(new Book
            {
                Summary = new Summary { SummaryTitle = "Summary", ShortSummary = "A pilot comes home.", Params = Params("First.", "Second.") }
            });

            Assert.Equal(new[] { "Summary" }, Texts(body, "SummaryTitle"));
            Assert.Equal(new[] { "A pilot comes home." }, Texts(body, "ShortSummary"));
            // Each Summary param yields one SummaryText control, in list order.
            Assert.Equal(new[] { "First.", "Second." }, Texts(body, "SummaryText"));
        }

        [Fact]
        public void CastShowsEachActorInOrderAndNoEntryWithoutActors()
        {
            var body = BodyOf(new Book
            {
                Role = new Role
                {
                    ActorTitle = "Cast",
                    Actors = new List<Actor>
                    {
                        new Actor { ActorSummary = "Ann", ActorDescription = "A pilot" },
                        new Actor { ActorSummary = "Bo", ActorDescription = "Her brother" }
                    }
                }
            });

            Assert.Equal(new[] { "Cast" }, Texts(body, "ActorTitle"));
            // Each actor yields one Actor control whose text joins summary and description with
            // nothing between them.
            Assert.Equal(new[] { "AnnA pilot", "BoHer brother" }, Texts(body, "Actor"));

            // With Actors left null, no Actor entry remains, while the JubenActors container still
            // shows its title, so its whole text is Cast.
            var empty = BodyOf(new Book { Role = new Role { ActorTitle = "Cast" } });
            Assert.Empty(Controls(empty, "Actor"));
            Assert.Equal("Cast", Controls(empty, "JubenActors").Single().InnerText);
        }

        [Fact]
        public void BodyShowsEachChapterAsASceneWithItsParamsByType()
        {
            var document = Generate(new Book
            {
                Chapters = new List<Chapter>
                {
                    new Chapter
                    {
                        ManageNumber = "I", ManageName = "Home", SectionNumber = "1", SectionName = "Arrival",
                        ChapterNumber = "1.1", ChapterTitle = "Airfield",
                        Params = new List<Param>
                        {
                            new Param { Type = "action", Text = "Rain falls." },
                            new Param { Type = "parenthetical", Text = "(quietly)" },
                            new Param { Type = "dialogue", Text = "Hello." }
                        }
                    },
                    new Chapter
                    {
                        ManageNumber = "I", ManageName = "Home", SectionNumber = "2", SectionName = "Night",
                        ChapterNumber = "2.1", ChapterTitle = "Kitchen",
                        Params = new List<Param> { new Param { Type = "action", Text = "She sits." } }
                    }
                }
            });
            var body = document.MainDocumentPart.Document.Body;

            // No errors means the cloned and filled scenes still form valid Open XML.
            Assert.Empty(new OpenXmlValidator().Validate(document));
            var scenes = Controls(body, "Scene");
            Assert.Equal(new[] { "1.1", "2.1" }, Texts(body, "SceneNumber"));
            Assert.Equal(new[] { "Airfield", "Kitchen" }, Texts(body, "SceneTitle"));
            // A scene's first three paragraphs are its headings, each joining a number and a name
            // with a space.
            Assert.Equal(new[] { "I Home", "1 Arrival", "1.1 Airfield" },
                scenes[0].Descendants<Paragraph>().Take(3).Select(p => p.InnerText));
            Assert.Equal("2 Night", scenes[1].Descendants<Paragraph>().ElementAt(1).InnerText);

            // Each param becomes one ParamScene control, and its Type decides which inline control
            // survives. Action keeps ActionText, parenthetical keeps ParamParenthetical, and
            // dialogue keeps no SdtRun at all.
            var lines = Controls(scenes[0], "ParamScene");
            Assert.Equal(3, lines.Count);
            Assert.Equal(new[] { "Rain falls." }, Texts(lines[0], "ActionText"));
            Assert.Empty(Controls(lines[0], "ParamParenthetical"));
            Assert.Equal(new[] { "(quietly)" }, Texts(lines[1], "ParamParenthetical"));
            Assert.Empty(Controls(lines[1], "ActionText"));
            Assert.Empty(lines[2].Descendants<SdtRun>());
            Assert.Equal(new[] { "She sits." }, Texts(scenes[1], "ActionText"));
        }

        [Fact]
        public void NotesShowTitleAndEachParam()
        {
            var body = BodyOf(new Book { Note = new Note { NoteTitle = "Notes", Params = Params("Shot on film.", "No score.") } });

            Assert.Equal(new[] { "Notes" }, Texts(body, "NoteTitle"));
            // Note params appear as NoteText controls in list order.
            Assert.Equal(new[] { "Shot on film.", "No score." }, Texts(body, "NoteText"));
        }
    }
}
