/*
 * Abstract base for paragraph-content structures initialised from a stream.
 */
using System.IO;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.Base
{
    public abstract class BaseParagraphContentsStructure
    {
        public abstract void Init(Stream stream);
    }
}
