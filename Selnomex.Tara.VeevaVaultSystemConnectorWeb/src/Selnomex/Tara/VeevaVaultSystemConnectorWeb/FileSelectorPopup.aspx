<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FileSelectorPopup.aspx.cs" Inherits="Selnomex.Tara.VeevaVaultSystemConnectorWeb.FileSelectorPopup" %>
<!DOCTYPE html>
<html>
<head>
    <title>Select a document from <%= System.Web.HttpUtility.HtmlEncode(_vaultName) %></title>
    <% if (_closeAndSubmit) { %>
    <script type="text/javascript">
        // Hands the chosen document ({"documents":[{DocID, Title, ExtRef, TocLevel, ReferenceDoc}]})
        // to the page that opened the popup, then closes it.
        if (window.opener && window.opener.onSysconDocumentsSelected) {
            window.opener.onSysconDocumentsSelected(JSON.parse(<%= _JSONData %>).documents);
        }
        window.close();
    </script>
    <% } %>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="div_Search" runat="server">
            <asp:Image ID="ImgVaultIcon" runat="server" />
            <asp:Label ID="lblSearch" runat="server" Text="Search" />
            <table>
                <tr>
                    <td>
                        <asp:DropDownList ID="ddlView" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlView_SelectedIndexChanged">
                            <asp:ListItem Value="AllDocuments" Text="All documents" Selected="True" />
                            <asp:ListItem Value="RecentDocuments" Text="Recent documents" />
                            <asp:ListItem Value="MyDocuments" Text="Shared with me" />
                            <asp:ListItem Value="Favorites" Text="Favorites" />
                        </asp:DropDownList>
                    </td>
                    <td>
                        <asp:DropDownList ID="ddlStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SearchVault">
                            <asp:ListItem Value="Draft" Text=" Draft (Default) " />
                        </asp:DropDownList>
                    </td>
                    <td>
                        <asp:DropDownList ID="ddlDocumentType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SearchVault">
                            <asp:ListItem Value="" Text=" All " />
                        </asp:DropDownList>
                    </td>
                    <td>
                        <asp:TextBox ID="txtFilter" runat="server" />
                        <asp:Button ID="cmd_Filter" runat="server" Text="Search" OnClick="cmd_Filter_Click" />
                    </td>
                </tr>
                <tr id="tr_customfilters1" runat="server">
                    <td><asp:Label ID="lblCustomFilter1" runat="server" /></td>
                    <td>
                        <asp:DropDownList ID="ddlCustomFilter1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="customFilter_OnSelectedIndexChanged">
                            <asp:ListItem Value="" Text=" All " />
                        </asp:DropDownList>
                    </td>
                    <td><asp:Label ID="lblCustomFilter2" runat="server" /></td>
                    <td>
                        <asp:DropDownList ID="ddlCustomFilter2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="customFilter_OnSelectedIndexChanged">
                            <asp:ListItem Value="" Text=" All " />
                        </asp:DropDownList>
                    </td>
                </tr>
                <tr id="tr_customfilters2" runat="server">
                    <td><asp:Label ID="lblCustomFilter3" runat="server" /></td>
                    <td>
                        <asp:DropDownList ID="ddlCustomFilter3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="customFilter_OnSelectedIndexChanged">
                            <asp:ListItem Value="" Text=" All " />
                        </asp:DropDownList>
                    </td>
                    <td><asp:Label ID="lblCustomFilter4" runat="server" /></td>
                    <td>
                        <asp:DropDownList ID="ddlCustomFilter4" runat="server" AutoPostBack="true" OnSelectedIndexChanged="customFilter_OnSelectedIndexChanged">
                            <asp:ListItem Value="" Text=" All " />
                        </asp:DropDownList>
                    </td>
                </tr>
            </table>
        </div>

        <div id="div_Results" runat="server">
            <asp:Label ID="lblSearchView" runat="server" />
            <asp:DropDownList ID="ddlSearchItemsPerPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SearchVault">
                <asp:ListItem Value="10" Selected="True" />
                <asp:ListItem Value="25" />
                <asp:ListItem Value="50" />
            </asp:DropDownList>
            <asp:Button ID="cmd_SearchPrev" runat="server" Text="&lt;" OnClick="cmd_SearchPrev_Click" />
            <asp:TextBox ID="txt_PageNumber" runat="server" Text="1" Columns="3" AutoPostBack="true" OnTextChanged="txt_PageNumber_OnTextChanged" />
            <asp:Label ID="lblTotalPagesDisplayed" runat="server" Text=" of 1" />
            <asp:Button ID="cmd_SearchNext" runat="server" Text="&gt;" OnClick="cmd_SearchNext_Click" />
            <asp:Label ID="lblDocDisplaySummary" runat="server" />
            <asp:Label ID="lblDocTotalRows" runat="server" Text="0" />

            <asp:GridView ID="grd_Documents" runat="server" AutoGenerateColumns="false"
                OnRowDataBound="grd_Documents_RowDataBound" OnSelectedIndexChanged="grd_Documents_SelectedIndexChanged">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate><asp:Image ID="img_FileType" runat="server" ImageUrl='<%# Eval("fileImageUrl") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Name">
                        <ItemTemplate>
                            <asp:LinkButton ID="lnk_Select" runat="server" CommandName="Select" Enabled='<%# Eval("selectable") %>' Text='<%# System.Web.HttpUtility.HtmlEncode(Eval("displayname")) %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="customfield1" />
                    <asp:BoundField DataField="customfield2" />
                    <asp:BoundField DataField="customfield3" />
                    <asp:BoundField DataField="customfield4" />
                    <asp:BoundField DataField="status" HeaderText="Status" />
                    <asp:BoundField DataField="typefull" HeaderText="Type" />
                    <asp:BoundField DataField="modifieddate" HeaderText="Modified" />
                </Columns>
            </asp:GridView>
            <table id="tbl_noRowsReturned" runat="server" visible="false">
                <tr><td>No documents found.</td></tr>
            </table>
            <asp:Label ID="lblCustomField1Title" runat="server" />
            <asp:Label ID="lblCustomField2Title" runat="server" />
            <asp:Label ID="lblCustomField3Title" runat="server" />
            <asp:Label ID="lblCustomField4Title" runat="server" />
            <asp:Label ID="Label31" runat="server" />
            <asp:Label ID="lbl_NoAction" runat="server" Visible="false" />
        </div>

        <div id="div_docoptions" runat="server" visible="false">
            <asp:Label ID="lblVaultFileName" runat="server" />
            <asp:TextBox ID="txt_title" runat="server" />
            <asp:Label ID="lblUploadAction" runat="server" Visible="false" />
            <asp:CheckBox ID="chkUploadAction" runat="server" Text="Check out from Vault" />
            <asp:RadioButton ID="rdo_NoToc" runat="server" GroupName="toc" Text="No table of contents" Checked="true" />
            <asp:RadioButton ID="rdo_AllToc" runat="server" GroupName="toc" Text="All levels" />
            <asp:RadioButton ID="rdo_LimitToc" runat="server" GroupName="toc" Text="Levels up to" />
            <asp:TextBox ID="txt_TocLimit" runat="server" Columns="2" />
            <asp:Literal ID="lblreferencedocument" runat="server" Text="Document type:" />
            <asp:DropDownList ID="ddl_UploadDocType" runat="server" />
            <ul id="ul_selecteddoccontrols" runat="server">
                <li><asp:LinkButton ID="cmd_OK" runat="server" Text="OK" OnClick="cmd_OK_Click" /></li>
                <li><asp:LinkButton ID="lnk_ClosePopup" runat="server" Text="Cancel" OnClick="lnk_ClosePopup_Click" /></li>
            </ul>
        </div>
        <ul id="ul_maincontrols" runat="server">
            <li><asp:HyperLink ID="lnk_Close" runat="server" NavigateUrl="javascript:window.close();" Text="Close" /></li>
        </ul>
    </form>
</body>
</html>
