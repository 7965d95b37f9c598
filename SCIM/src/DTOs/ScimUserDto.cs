/*
 * Maps between a TaraWS SubjectDTO and the SCIM core User resource. The subject constructor picks
 * a login source and fills id, userName, active and externalId from it, and takes name, email and
 * locale from the subject. The two-argument constructor also lists the subject's workgroups as
 * groups. GetSubjectDto goes the other way, building a subject with a single login source for the
 * given external source. JsonProperty orders fix the field sequence in the output.
 */
using SCIM.Config;
using SCIM.Misc;
using AuthLib.TaraWS;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace SCIM.DTOs
{
	public class ScimUserDto : ScimDto
	{
		private const string Schema = "urn:ietf:params:scim:schemas:core:2.0:User";

		private readonly int _subjectId;
		private string _externalId = string.Empty;

		public ScimUserDto() : base(Schema)
		{
			Emails = new List<ScimEmail>();
		}

		public ScimUserDto(SubjectDTO subject)
			: this()
		{
			var extSource = GetExtSource(subject.LoginSources);

			_subjectId = subject.ObjectId;
			// Id is the login source's ObjectId, not the subject's. The subject's own id is kept
			// in _subjectId so GetSubjectDto can send it back.
			Id = extSource.ObjectId.ToString();
			Username = extSource.SubjectRef ?? extSource.ExtRef;
			Active = extSource.Active;
			ExternalId = extSource.ExtRef ?? string.Empty;
			// The subject's single mail address becomes the only email and is marked primary.
			Emails.Add(new ScimEmail { Value = subject.MailAddress, Primary = true, EmailType = "Work" });

			Name = new ScimName(subject.FullName);
			Locale = subject.CultureName;
		}

		/// <summary>
		/// Prefers the login source whose ExtSource equals ScimConfig.ScimExtSource, then the first
		/// one. For an empty array it returns null.
		/// </summary>
		private SubjectExtSourceDTO GetExtSource(SubjectExtSourceDTO[] extSources) {
			var extSource = extSources.FirstOrDefault(x => x.ExtSource == ScimConfig.ScimExtSource);
			return extSource ?? (extSources.Length > 0 ? extSources[0] : null);
		}

		public ScimUserDto(SubjectDTO subject, string loginContextId) : this(subject)
		{
			TaraWSSoapClient ws = ScimHelper.GetWebService();
			WorkgroupDTO[] workgroups = ws.ListWorkgroupsForSubject(loginContextId, subject.ObjectId, string.Empty, true);

			foreach(WorkgroupDTO group in workgroups)
			{
				// Groups stays null when the subject has no workgroups, so
				// NullValueHandling.Ignore leaves it out of the JSON.
				if (Groups == null)
				{
					Groups = new List<ScimValue>();
				}
				Groups.Add(new ScimValue {Value = group.ObjectId.ToString()});
			}
		}

		[JsonProperty(Order = 2)]
		public string Id { get; set; }

		[JsonProperty(Order = 3, PropertyName = "userName")]
		public string Username { get; set; }

		[JsonProperty(Order = 4)]
		[JsonConverter(typeof(SingleOrArrayConverter<ScimEmail>))]
		public List<ScimEmail> Emails { get; set; }

		[JsonProperty(Order = 5)]
		public ScimName Name { get; set; }

		[JsonProperty(Order = 6, PropertyName = "displayName")]
		public string DisplayName { get; set; }

		[JsonProperty(Order = 7)]
		public bool Active { get; set; }

		[JsonProperty(Order = 8)]
		public string Locale { get; set; }

		[JsonProperty(Order = 9, NullValueHandling = NullValueHandling.Ignore)]
		public List<ScimValue> Groups { get; set; }

		[JsonProperty(Order = 10, NullValueHandling = NullValueHandling.Ignore)]
		public string ExternalId
		{
			get
			{
				// An empty stored value falls back to Username, so a source without ExtRef reports
				// its userName as externalId. An assigned null stays null and is then omitted.
				return _externalId == string.Empty ? Username : _externalId;
			}
			set
			{
				_externalId = value;
			}
		}

		internal SubjectDTO GetSubjectDto(string extSource)
		{
			var subject = new SubjectDTO();
			SubjectExtSourceDTO[] extSources = { new SubjectExtSourceDTO() };

			subject.Active = Active;
			subject.ObjectId = _subjectId;
			subject.HomeWorkgroupId = ScimConfig.ScimHomeWorkgroupId;
			// DisplayName is used when it has non-whitespace text; otherwise Name.Formatted is
			// used.
			subject.FullName = string.IsNullOrWhiteSpace(DisplayName) ? Name.Formatted : DisplayName;
			subject.MailAddress = Emails.Count > 0 ? Emails[0].Value : string.Empty;
			subject.CultureName = Locale;
			subject.UserType = "Default";

			// A blank Id gives login source id 0, and a non-numeric Id throws FormatException.
			extSources[0].ObjectId = string.IsNullOrWhiteSpace(Id) ? 0 : int.Parse(Id);
			extSources[0].ExtSource = extSource;
			extSources[0].ExtRef = ExternalId;
			extSources[0].SubjectRef = Username;
			extSources[0].Active = Active;

			subject.LoginSources = extSources;

			return subject;
		}
	}
}
