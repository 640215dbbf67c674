<%@ Page language="c#" Codebehind="Approve_handle_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Approve_handle_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>审批</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Approve_handle_main" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="0" cellPadding="3" width="100%" border="0" style="FONT-SIZE: 9pt">
				<tr><td align="right" nowrap><asp:Label id="Label1" runat="server">类别</asp:Label></td><td><asp:TextBox id="txtClass" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></td>
					<td align="right" nowrap><asp:Label id="Label2" runat="server">申请部门</asp:Label></td><td><asp:TextBox id="txtDepartment" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label3" runat="server">申请人</asp:Label></td><td><asp:TextBox id="txtPerson" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></td>
					<td align="right" nowrap><asp:Label id="Label4" runat="server">申请时间</asp:Label></td><td><asp:TextBox id="txtTime" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label5" runat="server">申请事由</asp:Label></td><td colspan="3"><asp:TextBox id="txtReason" runat="server" Width="440px" TextMode="MultiLine" Rows="3" ReadOnly="True"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label6" runat="server">审批意见</asp:Label></td><td colspan="3"><asp:TextBox id="txtAproveSay" runat="server" Width="440px" TextMode="MultiLine" Rows="3"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label7" runat="server">同意</asp:Label></td><td colspan="3">
					<asp:RadioButtonList id="rBtnYes" runat="server" AutoPostBack="True" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="同意">同意</asp:ListItem></asp:RadioButtonList>
					<asp:DropDownList id="ddlYes" runat="server"></asp:DropDownList></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label8" runat="server">不同意</asp:Label></td><td colspan="3">
					<asp:RadioButtonList id="rBtnNo" runat="server" AutoPostBack="True" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="不同意">不同意</asp:ListItem><asp:ListItem Value="终止">终止</asp:ListItem><asp:ListItem Value="退回">退回</asp:ListItem></asp:RadioButtonList>
					<asp:DropDownList id="ddlNo" runat="server"></asp:DropDownList>
					<asp:RadioButton id="rButtonZZ" runat="server" Text="转走" GroupName="zz"></asp:RadioButton>
					<asp:DropDownList id="ddlZhuanZou" runat="server"></asp:DropDownList></td></tr>
			</table>
		</form>
	</body>
</HTML>
