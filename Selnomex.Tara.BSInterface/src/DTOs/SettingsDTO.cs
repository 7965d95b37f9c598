/*
 * Serializable setting row tied to an object by RefObjectType and RefObjectId and named by
 * EntryName. It carries generic string, int, date and text slots.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class SettingsDTO
    {
        public int ObjectId;			
        public string RefObjectType;	
        public int RefObjectId;			
        public string EntryName;		
        public string StringParam1;		
        public string StringParam2;		
        public int IntParam1;			
        public int IntParam2;
        public DateTime DateParam1;
        public DateTime DateParam2;
        public string TextParam1;		
    }
}
