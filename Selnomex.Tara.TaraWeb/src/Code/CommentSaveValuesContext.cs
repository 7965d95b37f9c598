/*
 * Keeps one CommentDTO together with an array of further CommentDTOs in two public fields, with no
 * methods, so both can be passed or returned as a single value.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Selnomex.Tara.BSInterface.DTOs;

using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;

using System.Web.Services;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using System.Resources;
using System.Web.UI.HtmlControls;
using System.Security.Policy;

namespace Selnomex.Tara.TaraWeb.Code
{
    public class CommentSaveValuesContext
    {
        public CommentDTO SavedComment;
        public CommentDTO[] OtherAffectedComments;
    }
}
