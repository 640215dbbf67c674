<%@ Page language="c#" Codebehind="Meeting_register_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_register_edit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_register_edit</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_register_edit" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:TextBox id="txtAttendance" runat="server"></asp:TextBox>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:TextBox id="txtDengjiTime" runat="server"></asp:TextBox>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtMeetingName" runat="server"></asp:TextBox>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:TextBox id="txtMeetingSubject" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSay" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:TextBox id="txtStartTime" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtEndTime" runat="server"></asp:TextBox>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtMaster" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtShuji" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtDengji" runat="server"></asp:TextBox>
			<span id="fieldset1" runat="server"></span>
			<span id="fieldset3" runat="server"></span>
			<asp:DropDownList id="ddlSelect" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:TextBox id="txtAddress" runat="server"></asp:TextBox>
			<asp:DropDownList id="ddlAddress" runat="server"></asp:DropDownList>
		</form>
	</body>
</HTML>
