/*
 * Extends the core service contract with disposal and a user lookup that takes a token and two
 * boolean filters.
 */
using System;
using System.ServiceModel;
using Selnomex.Tara.QPulseSystemConnector.QPulseWS;

namespace Selnomex.Tara.QPulseSystemConnector
{
	public interface IQPulseCore : Selnomex.Tara.QPulseSystemConnector.QPulseWS.ICore, IDisposable
	{
		User[] GetPeopleWithPolicy(string token, bool showUsersOnly, bool showArchived);
	}
}
