/*
 * Represents one configuration entry tied to a reference object type and id, with an entry name
 * and generic string, int, date and text parameters plus an override flag, all kept in the base
 * property store under ConfigDTO keys. The requested reference object type and id are plain
 * properties outside that store. GetDto copies them onto the DTO so the caller can see which
 * object the entry was asked for, alongside the object it belongs to.
 */
using System;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class Config : BusinessObject
    {
        public Config()
            : base()
        {

            _dtoType = typeof (ConfigDTO);
            _recordType = ConfigDTO.RECORD_TYPE;
        }

        public override object GetDto()
        {
            ConfigDTO dto = (ConfigDTO) base.GetDto();
            // RequestedRefObjectId and RequestedRefObjectType are not stored columns, so without
            // this copy the DTO would lack them.
            dto.RequestedRefObjectId = RequestedRefObjectId;
            dto.RequestedRefObjectType = RequestedRefObjectType;

            return dto;
        }

        public string RefObjectType
        {
            set { setProperty(ConfigDTO.REF_OBJECT_TYPE, value); }
            get { return getProperty(ConfigDTO.REF_OBJECT_TYPE); }
        }

        public int RefObjectId
        {
            set { setProperty(ConfigDTO.REF_OBJECT_ID, value); }
            get { return getIntProperty(ConfigDTO.REF_OBJECT_ID); }
        }

        public string EntryName
        {
            set { setProperty(ConfigDTO.ENTRY_NAME, value); }
            get { return getProperty(ConfigDTO.ENTRY_NAME); }
        }

        public string StringParam1
        {
            set { setProperty(ConfigDTO.STRING_PARAM1, value); }
            get { return getProperty(ConfigDTO.STRING_PARAM1); }
        }

        public string StringParam2
        {
            set { setProperty(ConfigDTO.STRING_PARAM2, value); }
            get { return getProperty(ConfigDTO.STRING_PARAM2); }
        }

        public int IntParam1
        {
            set { setProperty(ConfigDTO.INT_PARAM1, value); }
            get { return getIntProperty(ConfigDTO.INT_PARAM1); }
        }

        public int IntParam2
        {
            set { setProperty(ConfigDTO.INT_PARAM2, value); }
            get { return getIntProperty(ConfigDTO.INT_PARAM2); }
        }

        public DateTime DateParam1
        {
            set { setProperty(ConfigDTO.DATE_PARAM1, value); }
            get { return getDateTimeProperty(ConfigDTO.DATE_PARAM1); }
        }

        public DateTime DateParam2
        {
            set { setProperty(ConfigDTO.DATE_PARAM2, value); }
            get { return getDateTimeProperty(ConfigDTO.DATE_PARAM2); }
        }

        public string TextParam1
        {
            set { setProperty(ConfigDTO.TEXT_PARAM1, value); }
            get { return getProperty(ConfigDTO.TEXT_PARAM1); }
        }

        /// <summary>
        /// Read through getBoolProperty, unlike the int, date and string parameters above.
        /// </summary>
        public bool AllowOverride
        {
            set { setProperty(ConfigDTO.ALLOW_OVERRIDE, value); }
            get { return getBoolProperty(ConfigDTO.ALLOW_OVERRIDE); }
        }

        /// <summary>
        /// In-memory only: never written through setProperty, and carried out solely by GetDto.
        /// </summary>
        public string RequestedRefObjectType { get; set; }
        public int RequestedRefObjectId { get; set; }
    }
}
