<%@ Page ClassName="Main.TopBanner" Language="c#" CodeBehind="TopBanner.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.TopBanner"%>
<%@ Import namespace="Selnomex.Tara.BSInterface.DTOs" %>

<form ID="Form1" name="Form1" method="post" runat="server">

<asp:HiddenField ID="txtReviewId" runat="server"/>
<asp:HiddenField ID="txtDocumentId" runat="server" />
<asp:HiddenField ID="txtCustomBannerLoaded" runat="server" />
<asp:HiddenField ID="txtHelpLink" runat="server" />

 <style type="text/css">
    body {
        overflow:hidden;
    }
 </style>

<table style="width: 100%; height: 100%; " border="0" cellpadding="3" cellspacing="0">

	<tr  height="60" valign="top">
			

			<td width="48">
				<a id="lnk_website" runat="server" href="http://www.loc.gov/preservation/digital/formats/intro/intro.html"  target="_blank">
					<img src="../i/TaraTop.gif" border="0" alt="Fixity" /></a>
                <asp:Literal ID="lit_rebrandLogo" runat="server" Text="" />
			</td>
			<td width="520" valign="top">
				<div width="520">
					
					<center>

						<div id="topmenu" runat="server">
						<table border="0" cellpadding="0" cellspacing="0">
							<tr>
                                <td nowrap="nowrap">
									<asp:PlaceHolder ID="plc_custom_reviewTopBanner" runat="server" Visible="False" />
									<div id="AdminUserSettings" runat="server">
										<a id="lnk_UserSetting" runat="server" style="cursor: pointer" onclick="window.open('../Admin/EditUser.aspx?mode=self&caller=OpenWindow',null,'resizable=yes,width=910,height=600,left=80,top=40,scrollbars=yes');">
											<b>
                                                <asp:HyperLink ID="SupportButton" runat="server" Text="User Settings" CssClass="linkpaddingtop" Visible="False"></asp:HyperLink>
                                                <label>⋮</label>
                                                <asp:HyperLink ID="HelpButton" runat="server" Target="_blank"  CssClass="linkpaddingtop">Help</asp:HyperLink> 
												&nbsp;<label>⋮</label>          &nbsp;
											</b>
										</a>
									</div>
                                </td>
                                
								<td nowrap="nowrap"> <b> <asp:LinkButton ID="Logout" OnClick="Logout_Click" runat="server" CssClass="linkpaddingtop">Sign Out&nbsp;&nbsp;</asp:LinkButton>  </b> 
								</td>

								<td id="adminTab" runat="server" nowrap="nowrap">
									<a  id="A3" runat="server" href="TopBanner.aspx?action=adminmenu" target="_self">
										<asp:Label ID="Label5" runat="server" CssClass="linkpaddingtop">Admin</asp:Label>
									</a>
								</td>
								<td id="adminTabSeparator" runat="server" nowrap="nowrap"> 
                                       <asp:Label ID="Label2" runat="server" CssClass="linkpaddingtop">⋮</asp:Label> 
								</td>
								<td id="authorTab" runat="server" nowrap="nowrap">
									<asp:Label ID="lblAuthor" runat="server" CssClass="linkpaddingtop">Author</asp:Label>  
								</td>
								<td id="reviewTab" runat="server" nowrap="nowrap">
									<a href="TopBanner.aspx" target="_self"><asp:Label ID="lblReview" runat="server" CssClass="linkpaddingtop">Review</asp:Label></a>
								</td>
								<td nowrap="nowrap">
									<span id="loggedinas" runat="server">&nbsp; 
									<asp:Label ID="Label3" runat="server" CssClass="linkpaddingtop">⋮</asp:Label> &nbsp;
                                    <asp:label ID="Label4" runat="server">User &nbsp;&nbsp;</asp:label> 
                                        <asp:Literal ID="lit_Username" runat="server"></asp:Literal>
									</span>
								</td>
							</tr>
                            <tr>
                                <td colspan="7">
                                    <div style="height: 8px" />
                                </td>
                            </tr>
                            <tr>
                                <td nowrap="nowrap" style="vertical-align: top"> 
                                    <asp:Label ID="lbl_TaskWorkGroup"  runat="server" >Task Group &nbsp;&nbsp;</asp:label> 
                                </td>
                                <td colspan="6" nowrap="nowrap" style="vertical-align: top">
                                    <asp:Literal ID="lit_Workgroup" runat="server"></asp:Literal>
                                    <asp:DropDownList ID="cbo_Workgroups" runat="server" AutoPostBack="True" CssClass="btn btn-default" OnDataBound="cbo_Workgroups_DataBound"></asp:DropDownList>
                                </td>
                            </tr>
						</table>
						</div>

					</center>
				</div>
			</td>
			<td width="100%">
				<div id="offlinebanner" runat="server" visible=False>
					WORKING OFFLINE
				</div>
			</td>
			<td valign="top" nowrap="nowrap" > <b> <a href="http://www.loc.gov/preservation/digital/formats/intro/intro.html" target="_blank"> </a> </b> 
			</td>
			<td > 
				<div id="marqueeAlert" runat="server"> </div>
			</td>
		</tr>
	</table>
<script type="text/jscript">
	_isloadASCX = '<%=_isReloadASCX %>';
	// The banner decides what the shell's menu and main frames show; a null location leaves that frame as it is.
<% if (_menuLocation != null) { %>	parent.frames['menu'].location.href = <%= Selnomex.Tara.Common.Utils.QuoteForJavascript(_menuLocation, Selnomex.Tara.Common.Utils.EncodeContentType.CDATA) %>;
<% } %><% if (_mainLocation != null) { %>	parent.frames['main'].location.href = <%= Selnomex.Tara.Common.Utils.QuoteForJavascript(_mainLocation, Selnomex.Tara.Common.Utils.EncodeContentType.CDATA) %>;
<% } %></script>
</form>
