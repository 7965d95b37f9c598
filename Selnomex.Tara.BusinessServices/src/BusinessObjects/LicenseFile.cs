/*
 * Holds one license record whose raw XML is stored as a property and parsed on demand into a
 * cached LicenseDetails object. GetDto flattens the parsed features, user limits and parameters
 * into DTO arrays and copies the license version. Assigning LicenseDetailsXml empties the cache
 * under a lock on the instance, so the next read of LicenseDetails parses the new XML. UpdateInDb
 * saves the record, then sets the LicenseId of the workgroup named in the DTO to this record's
 * ObjectId. Both writes run in one transaction, which the method opens, commits and closes itself
 * when the caller passes none.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Licensing;
using Selnomex.Tara.BusinessServices.Rdb;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class LicenseFile : BusinessObject
    {
        /// <summary>
        /// Cached parse of LicenseDetailsXml. Null means it has not been parsed yet, or the XML was
        /// empty or failed to parse, so every later read of LicenseDetails parses again until a
        /// result is produced.
        /// </summary>
        private LicenseDetails _licenseDetails = null;

        public LicenseFile()
            : base()
        {
            _dtoType = typeof(LicenseFileDTO);
            _recordType = "LicenseFile";
        }


        //
        // Properties
        //

        public int ParentLicenseFileId
        {
            get
            {
                return getIntProperty("ParentLicenseFileId");
            }
            set
            {
                setProperty("ParentLicenseFileId", value);
            }
        }

        /// <summary>
        /// Raw Xml from the file.  This Xml is used by the public LicenseDetails property
        /// </summary>
        public string LicenseDetailsXml
        {
            get
            {
                return getProperty("LicenseDetailsXml");
            }
            set
            {
                setProperty("LicenseDetailsXml", value);
                // The cache is cleared after the new XML is stored, so that LicenseDetails cannot
                // keep returning details parsed from the previous XML.
                lock (this)
                {
                    _licenseDetails = null;
                }
            }
        }

        /// <summary>
        /// Time/Date of last update.
        /// </summary>
        public DateTime UpdateTime
        {
            get
            {
                return getDateTimeProperty("UpdateDate");
            }
            set
            {
                setProperty("UpdateDate", value);
            }
        }

        /// <summary>
        /// Deserialized LicenseDetailsXml.
        /// </summary>

        public LicenseDetails LicenseDetails
        {
            get
            {
                // The first check skips the lock when a cached value exists. The second check,
                // inside the lock, stops two threads that both saw null from parsing twice.
                if (_licenseDetails == null)
                {
                    lock (this)
                    {
                        if (_licenseDetails == null)
                        {
                            _licenseDetails = GetLicenseDetails(LicenseDetailsXml);
                        }
                    }
                }
                return _licenseDetails;
            }
        }

        public override object GetDto()
        {
            LicenseFileDTO dto = (LicenseFileDTO)base.GetDto();
            // This reads the property, which parses on first use. When there is no XML or it does
            // not parse, the feature, count, parameter and version fields stay as base.GetDto left
            // them.
            if (LicenseDetails != null)
            {
                dto.LicenseFeatures = GetLicenseFeatureDTOs(LicenseDetails.Features);
                dto.LicenseCounts = GetLicenseCountDTOs(LicenseDetails.UserLimits);
                dto.LicenseParameters = GetLicenseParameters(LicenseDetails.Parameters);
                dto.Version = LicenseDetails.LicenseVersion;
            }
            return dto;
        }

        public override void UpdateInDb(Rdb.RdbTransaction trans)
        {
            // A caller that supplies a transaction keeps ownership of its commit and close.
            // Otherwise the transaction is opened here and committed only after every step
            // succeeds; the finally block closes it either way, so an exception leaves it
            // uncommitted.
            bool needClose = (trans == null);
            RdbManager rdbMgr = _businessObjectMgr.BSManager.RdbManager;
            try
            {
                if (needClose)
                    trans = rdbMgr.GetTransaction();

                // The license record is written first, and then the workgroup is pointed at this
                // record's ObjectId.
                base.UpdateInDb(trans);

                // WorkgroupId is taken from a DTO built from the current properties, and building
                // it also triggers parsing of the license XML.
                LicenseFileDTO licenseFileDTO = GetDto() as LicenseFileDTO;
                Workgroup workgroup = _businessObjectMgr.BSManager.WorkgroupManager.GetWorkgroup(trans, licenseFileDTO.WorkgroupId);
                workgroup.LicenseId = ObjectId;
                workgroup.UpdateInDb(trans);

                if (needClose)
                    rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                if (needClose)
                    rdbMgr.CloseTransaction(trans);
            }
        }

        private LicenseDetails GetLicenseDetails(string licenseDetailsXml)
        {
            LicenseDetails rv = null;
            // Null or empty XML returns null without creating a serializer.
            if (!string.IsNullOrEmpty(licenseDetailsXml))
            {
                XmlSerializer xs = new XmlSerializer(typeof(LicenseDetails));

                // Any exception during deserialization is caught and ignored, so unreadable XML
                // produces a null result and does not throw.
                try
                {
                    using (TextReader reader = new StringReader(licenseDetailsXml))
                    {
                        rv = (LicenseDetails)xs.Deserialize(reader);
                    }
                }
                catch
                {
                }
            }
            return rv;
        }

        private LicenseFeatureDTO[] GetLicenseFeatureDTOs(List<Feature> features)
        {
            List<LicenseFeatureDTO> dtos = new List<LicenseFeatureDTO>();
            // Items are copied one to one, in list order; an empty list gives an empty array.
            foreach (Feature feature in features)
            {
                dtos.Add(new LicenseFeatureDTO { FeatureName = feature.FeatureName, FeatureParams = feature.FeatureParams });
            }
            return dtos.ToArray();
        }

        private LicenseCountDTO[] GetLicenseCountDTOs(List<UserLimit> userLimits)
        {
            List<LicenseCountDTO> dtos = new List<LicenseCountDTO>();
            foreach (UserLimit userLimit in userLimits)
            {
                // The stored LimitValue is carried into the DTO under the name LicenseCount.
                dtos.Add(new LicenseCountDTO { LicenseType = userLimit.LicenseType,  Level = userLimit.Level, LicenseCount = userLimit.LimitValue });
            }
            return dtos.ToArray();
        }

        private LicenseParameterDTO[] GetLicenseParameters(List<LicenseParameter> parameters)
        {
            List<LicenseParameterDTO> dtos = new List<LicenseParameterDTO>();
            // Each name and value pair is copied as is, in list order.
            foreach (LicenseParameter parameter in parameters)
            {
                dtos.Add(new LicenseParameterDTO { ParameterName = parameter.ParameterName, ParameterValue = parameter.ParameterValue });
            }
            return dtos.ToArray();
        }


    }
}
