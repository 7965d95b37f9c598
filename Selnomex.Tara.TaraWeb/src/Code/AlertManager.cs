/*
 * Reads, saves and deletes alert messages, which are stored as system settings rows. Each method
 * casts the given business-service object to the SystemSettings methods and passes the login
 * context through. Only GetAlertList adds logic of its own: it keeps rows whose two date
 * parameters put the current time inside their window.
 */
#region uses

using System;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs; 
#endregion uses



namespace Selnomex.Tara.TaraWeb.Code
{
	public class AlertManager
	{
		#region declarations
        
		protected string _alertMessage;


		#endregion declarations


		/// <summary>
		/// To get the alerts that are currently active.
		/// </summary>
		public IList GetAlertList(BSInterface.BSInterface bsMgr, LoginContext loginContext)
		{
			SettingsDTO dto = new SettingsDTO();
			dto.RefObjectType = "System";
			dto.RefObjectId = SystemSettings.OBJECT_REF_ALERT;
			dto.EntryName = "AlertMessage";

			// Fetches at most 100 matching rows from the first one, so any further alerts are
			// never considered.
			IList lstSettings = ((Selnomex.Tara.BSInterface.SystemSettings.Methods)bsMgr).ListSettings(loginContext, dto, 0, 100);
			IList lstAlertSettingsToShow = new ArrayList();

			foreach (SettingsDTO oneAlertInList in lstSettings)
			{
				// Both bounds are strict: an alert with DateParam1 09:00 and DateParam2 17:00
				// shows from just after 09:00 until just before 17:00. The clock is read
				// separately for each bound.
				if (oneAlertInList.DateParam1 < System.DateTime.Now && oneAlertInList.DateParam2 > System.DateTime.Now)
					lstAlertSettingsToShow.Add(oneAlertInList);
			}

			return lstAlertSettingsToShow;
		}

		/// <summary>
		/// To get alert message.
		/// </summary>
		public SettingsDTO GetAlertMessage(BSInterface.BSInterface bsMgr, LoginContext loginContext, SettingsDTO dtoAlert)
		{
			// Asks for one row only and returns it, or null when nothing matches dtoAlert.
			SettingsDTO[] lstAlertsettindDtos = ((Selnomex.Tara.BSInterface.SystemSettings.Methods)bsMgr).ListSettings(loginContext, dtoAlert, 0, 1);
			if (lstAlertsettindDtos.Length > 0)
				return lstAlertsettindDtos[0];
			return null;
		}
        
		/// <summary>
		/// To save alert message.
		/// </summary>
		public void SaveAlertMessage(BSInterface.BSInterface bsMgr, LoginContext loginContext, SettingsDTO dto)
		{
			((Selnomex.Tara.BSInterface.SystemSettings.Methods)bsMgr).SaveSettings(loginContext, dto);
		}

		/// <summary>
		/// To delete alert message.
		/// </summary>
		public void DeleteAlertMessage(BSInterface.BSInterface bsMgr, LoginContext loginContext, int objectId)
		{
			((Selnomex.Tara.BSInterface.SystemSettings.Methods)bsMgr).DeleteSettings(loginContext, objectId);
		}

		/// <summary>
		/// To delete alert message.
		/// </summary>
		public int DeleteAlertMessage(BSInterface.BSInterface bsMgr, LoginContext loginContext, int[] objectId)
		{
			// Unlike the single-id overload, this passes back the integer that DeleteSettings
			// returns.
			return ((Selnomex.Tara.BSInterface.SystemSettings.Methods)bsMgr).DeleteSettings(loginContext, objectId);
		}
	}
}
