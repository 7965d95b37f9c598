/*
 * Declares one validation step with no inputs and no return value, so an implementation cannot
 * report its outcome through a result.
 */
namespace Selnomex.Tara.BusinessServices.GetDocumentChecker
{
    public interface IGetDocumentChecker
    {
        void Validate();
    }
}
