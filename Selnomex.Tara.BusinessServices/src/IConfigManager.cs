/*
 * Declares configuration access. It covers string lookups by key, and reads and writes of
 * ConfigDTO entries identified by an ObjectType, a reference object id and an entry name. It also
 * covers bulk copy and delete within one object type, and boolean checks derived from stored
 * settings. Many members take an RdbTransaction, a LoginContext or both, while the key lookups,
 * key registration and the user-type filter take neither.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices
{
    public interface IConfigManager : IBusinessManager
    {
        /// <summary>
        /// Takes a predicate over ConfigDTO values plus a transaction. The user-type filter below
        /// instead tests the combination itself and needs no transaction. Both return a List built
        /// from an IEnumerable input.
        /// </summary>
        List<UserManager.DistinctUserTypeHomeWorkgroup> FilterUserTypeHomeWorkgroupsByMaximumPasswordAgeConfigValue(RdbTransaction transaction, IEnumerable<UserManager.DistinctUserTypeHomeWorkgroup> combinations, Func<ConfigDTO, bool> isValidConfigValue);

        List<UserManager.DistinctUserTypeHomeWorkgroup> FilterUserTypeHomeWorkgroupsByUserTypeValue(IEnumerable<UserManager.DistinctUserTypeHomeWorkgroup> combinations, Func<UserManager.DistinctUserTypeHomeWorkgroup, bool> isValidUserType);

        string GetConfig(string key);

        /// <summary>
        /// Differs from GetConfig only by the extra fallback string argument.
        /// </summary>
        string GetConfigOrDefault(string key, string defaultValue);

        /// <summary>
        /// The overloads differ only by the LoginContext argument, which comes after the
        /// transaction.
        /// </summary>
        ConfigDTO GetConfiguration(RdbTransaction trans, LoginContext loginContext, BSInterface.Configs.ObjectType refObjectType, int refObjectId, string entryName);
        ConfigDTO GetConfiguration(RdbTransaction trans, BSInterface.Configs.ObjectType refObjectType, int refObjectId, string entryName);
        ConfigDTO[] GetListOfConfiguration(LoginContext loginContext, BSInterface.Configs.ObjectType objectType, int refObjectId);
        List<ConfigCategory> GetConfigCategory(LoginContext loginContext);
        List<ConfigObjectTypes> GetConfigKeys(BSInterface.Configs.ObjectType objectType);

        /// <summary>
        /// One overload selects by numeric object id; the other takes the object type as a string,
        /// unlike the ObjectType enum used elsewhere in this interface.
        /// </summary>
        ConfigDTO GetSingleConfiguration(LoginContext loginContext, int objectId);
        ConfigDTO GetSingleConfiguration(LoginContext loginContext, string refObjectType, int refObjectId, string entryName);
        ConfigDTO SetSingleConfiguration(LoginContext loginContext, ConfigDTO configurationDto);
        /// <summary>
        /// Accepts a non-generic Hashtable, so key and value types are not checked at compile time.
        /// </summary>
        void AddConfigKeys(Hashtable configKeys);
        bool DeleteSingleConfiguration(LoginContext loginContext, int objectId);
        /// <summary>
        /// The parameter order here is LoginContext before RdbTransaction, the reverse of
        /// GetConfiguration, which matters when editing call sites.
        /// </summary>
        bool CopyListOfConfiguration(LoginContext loginContext, RdbTransaction trans, Selnomex.Tara.BSInterface.Configs.ObjectType objectType, int sourceRefObjectId, int targetRefObjectId);
        bool DeleteListOfConfiguration(LoginContext loginContext, RdbTransaction trans, Selnomex.Tara.BSInterface.Configs.ObjectType objectType, int refObjectId);
        bool IsPermittedByConfiguration(RdbTransaction trans, LoginContext loginContext, BSInterface.Configs.ObjectType refObjectType, int refObjectId, string entryName);
        #region Special Workgroup Configuration Setting Check functions start here.
        /// <summary>
        /// The root workgroup checks take only a transaction. The review, user and workgroup
        /// variants also take a LoginContext and an id.
        /// </summary>
        bool CanSendEmailsForRootWorkgroup(RdbTransaction trans);
        bool CanSendEmailsForReview(RdbTransaction trans, LoginContext loginContext, int reviewId);
        bool CanSendEmailsForUser(RdbTransaction trans, LoginContext loginContext, int subjectId);
        bool CanSendEmailsForWorkgroup(RdbTransaction trans, LoginContext loginContext, int workgroupId);
        bool CanSendPasswordEmailsForRootWorkgroup(RdbTransaction trans);
        string SupportMailAddressForRootWorkgroup(RdbTransaction trans);
        string SystemMailAddressForRootWorkgroup(RdbTransaction trans);
        #endregion
        void OverrideReviewTypeConfigurations(RdbTransaction trans, LoginContext loginContext, int reviewTypeId);
        void PopulateMissingDefaultConfiguration();

        bool IsInOfflineMode();
        int GetAutoRefreshRate(RdbTransaction trans, LoginContext loginContext);
        List<ConfigObjectTypes> GetConfigKeysForReviewType(string reviewFlowName);

        bool IsReviewMetricsPermitInWorkgroup(RdbTransaction trans, LoginContext loginContext, int workgroupId);

        bool IsRestoreCCPlaceholderEnabled(RdbTransaction trans, LoginContext loginContext, int reviewId);
    }
}
