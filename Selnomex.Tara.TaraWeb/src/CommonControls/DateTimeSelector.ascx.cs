/*
 * Lets the user pick a date on a calendar and, unless IsDateOnly is set, an hour and a
 * quarter-hour from dropdowns; SelectedDate adds the dropdown values to the calendar date. Setting
 * SelectedDate selects the day, shows it in the label and selects the hour and the minute rounded
 * up to a quarter, which can push the hour and even the day forward. A calendar click only updates
 * the label, marks SpecifiedDate and raises SelectionChanged.
 */
#region

using System;
using System.Web.UI.WebControls;
using Selnomex.Tara.TaraWeb.Code;

#endregion

namespace Selnomex.Tara.TaraWeb.CommonControls
{
	/// <summary>
	/// Summary description for DateTimeSelector.
	/// </summary>
	public class DateTimeSelector : TaraControlLoggedin
    {
        protected Panel pn_Time;
        protected Label Label1;
        protected Label lbl_EndDate;
        protected Label Label2;
        protected DropDownList cbo_EndTimeHours;
        protected DropDownList cbo_EndTimeMins;
        protected Calendar cal_EndDate;

        /// <summary>
        /// Set only by a calendar click, not by the SelectedDate setter. As a plain field it starts
        /// false on every request.
        /// </summary>
        protected bool hasSpecifiedDate = false;

		protected bool _IsDateOnly = false;
        public bool IsDateOnly
        {
            get
            {
                return _IsDateOnly;
            }
            set
            {
                _IsDateOnly = value;
            }
        }

		public DateTime SelectedDate
		{
			get
			{
				DateTime selectedDateTime;

				selectedDateTime = cal_EndDate.SelectedDate;
				// For example, 5 March with "14" and "30" selected gives 5 March 14:30. The
				// dropdown values must parse as integers.
				selectedDateTime = selectedDateTime.AddHours(int.Parse(cbo_EndTimeHours.SelectedValue));
				selectedDateTime = selectedDateTime.AddMinutes(int.Parse(cbo_EndTimeMins.SelectedValue));

				return selectedDateTime;
			}
			set
			{
				// The calendar only gets the day part; the time is kept in the dropdowns.
				DateTime selectedDate = new DateTime(value.Year, value.Month, value.Day);

				// we should only capture the label information
				cal_EndDate.SelectedDate = selectedDate;
                cal_EndDate.VisibleDate = selectedDate;

                // The full value, time included, is passed so the dropdowns are set too.
                ShowEndDate(value, true);
			}
		}

        public bool SpecifiedDate
        {
            get
            {
                return hasSpecifiedDate;
            }
        }

		#region server events

        protected void Page_Load(object sender, EventArgs e)
		{
            // Hiding the panel does not change the getter, which still adds the dropdown values.
            pn_Time.Visible = !this._IsDateOnly;
		}

		#endregion		

		#region utility methods

		private void ShowEndDate(DateTime endDate, bool includeTime)
		{	
			// setup the due date
            lbl_EndDate.Text = Owner.AppManager.FormatDateForDisplay(Owner.LoginContext, endDate, false);
			if (includeTime)
			{			
				cbo_EndTimeHours.SelectedValue = endDate.ToString("HH");
				// This must follow the hour selection, because rounding past 45 moves that
				// selected hour forward. For example, 09:50 becomes 10:00.
				cbo_EndTimeMins.SelectedValue = FormatMinuteToQuarter(int.Parse(endDate.ToString("mm")));
			}
		}

		/// <summary>
		/// Format minute to nearest quarter.
		/// </summary>
		/// <param name="inTimeMin">The in time min.</param>
		/// <returns></returns>
		private string FormatMinuteToQuarter(int inTimeMin)
		{
			string outTimeMin;

			// Rounds up to a quarter: 0 gives "00", 7 gives "15", 16 gives "30" and 44 gives "45".
			if (inTimeMin > 0 && inTimeMin <= 15)
			{
				outTimeMin = "15";

			}
			else if (inTimeMin > 15 && inTimeMin <= 30)
			{
				outTimeMin = "30";

			}
			else if (inTimeMin > 30 && inTimeMin <= 45)
			{
				outTimeMin = "45";

			}
			else if (inTimeMin > 45)
			{
				// Moves to the next hour item and wraps from the last item to the first; on a wrap
				// the date is advanced too, so 23:50 becomes 00:00 of the next day.
				if (cbo_EndTimeHours.SelectedIndex >= cbo_EndTimeHours.Items.Count - 1)
				{
					cal_EndDate.SelectedDate = cal_EndDate.SelectedDate.AddDays(1);
					cal_EndDate.VisibleDate = cal_EndDate.SelectedDate;
					lbl_EndDate.Text = Owner.AppManager.FormatDateForDisplay(Owner.LoginContext, cal_EndDate.SelectedDate, false);
				}
				// Moves to the next hour item, or back to the first item when the last one is
				// selected.
				cbo_EndTimeHours.SelectedIndex = (cbo_EndTimeHours.SelectedIndex >= cbo_EndTimeHours.Items.Count - 1) ? cbo_EndTimeHours.SelectedIndex = 0 : cbo_EndTimeHours.SelectedIndex + 1;
				outTimeMin = "00"; 
			}
			else
			{
				outTimeMin = "00";
			}

			return outTimeMin;
		}

        #endregion

        #region Event handling
        public delegate void EventHandler(object obj, EventArgs e);

        public event EventHandler SelectionChanged;

        protected void SelectionChangedEvent()
        {
            // The event is raised only when there is at least one subscriber.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Passing false leaves the hour and minute dropdowns as they are.
        /// </summary>
        protected void cal_EndDate_SelectionChanged(object sender, EventArgs e)
        {
            // show the selected date
            ShowEndDate(cal_EndDate.SelectedDate, false);

            hasSpecifiedDate = true;

            SelectionChangedEvent();
        }

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
		}
		#endregion
    }
}
