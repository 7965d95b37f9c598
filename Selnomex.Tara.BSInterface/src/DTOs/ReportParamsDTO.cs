/*
 * Report parameters: four name/value pairs, each created empty with the instance so none starts
 * null, plus an IList that starts null and a taskgroup flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface.DTOs
{
    public class ReportParamsDTO
    {
        public NameValueDTO Param1 = new NameValueDTO();
        public NameValueDTO Param2 = new NameValueDTO();
        public NameValueDTO Param3 = new NameValueDTO();
        public NameValueDTO Param4 = new NameValueDTO();
        public IList Param5;
        public bool isTaskgroup;
    }
}
