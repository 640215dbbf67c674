<%@ Page language="c#" Codebehind="DisplayDetail.cs" AutoEventWireup="false" Inherits="brametra.DisplayDetail" %>
<%@ Register TagPrefix="uc1" TagName="MenuImageButton" Src="CustomControl/MenuImageButton.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>菜单说明</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body bgColor="#f0f4f8" MS_POSITIONING="GridLayout">
		<form id="DisplayDetail" method="post" runat="server">
			<uc1:MenuImageButton id="mibParentMenu" runat="server"></uc1:MenuImageButton>
			<asp:Image id="Image1" style="Z-INDEX: 101; LEFT: 8px; POSITION: absolute; TOP: 76px" runat="server" ImageUrl="images/blank.gif" Width="600px" Height="1px"></asp:Image>
			<DIV style="Z-INDEX: 102; LEFT: 16px; POSITION: absolute; TOP: 84px; FONT-SIZE: 10pt">
				<asp:Label id="lblTip" runat="server" Visible="False">单击图标查看说明，双击图标进入下级菜单或打开功能页面。</asp:Label>
				<asp:Label id="lblMenuName" runat="server" Font-Bold="True" Visible="False"></asp:Label>
				<P><asp:Label id="lblDetail" runat="server"></asp:Label></P>
				<asp:Image id="Image2" runat="server" ImageUrl="images/blank.gif"></asp:Image>
				<asp:Label id="lblTipOfGuidance" runat="server" Font-Bold="True">操作向导：</asp:Label>
				<asp:Label id="lblGuidance" runat="server"></asp:Label>
			</DIV>
		</form>
	</body>
</HTML>
