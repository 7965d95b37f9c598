/*
 * Adapts an EmailQueueEntryDTO for data binding. init stores the DTO and a DTOWrapperContext, and
 * the properties expose the entry, its recipient and its status. EmailType appends the reminder
 * interval to reminder entries, StatusText turns the status code into a localized label, and
 * StartDate is formatted through AppManager for the login context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class EmailQueueEntryDTOWrapper : WrapperDataSource.Wrapper
    {

        private EmailQueueEntryDTO _obj;
        private DTOWrapperContext _context;

        public void init(object obj, object context)
        {
            _obj = (EmailQueueEntryDTO)obj;
            _context = (DTOWrapperContext)context;
        }
        public string ObjectId
        {
            get
            {
                return _obj.ObjectId.ToString();
            }
        }
        public string EmailType
        {
            get
            {
                string ret = _obj.EmailType;
                // Only the exact, case-sensitive value "Reminder" gets an interval suffix; other
                // types are returned as stored. The suffix contains &nbsp;, so it needs HTML
                // rendering.
                if (ret.Equals("Reminder"))
                {
                    // ReminderDays is counted in hours here: below 24 it is shown directly, so 5
                    // gives " (5&nbsp;" followed by the CustomResource22 label.
                    if (_obj.ReminderDays < 24)
                    { // hour(s)
                        ret += " (" + _obj.ReminderDays + "&nbsp;";
                        ret += Resources.DTOWrappers.CustomResource22 + ")";
                    }
                    else if (_obj.ReminderDays % 24 == 0)
                    { // day(s)
                        // Whole multiples of 24 show as days only, so 48 gives 2 followed by the
                        // CustomResource11 label.
                        ret += " (" + (_obj.ReminderDays / 24).ToString() + "&nbsp;" + Resources.DTOWrappers.CustomResource11 + ")";
                    }
                    else
                    {
                        // Otherwise days and leftover hours are both shown: 30 gives 30 / 24 = 1
                        // with the CustomResource11 label, then 30 % 24 = 6 with the
                        // CustomResource22 label.
                        ret += " (" + Math.Ceiling(Convert.ToDouble(_obj.ReminderDays / 24)).ToString() + "&nbsp;" + Resources.DTOWrappers.CustomResource11 + " " + (_obj.ReminderDays % 24).ToString() + " " + Resources.DTOWrappers.CustomResource22 + ")";
                    }
                }

                return ret;
            }
        }
        public string RecipientName
        {
            get
            {
                return _obj.Recipient.FullName;
            }
        }
        public string RecipientMailAddress
        {
            get
            {
                return _obj.Recipient.MailAddress;
            }
        }
        public string Status
        {
            get
            {
                return _obj.Status;
            }
        }

        public string StatusText
        {
            get
            {
                string ret = _obj.Status;
                switch (ret)
                {
                    case "C":
                        return Resources.DTOWrappers.CustomResource12;
                    case "F":
                        return Resources.DTOWrappers.CustomResource4;
                    case "P":
                        return Resources.DTOWrappers.CustomResource3;
                    case "Q":
                        return Resources.DTOWrappers.CustomResource13;
                    // Unknown codes and null produce null.
                    default:
                        return null;

                }
            }
        }
        public string StartDate
        {
            get
            {
                return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.StartDate, true);
            }
        }
        public string OutputText
        {
            get
            {
                return _obj.OutputText;
            }
        }
        public System.Collections.IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new NotImplementedException();
        }
    }
}
