/*
 * Event data carrying the ID of the distribution list a grid row acted on.
 */
using System;

namespace Selnomex.Tara.TaraWeb.DistributionLists
{
	public class DistListCtrlEvent: EventArgs
	{
		private int _distlistid = 0;
		public int DistListId
		{
			get { return _distlistid; }
			set { _distlistid = value; }
		}

	}
}
