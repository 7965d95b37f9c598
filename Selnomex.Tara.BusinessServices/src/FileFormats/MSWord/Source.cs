/*
 * Lets an OpenXmlPowerTools Source carry two extra settable values, Mode and Id, alongside the
 * wrapped WmlDocument. Every constructor passes the document and the keepSections flag to the
 * base. Each one then sets only the extras it receives, and the rest stay null.
 */
using OpenXmlPowerTools;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public class Source: OpenXmlPowerTools.Source
    {
     
       public string Mode { get; set; }
       public string[] Id { get; set; }

      public Source(WmlDocument source, bool keepSections) : base(source, keepSections)
      {

      }

      /// <summary>
      /// Only this constructor passes a start and count range to the base, and it leaves both Mode
      /// and Id null.
      /// </summary>
      public Source(WmlDocument source, int start, int count, bool keepSections) : base(source, start,count, keepSections)
      {

      }

    public Source(WmlDocument source, string mode, bool keepSections) : base(source, keepSections)
    {
      Mode = mode;
    }
 
    public Source(WmlDocument source, string[] id, bool keepSections): base(source, keepSections)
    {
      Id = id;
    }

    public Source(WmlDocument source, string[] id, string mode, bool keepSections) : base(source, keepSections)
    {
      Id = id;
      Mode = mode;
    }
  }
}
