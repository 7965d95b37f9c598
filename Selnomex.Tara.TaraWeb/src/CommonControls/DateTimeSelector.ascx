<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DateTimeSelector.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.DateTimeSelector" %>
<asp:Label ID="Label1" runat="server" Text="Date: " /><asp:Label ID="lbl_EndDate" runat="server" />
<asp:Calendar ID="cal_EndDate" runat="server" OnSelectionChanged="cal_EndDate_SelectionChanged" />
<asp:Panel ID="pn_Time" runat="server">
    <asp:Label ID="Label2" runat="server" Text="Time: " />
    <asp:DropDownList ID="cbo_EndTimeHours" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList> :
    <asp:DropDownList ID="cbo_EndTimeMins" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem></asp:DropDownList>
</asp:Panel>
