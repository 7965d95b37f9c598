using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code
{
	public class SystemConnectorCommonUI
	{
		/// <summary>
		/// Saves the participant's "ParticipantMeaning" setting for each external, non-reference
		/// document. controls must be index-aligned with the document list.
		/// </summary>
		public static void UpdateDocumentMeanings(BSInterface.BSInterface bsMgr, LoginContext loginContext, Control[] controls, int reviewId, bool allMeaningsTheSame)
		{
			var docs = ListDocsInReview(bsMgr, loginContext, reviewId);
			// The callback can replace the document list before the null or empty check runs.
			WebUtils.CheckExternalDocsForMeanings(bsMgr, loginContext, reviewId, false,
				docsi => { docs = docsi; });

			if ((docs == null) || (docs.Length == 0))
			{
				return;
			}

			//Initialize Settings DTO
			ParticipantDTO participant = bsMgr.GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);
			SettingsDTO filter = new SettingsDTO();
			filter.RefObjectId = participant.ObjectId;
			filter.RefObjectType = "Participant";
			filter.EntryName = "ParticipantMeaning";
			SettingsDTO[] settings = bsMgr.ListSettings(loginContext, filter, 0, BSInterface.SystemSettings.MAX_EXPECTED_ANY);
			var sDefaultMeaning = (string)null;

			List<SettingsDTO> updatedSettings = new List<SettingsDTO>();

			for (int i = 0; i < docs.Length; i++)
			{
				//Skip Ref Doc or Docs with blank ExtSource
				if (docs[i].ReferenceOnly || string.IsNullOrWhiteSpace(docs[i].ExtSource))
				{
					continue;
				}

				// Reuses the stored setting for this document if one exists. Otherwise it starts a
				// new one keyed by the document id.
				var setting = settings.FirstOrDefault(t => t.IntParam1 == docs[i].ObjectId) ??
				              new SettingsDTO
				              {
					              RefObjectId = participant.ObjectId,
					              RefObjectType = "Participant",
					              EntryName = "ParticipantMeaning",
					              IntParam1 = docs[i].ObjectId
				              };

				var sMeaningSetting = setting;


				// Without hid_docid, control i belongs to this document. With it, every control
				// whose hidden id matches this document is used.
				if (controls[i].FindControl("hid_docid") == null)
				{
					//Get meaning from current doc dropdown
					string sMeaning = ((DropDownList)controls[i].FindControl("cdo_Meaning")).SelectedItem.Text;

					//Set Default Meaning for review from the first accessible document
					if (null == sDefaultMeaning)
					{
						sDefaultMeaning = sMeaning;
					}

					//Set all external sources to use the same meaning or use it's own setting.
					sMeaningSetting.StringParam1 = allMeaningsTheSame ? sDefaultMeaning : sMeaning;
					updatedSettings.Add(sMeaningSetting);
				}
				else
				{
					int docId = docs[i].ObjectId;
					var meaningsForDocWithId = from ctrl in controls
					                           let hiddenDocId = int.Parse(((HiddenField)ctrl.FindControl("hid_docid")).Value)
					                           where docId == hiddenDocId
					                           select ((DropDownList) ctrl.FindControl("cdo_Meaning")).SelectedItem.Text;

					//Get meaning from dropdown in suggested versions panel
					foreach (string sMeaning in meaningsForDocWithId)
					{
						//Set Default Meaning for review from the first accessible document
						if (null == sDefaultMeaning)
						{
							sDefaultMeaning = sMeaning;
						}

						//Set all external sources to use the same meaning or use it's own setting.
						sMeaningSetting.StringParam1 = allMeaningsTheSame ? sDefaultMeaning : sMeaning;
						// More than one matching control adds the same setting object more than
						// once. Each addition overwrites StringParam1.
						updatedSettings.Add(sMeaningSetting);
					}
				}
			}

			//Save and update all document meanings
			bsMgr.SaveSettings(loginContext, updatedSettings.ToArray(), false);

		}

		public static DocumentDTO[] ListDocsInReview(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
		{
			bool listFailedDocs = bsMgr.IsPermittedByConfiguration(loginContext, Configs.ObjectType.REVIEW, reviewId,
				"ReviewFailedDocument");
			DocumentDTO[] docs = bsMgr.ListDocuments(loginContext, reviewId, false, listFailedDocs);

			// When failed documents may be listed, only documents with convert status "C" or "F"
			// are kept.
			return listFailedDocs ? docs.Where(doc => doc.ConvertStatus.Equals("C") || doc.ConvertStatus.Equals("F")).ToArray() : docs;
		}

		public static void UpdateDocumentMeaning(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId, int docId, string meaning)
		{
			//Initialize Settings DTO
			var participant = bsMgr.GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);
			var meaningFilter = new SettingsDTO
			{
				RefObjectId = participant.ObjectId,
				RefObjectType = "Participant",
				EntryName = "ParticipantMeaning",
				IntParam1 = docId
			};

			// Updates the first stored setting for this document, or creates one if none is
			// stored.
			var sMeaningSetting = bsMgr.ListSettings(loginContext, meaningFilter, 0, BSInterface.SystemSettings.MAX_EXPECTED_ANY).FirstOrDefault() ?? 
			                      new SettingsDTO
			                      {
				                      RefObjectId = participant.ObjectId,
				                      RefObjectType = "Participant",
				                      EntryName = "ParticipantMeaning",
				                      IntParam1 = docId
			                      };

			//Update meaning from current doc dropdown and save
			sMeaningSetting.StringParam1 = meaning;
			bsMgr.SaveSettings(loginContext, new[] {sMeaningSetting}, false);
		}

	}
}
