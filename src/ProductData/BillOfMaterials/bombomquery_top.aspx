<%@ Page language="c#" Codebehind="bombomquery_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bombomquery_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>bombomquery_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bombomquery_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSetup" Text="设置" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOutput" Text="输出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="TextBox3" runat="server"></asp:TextBox>
			<asp:RadioButton id="RadioButton1" runat="server"></asp:RadioButton>
			<asp:RadioButton id="RadioButton2" runat="server"></asp:RadioButton>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:DropDownList id="ddlStock" runat="server"></asp:DropDownList>
			<asp:DropDownList id="ddlControl" runat="server"></asp:DropDownList>
			<asp:DropDownList id="ddlBuy" runat="server"></asp:DropDownList>
			<asp:Label id="lblFlag" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:TextBox id="TextBox8" runat="server"></asp:TextBox>
			<asp:TextBox id="txtBomName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtBomNumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtBomSpec" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStock" runat="server"></asp:TextBox>
			<asp:TextBox id="txtControl" runat="server"></asp:TextBox>
			<asp:TextBox id="txtBuy" runat="server"></asp:TextBox>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:TextBox id="txtLowCode" runat="server"></asp:TextBox>
			<asp:Label id="Label14" runat="server"></asp:Label>
			<asp:Label id="Label15" runat="server"></asp:Label>
			<asp:TextBox id="txtBomType" runat="server"></asp:TextBox>
			<asp:TextBox id="txtShangCode" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
