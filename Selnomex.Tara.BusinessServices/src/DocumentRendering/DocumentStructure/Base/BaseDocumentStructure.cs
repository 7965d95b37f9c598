/*
 * Abstract base for document structures that are initialised from a stream plus a root URL and can
 * be cloned.
 */
using System;
using System.IO;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.Base
{
    public abstract class BaseDocumentStructure : ICloneable
    {
        public abstract void Init(Stream stream, string rootUrl);

        public abstract object Clone();
    }
}
