/*
 * Holds fixed Guid identifiers for kinds of self-test as public static fields, so callers can
 * compare a test type against them.
 */
using System;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.Shared
{
    public class SelfTestTypes
    {
        /// <summary>
        /// The first three fields carry descriptive names. The rest are numbered 4 to 10. Each Guid
        /// is parsed from its literal once, when the class is first used.
        /// </summary>
        public static Guid TEST_TYPE_GET_TEST_DOCUMENT = new Guid("F7239748-F49E-4ec0-A48B-9AAA67EF09FC");
        public static Guid TEST_TYPE_PROCESS_DOCUMENT = new Guid("DECF024A-A7A1-4edb-8B56-781DE0B7E2AD");
        public static Guid TEST_TYPE_DATABASE_PERFORMANCE = new Guid("B3CF5FB4-46DF-4842-907A-4B61ACA99C55");
        public static Guid TEST_TYPE_4 = new Guid("EF962F81-4000-4e04-A0B3-A37726FA3782");
        public static Guid TEST_TYPE_5 = new Guid("CB303258-EDAE-4933-BC0C-F530FC51F28C");
        public static Guid TEST_TYPE_6 = new Guid("B4B94E65-F935-495d-8D31-29C263467EA4");
        public static Guid TEST_TYPE_7 = new Guid("D177728C-6825-4E9E-A05B-5429E55430FC");
        public static Guid TEST_TYPE_8 = new Guid("7FF4633C-ECA1-411b-8F8E-62CCB4219790");
        public static Guid TEST_TYPE_9 = new Guid("8BE1F6B3-D29A-46D9-8AAA-DFC733245E06");
        public static Guid TEST_TYPE_10 = new Guid("bbef8008-587b-44d9-a4b8-f65c4f146818");
    }
}
