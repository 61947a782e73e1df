/*
 * Parses one JSON book with Book.getFromJsonStr and checks that each section in the JSON reaches
 * its property, nested lists included, and that a section absent from the JSON stays null.
 */
using Xunit;

namespace Book2Word.Tests
{
    public class BookJsonTests
    {
        [Fact]
        public void ReadsEverySectionAndLeavesAMissingOneNull()
        {
            var book = Book.getFromJsonStr(@"{
                ""Cover"": { ""Name"": ""Dawn"", ""PublishDate"": ""2026-01-02"" },
                ""Summary"": { ""SummaryTitle"": ""Summary"", ""Params"": [ { ""Text"": ""One"" }, { ""Text"": ""Two"" } ] },
                ""Role"": { ""ActorTitle"": ""Cast"", ""Actors"": [ { ""ActorSummary"": ""Ann"", ""ActorDescription"": ""A pilot"" } ] },
                ""Chapters"": [ { ""ChapterNumber"": ""1"", ""Params"": [ { ""Type"": ""action"", ""Text"": ""Rain."" } ] } ]
            }");

            Assert.Equal("Dawn", book.Cover.Name);
            Assert.Equal("2026-01-02", book.Cover.PublishDate);
            Assert.Equal(new[] { "One", "Two" }, book.Summary.Params.ConvertAll(p => p.Text));
            Assert.Equal("A pilot", Assert.Single(book.Role.Actors).ActorDescription);
            // Assert.Single fails unless the list has exactly one item and then returns that item,
            // so this checks both the chapter count and the param count.
            var param = Assert.Single(Assert.Single(book.Chapters).Params);
            Assert.Equal("action", param.Type);
            Assert.Equal("Rain.", param.Text);
            // The JSON has no Note key, so the property is left null.
            Assert.Null(book.Note);
        }
    }
}
