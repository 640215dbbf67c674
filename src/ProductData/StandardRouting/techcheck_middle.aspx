<%@ Page language="c#" Codebehind="techcheck_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techcheck_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工艺检查</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="techcheck_middle" method="post" runat="server">
			<asp:Label id="Label1" runat="server">检查缺少的工序类型：</asp:Label>
			<asp:DropDownList id="DropDownList1" runat="server">
				<asp:ListItem Value="全部" Selected="True">全部</asp:ListItem>
				<asp:ListItem Value="M-制造">M-制造</asp:ListItem>
				<asp:ListItem Value="S-准备">S-准备</asp:ListItem>
				<asp:ListItem Value="P-计划">P-计划</asp:ListItem>
			</asp:DropDownList>
		</form>
	</body>
</HTML>
