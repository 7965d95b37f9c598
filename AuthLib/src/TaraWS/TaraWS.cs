namespace AuthLib.TaraWS
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.Xml;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ListCommentsByThreadForParagraph", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class ListCommentsByThreadForParagraphRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=1)]
        public ListCommentParamsDTO listCommentParamsDto;

        public ListCommentsByThreadForParagraphRequest() {
        }

        public ListCommentsByThreadForParagraphRequest(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            this.loginContextId = loginContextId;
            this.listCommentParamsDto = listCommentParamsDto;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ListCommentsByThreadForParagraphResponse", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class ListCommentsByThreadForParagraphResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfCommentDTO")]
        [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)]
        public AuthLib.TaraWS.CommentDTO[][] ListCommentsByThreadForParagraphResult;

        public ListCommentsByThreadForParagraphResponse() {
        }

        public ListCommentsByThreadForParagraphResponse(AuthLib.TaraWS.CommentDTO[][] ListCommentsByThreadForParagraphResult) {
            this.ListCommentsByThreadForParagraphResult = ListCommentsByThreadForParagraphResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ListCommentsByThreadForDocument", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class ListCommentsByThreadForDocumentRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=1)]
        public ListCommentParamsDTO listCommentParamsDto;

        public ListCommentsByThreadForDocumentRequest() {
        }

        public ListCommentsByThreadForDocumentRequest(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            this.loginContextId = loginContextId;
            this.listCommentParamsDto = listCommentParamsDto;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ListCommentsByThreadForDocumentResponse", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class ListCommentsByThreadForDocumentResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfArrayOfCommentDTO")]
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfCommentDTO", NestingLevel=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=2)]
        public AuthLib.TaraWS.CommentDTO[][][] ListCommentsByThreadForDocumentResult;

        public ListCommentsByThreadForDocumentResponse() {
        }

        public ListCommentsByThreadForDocumentResponse(AuthLib.TaraWS.CommentDTO[][][] ListCommentsByThreadForDocumentResult) {
            this.ListCommentsByThreadForDocumentResult = ListCommentsByThreadForDocumentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MakeOfflineDataPacket", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class MakeOfflineDataPacketRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=1)]
        public int reviewId;

        public MakeOfflineDataPacketRequest() {
        }

        public MakeOfflineDataPacketRequest(string loginContextId, int reviewId) {
            this.loginContextId = loginContextId;
            this.reviewId = reviewId;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDocumentContents", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetDocumentContentsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=1)]
        public DocMarkUpParamsDTO docMarkUpParamsDTO;

        public GetDocumentContentsRequest() {
        }

        public GetDocumentContentsRequest(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO) {
            this.loginContextId = loginContextId;
            this.docMarkUpParamsDTO = docMarkUpParamsDTO;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetShortReconReportAsWord", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetShortReconReportAsWordRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=1)]
        public System.Xml.XmlNode commentSelection;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=2)]
        public int reviewId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=3)]
        public bool supportRichText;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=4)]
        public DocMarkUpParamsDTO paramDto;

        public GetShortReconReportAsWordRequest() {
        }

        public GetShortReconReportAsWordRequest(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            this.loginContextId = loginContextId;
            this.commentSelection = commentSelection;
            this.reviewId = reviewId;
            this.supportRichText = supportRichText;
            this.paramDto = paramDto;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReconReportAsWord", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetReconReportAsWordRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=1)]
        public System.Xml.XmlNode commentSelection;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=2)]
        public int reviewId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=3)]
        public bool supportRichText;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=4)]
        public DocMarkUpParamsDTO paramDto;

        public GetReconReportAsWordRequest() {
        }

        public GetReconReportAsWordRequest(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            this.loginContextId = loginContextId;
            this.commentSelection = commentSelection;
            this.reviewId = reviewId;
            this.supportRichText = supportRichText;
            this.paramDto = paramDto;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReconReportAsWordDocumentContents", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetReconReportAsWordDocumentContentsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=1)]
        public DocMarkUpParamsDTO docMarkUpParamsDTO;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=2)]
        public bool supportRichText;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=3)]
        public System.Xml.XmlElement summaryEl;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=4)]
        public System.Xml.XmlElement reportParamEL;

        public GetReconReportAsWordDocumentContentsRequest() {
        }

        public GetReconReportAsWordDocumentContentsRequest(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO, bool supportRichText, System.Xml.XmlElement summaryEl, System.Xml.XmlElement reportParamEL) {
            this.loginContextId = loginContextId;
            this.docMarkUpParamsDTO = docMarkUpParamsDTO;
            this.supportRichText = supportRichText;
            this.summaryEl = summaryEl;
            this.reportParamEL = reportParamEL;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReconReportAsWordDocumentContents2", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetReconReportAsWordDocumentContents2 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=1)]
        public DocMarkUpParamsDTO docMarkUpParamsDTO;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=2)]
        public bool supportRichText;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=3)]
        public bool isShortReport;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=4)]
        public System.Xml.XmlElement summaryEl;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=5)]
        public System.Xml.XmlElement reportParamEL;

        public GetReconReportAsWordDocumentContents2() {
        }

        public GetReconReportAsWordDocumentContents2(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO, bool supportRichText, bool isShortReport, System.Xml.XmlElement summaryEl, System.Xml.XmlElement reportParamEL) {
            this.loginContextId = loginContextId;
            this.docMarkUpParamsDTO = docMarkUpParamsDTO;
            this.supportRichText = supportRichText;
            this.isShortReport = isShortReport;
            this.summaryEl = summaryEl;
            this.reportParamEL = reportParamEL;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetOfflineClientWeb", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetOfflineClientWebRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        public string loginContextId;

        public GetOfflineClientWebRequest() {
        }

        public GetOfflineClientWebRequest(string loginContextId) {
            this.loginContextId = loginContextId;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetOfflineClientWebResponse", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetOfflineClientWebResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetOfflineClientWebResult;

        public GetOfflineClientWebResponse() {
        }

        public GetOfflineClientWebResponse(byte[] GetOfflineClientWebResult) {
            this.GetOfflineClientWebResult = GetOfflineClientWebResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MakeOfflineDataPacketResponse", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class MakeOfflineDataPacketResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] MakeOfflineDataPacketResult;

        public MakeOfflineDataPacketResponse() {
        }

        public MakeOfflineDataPacketResponse(byte[] MakeOfflineDataPacketResult) {
            this.MakeOfflineDataPacketResult = MakeOfflineDataPacketResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDocumentContentsResponse", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetDocumentContentsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetDocumentContentsResult;

        public GetDocumentContentsResponse() {
        }

        public GetDocumentContentsResponse(byte[] GetDocumentContentsResult) {
            this.GetDocumentContentsResult = GetDocumentContentsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetShortReconReportAsWordResponse", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetShortReconReportAsWordResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetShortReconReportAsWordResult;

        public GetShortReconReportAsWordResponse() {
        }

        public GetShortReconReportAsWordResponse(byte[] GetShortReconReportAsWordResult) {
            this.GetShortReconReportAsWordResult = GetShortReconReportAsWordResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReconReportAsWordResponse", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetReconReportAsWordResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetReconReportAsWordResult;

        public GetReconReportAsWordResponse() {
        }

        public GetReconReportAsWordResponse(byte[] GetReconReportAsWordResult) {
            this.GetReconReportAsWordResult = GetReconReportAsWordResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReconReportAsWordDocumentContentsResponse", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetReconReportAsWordDocumentContentsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetReconReportAsWordDocumentContentsResult;

        public GetReconReportAsWordDocumentContentsResponse() {
        }

        public GetReconReportAsWordDocumentContentsResponse(byte[] GetReconReportAsWordDocumentContentsResult) {
            this.GetReconReportAsWordDocumentContentsResult = GetReconReportAsWordDocumentContentsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReconReportAsWordDocumentContents2Response", WrapperNamespace="http://selnomex.com/tara/taraws", IsWrapped=true)]
    public class GetReconReportAsWordDocumentContents21 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selnomex.com/tara/taraws", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetReconReportAsWordDocumentContents2Result;

        public GetReconReportAsWordDocumentContents21() {
        }

        public GetReconReportAsWordDocumentContents21(byte[] GetReconReportAsWordDocumentContents2Result) {
            this.GetReconReportAsWordDocumentContents2Result = GetReconReportAsWordDocumentContents2Result;
        }
    }
}
