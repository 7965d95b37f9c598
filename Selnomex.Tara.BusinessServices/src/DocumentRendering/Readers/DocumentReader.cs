/*
 * Wraps a StreamReader so that document-parsing nodes share one read position and can see the last
 * line taken through CurrentLine.
 */
using System.IO;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.Readers
{
    public class DocumentReader
    {
        public StreamReader Reader { get; private set; }
        public string CurrentLine { get; private set; }
        public DocumentReader(StreamReader reader)
        {
            Reader = reader;
        }

        public bool IsEndOfStream
        {
            get
            {
                return Reader.EndOfStream;
            }
        }

        /// <summary>
        /// A non-null argument is stored and returned without advancing the stream. Null reads the
        /// next line, which is null at end of stream.
        /// </summary>
        public string ReadLine(string currentLine)
        {
            if (currentLine == null)
            {
                this.CurrentLine = Reader.ReadLine();
            }
            else
            {
                this.CurrentLine = currentLine;
            }
            
            return this.CurrentLine;
        }
    }
}
