/*
 * Declares adding and removing restrictions on a document read from a stream, for a given format,
 * protection settings and password. Each call returns the resulting bytes and takes a file logger.
 * On removal the password is optional and defaults to null.
 */
using Selnomex.Tara.BSInterface;
using System.IO;

namespace Selnomex.Tara.BusinessServices.OpenSpaces
{
    public interface IOpenSpaceDocumentHandler
    {
        byte[] AddDocumentRestriction(IFileLogger fileLogger, Stream documentStream, string format, OpenSpaceDocumentProtectionSettings settings, string password);
        byte[] RemoveDocumentRestriction(IFileLogger fileLogger, Stream documentStream, string format, OpenSpaceDocumentProtectionSettings settings, string password = null);
    }
}
