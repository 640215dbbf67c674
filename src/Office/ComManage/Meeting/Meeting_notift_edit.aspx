<%@ Page language="c#" Codebehind="Meeting_notift_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_notift_edit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_notift_edit</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_notift_edit" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<fieldset id="fieldset1" runat="server" style="MARGIN: 4px">
				<legend>会议通知</legend>
				<table cellSpacing="3" cellPadding="0" border="0">
					<tr><td noWrap><asp:Label id="Label5" runat="server">会议名称</asp:Label></td><td><asp:Label id="LbeMeetingName" runat="server"></asp:Label></td><td noWrap><asp:Label id="Label6" runat="server">会议主题</asp:Label></td><td><asp:Label id="LbeMeetingSubject" runat="server"></asp:Label></td></tr>
					<tr><td noWrap><asp:Label id="Label7" runat="server">通知标题</asp:Label></td><td colSpan="3"><asp:TextBox id="txtTitle" runat="server" Width="380px"></asp:TextBox></td></tr>
					<tr><td noWrap><asp:Label id="Label9" runat="server">通知范围</asp:Label></td><td colSpan="3"><asp:TextBox id="txtRange" runat="server" Width="380px"></asp:TextBox></td></tr>
					<tr><td noWrap vAlign="top"><asp:Label id="Label10" runat="server">通知说明</asp:Label></td><td colSpan="3"><asp:TextBox id="txtContent" runat="server" Width="380px" Height="120px" TextMode="MultiLine"></asp:TextBox></td></tr>
				</table>
			</fieldset>
		</form>
	</body>
</HTML>
