/*
 * Plain data classes that a JSON book is read into with Json.NET and that the converter reads
 * from. Book holds the five parts matching the template's five sections, and Chapter, Summary and
 * Note each carry a list of Param entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Book2Word
{
    public class Book
    {
        public Cover Cover { get; set; }

        public Summary Summary { get; set; }

        public Role Role { get; set; }

        public List<Chapter> Chapters { get; set; }

        public Note Note { get; set; }

        /// <summary>
        /// Json.NET matches JSON property names to these properties without regard to case by
        /// default. Properties absent from the JSON stay null, which the converter treats as a
        /// missing section or value.
        /// </summary>
        public static Book getFromJsonStr(string jsonStr)
        {
            return JsonConvert.DeserializeObject<Book>(jsonStr);
        }
    }

    public class Role
    {
        public string ActorTitle { get; set; }

        public List<Actor> Actors { get; set; }
    }

    /// <summary>
    /// Each Chapter fills one Scene clone. ChapterTitle and ChapterNumber go into the SceneTitle
    /// and SceneNumber tags.
    /// </summary>
    public class Chapter
    {
        public string ManageName { get; set; }

        public string ManageNumber { get; set; }

        public string SectionName { get; set; }

        public string SectionNumber { get; set; }

        public string ChapterTitle { get; set; }

        public string ChapterNumber { get; set; }

        public List<Param> Params { get; set; }
    }

    public class Cover
    {
        public string Name { get; set; }
        public string Author { get; set; }
        public string Source { get; set; }
        public string Type { get; set; }
        public string Style { get; set; }
        public string PublishDate { get; set; }
        public string Contact { get; set; }
        public string Copyright { get; set; }
    }

    public class Summary
    {
        public string SummaryTitle { get; set; }
        public string ShortSummary { get; set; }
        public List<Param> Params { get; set; }
    }

    public class Note
    {
        public string NoteTitle { get; set; }
        public List<Param> Params { get; set; }
    }

    public class Actor
    {
        public string ActorSummary { get; set; }
        public string ActorDescription { get; set; }
    }

    /// <summary>
    /// Unlike Chapter, this class holds its number as an int.
    /// </summary>
    public class Scene
    {
        public string SectionName { get; set; }
        public string SectionSummary { get; set; }
        public string SceneTitle { get; set; }
        public int SceneNumber { get; set; }
        public List<Param> Params { get; set; }
    }

    /// <summary>
    /// In scene params, Type decides which tag Text goes into and is matched exactly against
    /// "action" and "parenthetical". Summary and note params do not read Type.
    /// </summary>
    public class Param
    {
        public string Type { get; set; }
        public string Text { get; set; }
    }
    
}
