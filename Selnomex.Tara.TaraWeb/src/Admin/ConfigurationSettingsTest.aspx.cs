/*
 * Looks up one configuration entry for a chosen object and shows the setting it resolves to. On
 * the first request the three text boxes are seeded with sample inputs. A click on btnGo parses
 * them and asks the business layer for the matching ConfigDTO. It then fills the result labels, or
 * hides the table and clears them when nothing is found.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class ConfigurationSettingsTest : TaraPage
    {
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Seed the inputs only on the first request, so values the user typed survive
            // postbacks.
            if (!IsPostBack)
            {
                txtBoxObjectType.Text = "Workgroup";
                txtBoxObjectId.Text = "1";
                txtBoxEntryName.Text = "AllowDownload";
            }
        }

        protected void btnGo_OnClick(object sender, EventArgs e)
        {
            // Enum.Parse ignores case here, so "workgroup" also works, but a name that is not an
            // ObjectType member throws instead of showing a message.
            ObjectType objectType = (ObjectType)Enum.Parse(typeof(ObjectType), txtBoxObjectType.Text, true);
            // TryParse leaves objectId at 0 for text that is not a number, and the check below
            // treats 0 as "no input".
            int objectId; int.TryParse(txtBoxObjectId.Text, out objectId);
            string entryName = txtBoxEntryName.Text;

            // With an id of 0 or an empty entry name nothing runs, and the result panel keeps
            // whatever it showed before.
            if ((objectId != 0) && (!String.IsNullOrEmpty(entryName)))
            {
                ConfigDTO dto = _bsMgr.Configs.GetConfiguration(_loginContext, objectType, objectId, entryName);

                pnResult.Visible = true;
                if (dto != null)
                {
                    tblResult.Visible = true;
                    lblResult.Text = "Results";
                    lblActualObjectIdValue.Text = dto.RefObjectId.ToString();
                    lblActualObjectTypeValue.Text = dto.RefObjectType.ToString();
                    lblLineageValue.Text = dto.Lineage;
                    // Shows the number followed by its boolean reading, e.g. "1 (True)".
                    lblIntParam1Value.Text = dto.IntParam1 + " (" + dto.IsIntParam1True + ")";
                    lblStringParam1Value.Text = dto.StringParam1;
                    lblIsInheritedValue.Text = dto.IsInherited.ToString();
                    lblAllowChangeValue.Text = dto.AllowChange.ToString();
                    lblAllowOverrideValue.Text = dto.AllowOverride.ToString();
                }
                else
                {
                    // Every value label is cleared so nothing from an earlier lookup stays on
                    // screen.
                    tblResult.Visible = false;
                    lblResult.Text = "No Results Found!";
                    lblActualObjectIdValue.Text = String.Empty;
                    lblActualObjectTypeValue.Text = String.Empty;
                    lblLineageValue.Text = String.Empty;
                    lblIntParam1Value.Text = String.Empty;
                    lblStringParam1Value.Text = String.Empty;
                    lblIsInheritedValue.Text = String.Empty;
                    lblAllowChangeValue.Text = String.Empty;
                    lblAllowOverrideValue.Text = String.Empty;
                }
            }
        }
    }
}
