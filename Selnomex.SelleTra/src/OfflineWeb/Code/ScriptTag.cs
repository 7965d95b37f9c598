/*
 * Local script tag type that TagBlock collects as a script URL.
 */
using System.Web;
using log4net;
namespace Selnomex.SelleTra.OfflineWeb.Code
    {
    public class ScriptTag : Selnomex.Tara.TaraWeb.Code.TagBlock.ScriptTag
    {
    }
}
