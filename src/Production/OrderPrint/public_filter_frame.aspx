<%@ Page language="c#" Codebehind="public_filter_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.OrderPrint.public_filter_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="public_filter_frame" method="post" runat="server">
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<asp:DropDownList id="ddlLogic" runat="server"></asp:DropDownList>
			<asp:DropDownList id="ddlField" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:DropDownList id="ddlOperator" runat="server"></asp:DropDownList>
			<asp:DropDownList id="ddlFieldMembers" runat="server"></asp:DropDownList>
			<asp:TextBox id="txtFilterValue" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnChoose" Text="选择" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnAdd" Text="增加" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnClear" Text="清除" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<asp:TextBox id="txtFilterClause" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
