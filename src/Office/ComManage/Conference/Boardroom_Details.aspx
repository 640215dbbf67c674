<%@ Page language="c#" Codebehind="Boardroom_Details.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Conference.Boardroom_Details" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>会议室详细情况</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Form1" method="post" runat="server">
			<div id="backDiv" runat="server" style="MARGIN: 6px">
				<div id="theDiv" runat="server">
					<table cellSpacing="4" cellPadding="0" border="0" width="100%">
						<tr><td><asp:Label id="Label1" runat="server">编　　号：</asp:Label><asp:Label id="lbeRoomNO" runat="server"></asp:Label></td>
							<td><asp:Label id="Label2" runat="server">名　　称：</asp:Label><asp:Label id="lbeRoomName" runat="server"></asp:Label></td></tr>
						<tr><td><asp:Label id="Label3" runat="server">地　　点：</asp:Label><asp:Label id="lbeRoomAddress" runat="server"></asp:Label></td>
							<td><asp:Label id="Label7" runat="server">可容纳人数：</asp:Label><asp:Label id="lbePersonNum" runat="server"></asp:Label></td></tr>
						<tr><td colspan="2"><asp:Label id="Label4" runat="server">设备情况：</asp:Label><div id="divEquipment" runat="server"></div></td></tr>
						<tr><td colspan="2"><asp:Label id="Label5" runat="server">使用说明：</asp:Label><div id="divSay" runat="server"></div></td></tr>
						<tr><td colspan="2"><asp:Label id="Label6" runat="server">备　　注：</asp:Label><div id="divRemark" runat="server"></div></td></tr>
					</table>
				</div>
			</div>
		</form>
	</body>
</HTML>
