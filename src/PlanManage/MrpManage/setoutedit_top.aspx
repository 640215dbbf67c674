<%@ Page language="c#" Codebehind="setoutedit_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.setoutedit_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>setoutedit_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="setoutedit_top" method="post" runat="server">
			<iewc:MultiPage id="MultiPage1" runat="server"></iewc:MultiPage>
			<iewc:TabStrip id="TabStrip1" runat="server"></iewc:TabStrip>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCarry" Text="导入" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDisp" Text="显示" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnClear" Text="清除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:TextBox id="txtStartID0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartType0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndType0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartDate0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndDate0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartOrder0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndOrder0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtType0" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartID1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartType1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndType1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartDate1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndDate1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartOrder1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndOrder1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtType1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartID2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartType2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndType2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartDate2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndDate2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartOrder2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndOrder2" runat="server"></asp:TextBox>
			<asp:RadioButtonList id="rdlType2" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="rdlState2" runat="server"></asp:RadioButtonList>
			<asp:TextBox id="txtStartID3" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID3" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartType3" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndType3" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartDate3" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndDate3" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartOrder3" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndOrder3" runat="server"></asp:TextBox>
			<asp:RadioButtonList id="rdlState3" runat="server"></asp:RadioButtonList>
		</form>
	</body>
</HTML>
