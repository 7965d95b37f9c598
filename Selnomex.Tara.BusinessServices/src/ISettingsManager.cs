/*
 * Declares the contract for settings records addressed by a reference object type, a reference
 * object id and an entry name: finding, getting, listing, saving and deleting them, plus helpers
 * for review email options, password lockout entries, review activity and document links. Many
 * members come in two forms. One takes a LoginContext and exchanges SettingsDTO values, and the
 * other takes an RdbTransaction and returns Settings business objects.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using static Selnomex.Tara.BSInterface.Configs;
using System.Web;

namespace Selnomex.Tara.BusinessServices
{    
    /// <summary>
    /// Here refObjectType is a plain string, not the ObjectType enum that other managers take, so
    /// the reference type is always passed as text.
    /// </summary>
    public interface ISettingsManager
    {
        /// <summary>
        /// Create the default email notification options for new review.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="review"></param>
        void CreateDefaultEmailOptions(RdbTransaction trans, Review review);

        /// <summary>
        /// The single-id overload returns nothing, while the array overload below returns the
        /// number of records affected. Only the array form tells a caller whether anything was
        /// removed.
        /// </summary>
        void DeleteSettings(LoginContext loginContext, int objectid);

        // Will return the number of records affected.
        int DeleteSettings(LoginContext loginContext, int[] objectid);
        /// <summary>
        /// These two delete by the reference triple rather than by record id. The transactional
        /// overload takes loginContext last, unlike GetSettings and the List methods, where it
        /// follows trans.
        /// </summary>
        void DeleteSettings(LoginContext loginContext, string refObjectType, int refObjectId, string entryName);
        void DeleteSettings(RdbTransaction trans, string refObjectType, int refObjectId, string entryName, LoginContext loginContext);
        /// <summary>
        /// This method does NOT return null.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="refObjectType"></param>
        /// <param name="refObjectId"></param>
        /// <param name="entryName"></param>
        /// <param name="stringParam1"></param>
        /// <param name="returnNewIfNone">Create and return a new blank Setting object if none found.</param>
        /// <returns></returns>
        SettingsDTO FindSetting(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone);
        Settings FindSetting(RdbTransaction trans, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone);
        Settings GetDocumentLinkSettings(RdbTransaction trans, int documentId, string compareType);
        /// <summary>
        /// Unlike FindSetting, GetSettings has no stringParam1, so its signature carries only the
        /// triple and the returnNewIfNone flag.
        /// </summary>
        SettingsDTO GetSettings(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone);
        /// <summary>
        /// 
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="loginContext"></param>
        /// <param name="refObjectType"></param>
        /// <param name="refObjectId"></param>
        /// <param name="entryName"></param>
        /// <param name="returnNewIfNone">Create and return a new blank Setting object if none found.</param>
        /// <returns></returns>
        Settings GetSettings(RdbTransaction trans, LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone);
        /// <summary>
        /// Both document-link queries take a compareType. The list form adds the minExpected and
        /// maxExpected pair that ListSettings also takes.
        /// </summary>
        IList<Settings> ListDocumentLinkSettings(RdbTransaction trans, int documentId, string compareType, int minExpected, int maxExpected);
        /// <summary>
        /// For email options, lockout entries and review activity, the LoginContext overload
        /// returns a SettingsDTO array and the transactional overload returns an
        /// IList&lt;Settings&gt;.
        /// </summary>
        SettingsDTO[] ListEmailOptions(LoginContext loginContext, int reviewId);
        IList<Settings> ListEmailOptions(RdbTransaction trans, LoginContext loginContext, int reviewId);
        SettingsDTO[] ListPasswordLockoutEntry(LoginContext loginContext, int subjectId);
        IList<Settings> ListPasswordLockoutEntry(RdbTransaction trans, LoginContext loginContext, int subjectId);
        SettingsDTO[] ListReviewActivity(LoginContext loginContext, int participantId);
        IList<Settings> ListReviewActivity(RdbTransaction trans, LoginContext loginContext, int participantId);
        SettingsDTO[] ListSettings(LoginContext loginContext, SettingsDTO param, int minExpected, int maxExpected);
        /// <summary>
        /// This transactional overload still returns SettingsDTO[]; only the next one, which adds
        /// orderBy, returns Settings objects.
        /// </summary>
        SettingsDTO[] ListSettings(RdbTransaction trans, LoginContext loginContext, SettingsDTO param, int minExpected, int maxExpected);
        IList<Settings> ListSettings(RdbTransaction trans, LoginContext loginContext, SettingsDTO param, int minExpected, int maxExpected, OrderByElement[] orderBy);
        void SaveNavigationPanelSettings(LoginContext loginContext, SettingsDTO dto);
        void SaveSettings(LoginContext loginContext, SettingsDTO dto);
        void SaveSettings(LoginContext loginContext, SettingsDTO[] dtos, bool replaceAll);
        void SaveSettings(RdbTransaction trans, LoginContext loginContext, SettingsDTO[] dtos, bool replaceAll);               
        /// <summary>
        /// Records an activity type and time for a participant; ListReviewActivity is keyed by the
        /// same participantId.
        /// </summary>
        void UpdateReviewActivity(LoginContext loginContext, int participantId, int activityType, DateTime dateTime);
    }
}
