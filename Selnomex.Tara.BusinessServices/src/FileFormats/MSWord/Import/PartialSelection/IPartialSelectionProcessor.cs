/*
 * Declares extraction of partial selections from any number of imported comments, passed as
 * params.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.PartialSelection
{
    public interface IPartialSelectionProcessor
    {
        void ExtractPartialSelection(params ImportCommentDto[] comments);
    }
}
