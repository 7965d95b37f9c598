/*
 * Six paragraph kinds; TXT is zero, the default value.
 */
namespace Selnomex.Tara.BSInterface 
{
    public enum ParagraphType
    {
        TXT,
        TBL,
        ROW,
        COL,
        NUM,
        IMG
    }
}
