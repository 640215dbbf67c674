<%@ Page language="c#" Codebehind="Meeting_register_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_register_edit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改会议</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_register_edit" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<fieldset id="fieldset1" runat="server" style="MARGIN: 4px">
				<legend>会议</legend>
				<table cellSpacing="3" cellPadding="0" border="0">
					<tr><td><asp:Label id="Label1" runat="server">会议名称</asp:Label></td><td><asp:TextBox id="txtMeetingName" runat="server" Width="150px"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">会议主题</asp:Label></td><td><asp:TextBox id="txtMeetingSubject" runat="server" Width="150px"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label3" runat="server">开始时间</asp:Label></td><td><asp:TextBox id="txtStartTime" runat="server" Width="150px"></asp:TextBox></td><td><asp:Label id="Label4" runat="server">结束时间</asp:Label></td><td><asp:TextBox id="txtEndTime" runat="server" Width="150px"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label5" runat="server">主 持 人</asp:Label></td><td><asp:TextBox id="txtMaster" runat="server" Width="150px"></asp:TextBox></td><td><asp:Label id="Label6" runat="server">书 记 员</asp:Label></td><td><asp:TextBox id="txtShuji" runat="server" Width="150px"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label7" runat="server">登 记 人</asp:Label></td><td><asp:TextBox id="txtDengji" runat="server" Width="150px" ReadOnly="True"></asp:TextBox></td><td><asp:Label id="Label8" runat="server">登记时间</asp:Label></td><td><asp:TextBox id="txtDengjiTime" runat="server" Width="150px" ReadOnly="True"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label9" runat="server">出席人员</asp:Label></td><td><asp:TextBox id="txtAttendance" runat="server" Width="150px"></asp:TextBox></td><td><asp:Label id="Label10" runat="server">会议地点</asp:Label></td><td><asp:DropDownList id="ddlSelect" runat="server" AutoPostBack="True"><asp:ListItem>内部</asp:ListItem><asp:ListItem>外部</asp:ListItem></asp:DropDownList><asp:DropDownList id="ddlAddress" runat="server"></asp:DropDownList><asp:TextBox id="txtAddress" runat="server" Width="110px"></asp:TextBox></td></tr>
				</table>
			</fieldset>
			<fieldset id="fieldset3" runat="server" style="MARGIN: 4px">
				<legend>会议说明</legend>
				<asp:TextBox id="txtSay" runat="server" Width="460px" Height="120px" TextMode="MultiLine"></asp:TextBox>
			</fieldset>
		</form>
	</body>
</HTML>
