/*
 * Plain data holder pairing a string Id with a modified flag and a list of paragraph id strings.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.WordControls
{
    public class WordControlChanges
    {
        #region Fields 

        public string Id { get; set; }
        public bool IsModified { get; set; }
        public List<string> ParagraphIds { get; set; }

        #endregion Fields 
    }
}
