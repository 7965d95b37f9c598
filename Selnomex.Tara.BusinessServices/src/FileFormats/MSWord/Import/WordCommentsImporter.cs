/*
 * Turns Word comments and tracked changes found in a converted HTML file into comment records and
 * stores them in one database transaction. Extraction loads the HTML file and pulls out comments,
 * then tracked changes, then partial selections. It stamps review, document and category on every
 * record, cleans the WordML file, and writes both files back. Import fixes mentions and stores
 * each comment before its replies, so every reply can carry its parent's new id. A failure while
 * storing a comment or its replies is logged with the comment's JSON and rethrown, so the commit
 * is not reached.
 */
using HtmlAgilityPack;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Cleaners;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.PartialSelection;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Utils;
using Selnomex.Tara.BusinessServices.Mention;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.ServerJsRunner;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import
{
  public class WordCommentsImporter : IWordCommentsImporter
  {
    public virtual ICommentManager CommentManager { get; }
    public virtual RdbManager RdbManager { get; }
    public virtual LoginContext LoginContext { get; }
    public virtual ServerInfo.Methods ServerInfo { get; }
    public virtual IFileLogger Logger { get; }
    public virtual ToHtml ToHtml { get; }
    public string ConfigDir { get; }
    public ISelfHostInstance SelfHostedWebInstance { get; }

    public WordCommentsImporter(ICommentManager commentManager, RdbManager rdbManager,
      ServerInfo.Methods serverInfo, string configDir, ISelfHostInstance selfHostedWebInstance,
      LoginContext loginContext, IFileLogger logger, ToHtml toHtml)
    {
      this.CommentManager = commentManager;
      this.RdbManager = rdbManager;
      this.LoginContext = loginContext;
      this.ServerInfo = serverInfo;
      this.ConfigDir = configDir;
      this.SelfHostedWebInstance = selfHostedWebInstance;
      this.Logger = logger;
      this.ToHtml = toHtml;
    }

    /// <summary>
    /// Returns the number of top-level records extracted, comments plus tracked changes; replies
    /// are stored but not counted.
    /// </summary>
    public int ExtractAndImportComments(WordCommentImportContext importContext)
    {
      ImportCommentDto[] commentsToImport = ExtractComments(importContext);
      ImportComments(importContext, commentsToImport.ToArray());
      return commentsToImport.Length;
    }

    public virtual ImportCommentDto[] ExtractComments(WordCommentImportContext importContext)
    {
      var htmlCleaner = new HtmlCleaner();

      List<ImportCommentDto> comments = new List<ImportCommentDto>();
      HtmlDocument html1Document = WordExtractUtils.CreateHtmlDocument();
      html1Document.Load(importContext.Html1FilePath, Encoding.UTF8);
      var commentsToExtract = ExtractComments(importContext, html1Document, htmlCleaner, comments);
      // The order matters here. Original text is filled in on comments before tracked changes join
      // the list, and partial selections are processed for native comments only. Properties are
      // stamped after both lists are merged, so tracked changes get them too.
      ExtractTrackChanges(importContext, html1Document, htmlCleaner, comments);
      ExtractPartialSelections(html1Document, htmlCleaner, commentsToExtract);
      AssignStandardProperties(importContext, comments);
      // Both files are overwritten at their input paths, so afterwards those paths no longer hold
      // the unmodified conversion.
      CleanWordMl(importContext);
      SaveHtml1Changes(importContext, html1Document, htmlCleaner);

      return comments.ToArray();
    }

    private ImportCommentDto[] ExtractComments(WordCommentImportContext importContext, HtmlDocument html1Document, HtmlCleaner htmlCleaner, List<ImportCommentDto> comments)
    {
      htmlCleaner.FixCommentRangesOutsideParagraph(html1Document);

      var commentTextStartAndEndPos = new WordCommentExtractor(importContext.ExtractFilter, html1Document, ServerInfo, LoginContext, importContext.OwnerSubject?.CultureName);
      // The extractor returns groups of comments; they are flattened into one array, which both
      // the shared list and the partial-selection step use.
      var commentsToExtract = commentTextStartAndEndPos.Extract().Values.SelectMany(s => s).ToArray();
      comments.AddRange(commentsToExtract);
      htmlCleaner.CleanNativeComments(commentsToExtract);

      return commentsToExtract;
    }

    private void ExtractTrackChanges(WordCommentImportContext importContext, HtmlDocument html1Document, HtmlCleaner htmlCleaner, List<ImportCommentDto> comments)
    {
      using ITinyMceRoundtripRunner roundtripHtmlRunner = new TinyMceRoundtripRunner(ConfigDir, SelfHostedWebInstance);
      // The roundtrip runner is disposed when this method returns, after extraction has finished
      // with it.
      var trackChangesParser = new WordTrackChangeExtractor(
        importContext.ExtractFilter,
        html1Document,
        roundtripHtmlRunner,
        ToHtml, importContext.NbspReplacementEntity);
      var trackChangesToExtract = trackChangesParser.Extract().ToArray();
      // This runs while the list holds only native comments, so the tracked changes just extracted
      // are not passed to it.
      trackChangesParser.PopulateOriginalText(comments);
      comments.AddRange(trackChangesToExtract);
      htmlCleaner.CleanNativeTrackChanges(trackChangesToExtract);
    }

    private void ExtractPartialSelections(HtmlDocument html1Document, HtmlCleaner htmlCleaner, ImportCommentDto[] comments)
    {
      IPartialSelectionProcessor partialSelectionProcessor = new PartialSelectionProcessor();
      partialSelectionProcessor.ExtractPartialSelection(comments);
      htmlCleaner.CleanPartialSelections(html1Document);
    }

    private void SaveHtml1Changes(WordCommentImportContext importContext, HtmlDocument html1Document, HtmlCleaner cleaner)
    {
      html1Document.Save(importContext.Html1FilePath);

      //HACK
      //due to html agility pack issue with self-closing tags
      //revert self closing tags like <br/> to <br>
      cleaner.RevertSelfClosingTags(
        () => new StreamReader(importContext.Html1FilePath),
        () => new StreamWriter(importContext.Html1FilePath));
    }

    public virtual void CleanWordMl(WordCommentImportContext importContext)
    {
      // Loads, cleans and saves the WordML file in place, using the same extract filter as the
      // HTML extraction.
      XDocument wordMlDocument = XDocument.Load(importContext.WordMlFilePath);
      var cleaner = new WordMarkupCleaner(importContext.ExtractFilter, wordMlDocument);
      cleaner.RemoveAll();
      wordMlDocument.Save(importContext.WordMlFilePath);
    }

    /// <summary>
    /// Returns the count of top-level comments passed in. The finally block writes the end log line
    /// whether the transaction commits or an exception escapes.
    /// </summary>
    public virtual int ImportComments(WordCommentImportContext importContext, ImportCommentDto[] comments)
    {
      Logger.Log("Transaction started for import comments.");
      try
      {
        // One mention fixer is shared by every comment and reply in this import.
        var mentionFixer = new MentionFixer(importContext.PermissibleSubjectIds);
        using IDisposableRdbTransaction trans = RdbManager.GetDisposableRdbTransaction(null, null);
        foreach (var comment in comments)
        {
          try
          {
            comment.CommentText = mentionFixer.Fix(comment.CommentText);
            // The id returned by StoreComment becomes the comment's ObjectId, which StoreReplies
            // then uses as the parent id.
            comment.ObjectId = CommentManager.StoreComment(trans, importContext.LoginContext, comment);
            StoreReplies(trans, importContext, comment, mentionFixer);
          }
          catch (Exception ex)
          {
            // Members marked JsonIgnore, such as the HTML node lists and the replies, are left out
            // of this logged JSON.
            var serializedComment = JsonConvert.SerializeObject(comment);
            Logger.Log($"Unable to store comment due to exception {ex}, comment data: {Environment.NewLine}{serializedComment}");
            // Rethrowing stops the loop, so Commit below is never reached once any comment fails.
            throw;
          }
        }
        trans.Commit();
        return comments.Length;
      }
      finally
      {
        Logger.Log("Transaction ended for import comments.");
      }
    }

    private void StoreReplies(RdbTransaction trans, WordCommentImportContext importContext, ImportCommentDto comment, MentionFixer mentionFixer)
    {
      foreach (var reply in comment.Replies)
      {
        // The parent has just been stored, so its ObjectId here is the database id, not a Word id.
        reply.ParentCommentId = comment.ObjectId;
        reply.CommentText = mentionFixer.Fix(reply.CommentText);
        reply.ObjectId = CommentManager.StoreComment(trans, importContext.LoginContext, reply);
      }
    }

    public void AssignStandardProperties(WordCommentImportContext importContext, IEnumerable<ImportCommentDto> comments)
    {
      // SelfAndReplies spreads these values to replies as well as to the top-level records.
      foreach (var comment in comments.SelectMany(c => c.SelfAndReplies))
      {
        comment.ReviewId = importContext.ReviewId;
        comment.DocumentId = importContext.DocumentId;
        comment.CategoryText = importContext.CommentCategory;
      }
    }
  }
}
