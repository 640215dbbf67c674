<%@ Page language="c#" Codebehind="create_remark_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Petition.create_remark_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_remark_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_remark_frame" method="post" runat="server">
			<asp:Literal id="Literal1" runat="server"></asp:Literal>
			<asp:TextBox id="txtPrePrefix" runat="server" style="Z-INDEX: 107; LEFT: 95px; POSITION: absolute; TOP: 10px" Width="140px"></asp:TextBox>
			<asp:TextBox id="txtStockNum" runat="server" style="Z-INDEX: 111; LEFT: 330px; POSITION: absolute; TOP: 11px" Width="140px"></asp:TextBox>
			<asp:TextBox id="txtStockData" runat="server" style="Z-INDEX: 108; LEFT: 95px; POSITION: absolute; TOP: 38px" Width="140px"></asp:TextBox>
			<asp:TextBox id="txtStockPerson" runat="server" style="Z-INDEX: 109; LEFT: 330px; POSITION: absolute; TOP: 36px" Width="140px"></asp:TextBox>
			<asp:TextBox id="txtDepartmentCode" runat="server" style="Z-INDEX: 110; LEFT: 95px; POSITION: absolute; TOP: 67px" Width="140px"></asp:TextBox>
			<asp:Label id="Label1" runat="server" style="BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 112; LEFT: 10px; BORDER-LEFT: teal 1px solid; WIDTH: 76px; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 98px; HEIGHT: 19px; TEXT-ALIGN: center">备注</asp:Label>
			<asp:TextBox id="TextBox1" runat="server" style="Z-INDEX: 113; LEFT: 95px; POSITION: absolute; TOP: 97px" Width="375px"></asp:TextBox>
		</form>
	</body>
</HTML>
