/*
 * Local style tag type that TagBlock collects as a stylesheet URL.
 */
using System.Web;
using log4net;
namespace Selnomex.SelleTra.OfflineWeb.Code
    {
    public class StyleTag:Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag
    {
      }
}
