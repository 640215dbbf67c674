<%@ Page language="c#" Codebehind="ExamineFlowSet_main_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.ExamineFlowSet_main_add" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>审批流程设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="ExamineFlowSet_main_add" method="post" runat="server">
			<table cellSpacing="2" cellPadding="2">
				<tr><td><asp:Label id="Label1" runat="server">事务类别：</asp:Label></td><td><asp:DropDownList id="DropDownList1" runat="server" Width="200px"></asp:DropDownList></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">流程名称：</asp:Label></td><td><asp:TextBox id="flowName" runat="server" Width="200px"></asp:TextBox></td></tr>
				<tr><td vAlign="top"><asp:Label id="Label3" runat="server">备注：</asp:Label></td><td><textarea id="TEXTAREA1" runat="server" rows="5" cols="40"></textarea></td></tr>
			</table>
		</form>
	</body>
</HTML>
