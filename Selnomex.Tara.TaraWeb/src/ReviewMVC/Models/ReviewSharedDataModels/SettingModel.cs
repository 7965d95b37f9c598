/*
 * Holds a named setting with two int, two string, two date and one text parameter; CopyDataTo
 * moves those parameters onto a settings DTO.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class SettingModel
    {
        public string EntryName { get; set; }

        public int IntParam1 { get; set; }

        public int IntParam2 { get; set; }

        public string StringParam1 { get; set; }

        public string StringParam2 { get; set; }

        public DateTime DateParam1 { get; set; }

        public DateTime DateParam2 { get; set; }

        public string TextParam1 { get; set; }

        /// <summary>
        /// Overwrites the seven parameters on the given DTO, leaves EntryName out, and returns the
        /// same instance for chaining; a null DTO throws.
        /// </summary>
        public SettingsDTO CopyDataTo(SettingsDTO settingsDTO)
        {
            settingsDTO.IntParam1 = IntParam1;
            settingsDTO.IntParam2 = IntParam2;            
            settingsDTO.StringParam1 = StringParam1;
            settingsDTO.StringParam2 = StringParam2;            
            settingsDTO.DateParam1 = DateParam1;
            settingsDTO.DateParam2 = DateParam2;            
            settingsDTO.TextParam1 = TextParam1;
            return settingsDTO;
        }
    }
}
