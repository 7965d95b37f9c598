/*
 * Serializable report row of nine name/value fields. ReportDTO can hold a further ReportsDTO, so
 * rows can chain; it starts null.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ReportsDTO
    {
        public NameValueDTO DataField1;
        public NameValueDTO DataField2;
        public NameValueDTO DataField3;
        public NameValueDTO DataField4;
        public NameValueDTO DataField5;
        public NameValueDTO DataField6;
        public NameValueDTO DataField7;
        public NameValueDTO DataField8;
        public NameValueDTO DataField9;
        public ReportsDTO ReportDTO;
    }
}
