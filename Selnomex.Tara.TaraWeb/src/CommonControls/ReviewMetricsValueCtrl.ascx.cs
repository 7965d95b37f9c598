/*
 * Shows and reads one review metric value, using a text box for string metrics, a number box for
 * integer metrics and a dropdown for selections. The metric DTO is kept in control state, which
 * OnInit registers, so it survives postbacks without the host setting it again. OnPreRender
 * applies the definition's limits or binds the dropdown, and ReviewMetricsValue reads back the
 * input that matches the metric type.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;


namespace Selnomex.Tara.TaraWeb.CommonControls
{

    public class ReviewMetricsValueCtrl : UserControl
    {
        protected Panel Container;
        protected TextBox tbxString;
        protected TextBox tbxInteger;
        protected DropDownList ddlSelection;
        protected Label lblErrorMessage;

        public ReviewMetricsValueDTO ReviewMetricsValueDto { get; set; }

        /// <summary>
        /// Called only because OnInit registers for control state; it restores the DTO saved on the
        /// previous request.
        /// </summary>
        protected override void LoadControlState(object savedState)
        {
            ReviewMetricsValueDto = (ReviewMetricsValueDTO)savedState;
        }

        protected override object SaveControlState()
        {
            return ReviewMetricsValueDto;
        }

        /// <summary>
        /// Null when the definition is not a selections definition, has no selections, or has only
        /// null entries. Otherwise a blank first entry is added, so {"Low","High"} becomes
        /// {"","Low","High"} and leaving the value unchosen is possible.
        /// </summary>
        private List<string> DropDownListSelection => (ReviewMetricsValueDto?.Definition as SelectionsDefinition)
            ?.Selections?.Any(x => x != null) != true ? null
            : (ReviewMetricsValueDto?.Definition as SelectionsDefinition)
            ?.Selections.Prepend("")
            .ToList();

        private void DataBindDropDownList()
        {
            ddlSelection.DataSource = DropDownListSelection;
            ddlSelection.DataBind();

            // A null stored value matches the blank entry; a value that is not in the list leaves
            // the default selection.
            var selectedListItem = ddlSelection.Items.FindByValue(ReviewMetricsValueDto?.MetricsValue ?? "");
            if ((selectedListItem != null))
            {
                selectedListItem.Selected = true;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            Page.RegisterRequiresControlState(this);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Limits are set as HTML attributes: maxlength for strings, and min and max for integers
        /// only where the definition gives them.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (ReviewMetricsValueDto != null && ReviewMetricsValueDto.Type == ReviewMetricsType.Selection)
            {
                DataBindDropDownList();
            }
            else if (ReviewMetricsValueDto != null && ReviewMetricsValueDto.Type == ReviewMetricsType.String)
            {
                if (ReviewMetricsValueDto?.Definition is StringDefinition)
                {
                    var stringDefinition = (StringDefinition)ReviewMetricsValueDto.Definition;
                    tbxString.Attributes.Add("maxlength", stringDefinition.MaxLength.ToString());
                }
            }
            else if (ReviewMetricsValueDto != null && ReviewMetricsValueDto.Type == ReviewMetricsType.Integer)
            {
                if (ReviewMetricsValueDto?.Definition is IntegerDefinition)
                {
                    var integerDefinition = (IntegerDefinition)ReviewMetricsValueDto.Definition;

                    if (integerDefinition.MaxValue.HasValue)
                    {
                        tbxInteger.Attributes.Add("max", integerDefinition.MaxValue.Value.ToString());
                    }

                    if (integerDefinition.MinValue.HasValue)
                    {
                        tbxInteger.Attributes.Add("min", integerDefinition.MinValue.Value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Requires ReviewMetricsValueDto to be set; any type other than the three handled gives an
        /// empty string.
        /// </summary>
        public string ReviewMetricsValue
        {
            get
            {
                var result = "";

                switch (ReviewMetricsValueDto.Type)
                {
                    case ReviewMetricsType.String:
                        result = tbxString.Text;
                        break;

                    case ReviewMetricsType.Integer:
                        result = tbxInteger.Text;
                        break;

                    case ReviewMetricsType.Selection:
                        result = ddlSelection.SelectedValue;
                        break;
                }

                return result;
            }
        }
    }
}
