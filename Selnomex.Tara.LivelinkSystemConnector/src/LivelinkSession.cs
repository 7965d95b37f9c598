/*
 * Holds shared Livelink connector pieces: an empty abstract base for interop sessions, a default
 * three-part name format, a source label built from a server's name, and a comparer that orders
 * version strings by number rather than text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using log4net;


namespace Selnomex.Tara.LivelinkSystemConnector
{
	public abstract class AbstractLivelinkInteropSession
	{
		protected AbstractLivelinkInteropSession()
		{}
	}

	public class InteropCommon
	{
		public const string DEFAULTNAMEFORMAT = "{0} {1} {2}";
		public static string GetExtSourceFromServer(LivelinkServer server)
		{
			// A server named "Main" gives "Livelink:Main".
			return "Livelink:" + server.Name;
		}

		internal class VersionComparer : IComparer
		{
			/// <summary>
			/// Dotted values compare by the first part, then the second, and any further parts are
			/// ignored. For example, "2.10" against "2.9" has equal firsts and 10 - 9 = 1, so
			/// "2.10" sorts after "2.9".
			/// </summary>
			public int Compare(object x, object y)
			{
				string a = x as string;
				string b = y as string;
				if (a.IndexOf('.') != -1)
				{
					string[] n = a.Split('.');
					string[] m = b.Split('.');
					int ni = int.Parse(n[0]);
					int mi = int.Parse(m[0]);
					if (ni - mi != 0)
						return ni - mi;

					ni = int.Parse(n[1]);
					mi = int.Parse(m[1]);
					return ni - mi;
				}
				else
					return int.Parse(a) - int.Parse(b);
			}
		}
	}
}
