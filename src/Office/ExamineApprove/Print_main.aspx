<%@ Page language="c#" Codebehind="Print_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Print_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印事务登记</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Print_main" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<div style="FONT-SIZE: 9pt; MARGIN: 10px">请选择要打印的登记：
			<asp:RadioButtonList id="f_rBtn" runat="server" style="FONT-SIZE: 9pt">
				<asp:ListItem Value="ZLWX" Selected="True">车辆维修登记</asp:ListItem>
				<asp:ListItem Value="JDZS">接待住宿费用登记</asp:ListItem>
				<asp:ListItem Value="JDYC">接待用餐登记</asp:ListItem>
				<asp:ListItem Value="GWFY">办公用品领用登记</asp:ListItem>
			</asp:RadioButtonList></div>
		</form>
	</body>
</HTML>
