<%@ Page language="c#" Codebehind="AffairClass_add.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.AffairClass_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加事务类别</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="AffairClass_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="继续" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="0" cellPadding="4" width="100%" border="0" style="FONT-SIZE: 9pt; MARGIN-TOP: 8px">
				<tr><td align="right" nowrap><asp:Label id="LbeClassName" runat="server">类别名称</asp:Label></td><td><asp:TextBox id="txtClassName" runat="server" Width="180px" MaxLength="50"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="lbeClassDescription" runat="server">说明</asp:Label></td><td><asp:TextBox id="txtClassDescription" runat="server" Width="180px" TextMode="MultiLine" Rows="3"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap></td><td><asp:Label id="LbeInfo1" runat="server">事务类别已经保存。</asp:Label><br><asp:Label id="LbeInfo2" runat="server">按[继续]增加下一个类别，</asp:Label><br><asp:Label id="LbeInfo3" runat="server">按[退出]返回列表。</asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
