using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Mention;
using Xunit;

namespace Tara.Tests.BusinessServices.Mention
{
    public class MentionTests
    {
        // "@{id}" marks a mentioned user; ids too large for an int are dropped, and the same
        // mention in several comments is given once, so the renderer's cache never sees it twice.
        [Fact]
        public void PlaceholdersAreParsedAndMadeDistinctAcrossComments()
        {
            var parser = new CommentDtoMentionParser();
            var comments = new[]
            {
                new CommentDTO { CommentText = "see @{42} and @{99999999999}" },
                new CommentDTO { CommentText = "@{42}, @{7}" },
            };

            var placeholders = parser.ParsePlaceholders(comments).ToList();

            Assert.Equal(new[] { 42, 7 }, placeholders.Select(p => p.Value));
            Assert.Equal("@{42}", placeholders[0].Key);
            Assert.Empty(new MentionParser().ParsePlaceholders((string)null));
        }

        // A mention of a user the lookup does not return is shown as a deleted user.
        [Fact]
        public void RenderedTextNamesKnownUsersAndMarksUnknownOnes()
        {
            var renderer = new MentionRenderer<CommentDTO>(new CommentDtoMentionParser(), new PlainTextMentionFormatter());
            var comment = new CommentDTO { CommentText = "@{1} asks @{2}" };

            renderer.Analyze(comment, ids => ids.Where(id => id == 1).Select(id => new SubjectDTO { ObjectId = id, FullName = "Ann" }));

            Assert.Equal("Ann asks \"Deleted User\"", renderer.RenderText(comment.CommentText));
        }
    }
}
