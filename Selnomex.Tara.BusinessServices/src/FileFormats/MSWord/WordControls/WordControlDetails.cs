/*
 * Plain string holder for a Word control's title, tag and id.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.WordControls
{
    public class WordControlDetails
    {
        public string Title { get; set; }
        public string Tag{ get; set; }
        public string WordControlId { get; set; }
    }
}
