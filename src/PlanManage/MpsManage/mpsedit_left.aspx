<%@ Page language="c#" Codebehind="mpsedit_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsedit_left" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsedit_left</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsedit_left" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 8px">
				<TR><TD colspan="2"><asp:Label id="Label6" runat="server" Font-Bold="True">筛选条件</asp:Label></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label1" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtID" runat="server" AutoPostBack="True" Width="130px"></asp:TextBox><br>
						<asp:DropDownList id="ddlID" runat="server" AutoPostBack="True" Width="130px"></asp:DropDownList></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label2" runat="server">物料分类</asp:Label></TD>
					<TD><asp:DropDownList id="ddlType" runat="server" AutoPostBack="True" Width="130px"></asp:DropDownList></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label3" runat="server">购制</asp:Label></TD>
					<TD><asp:DropDownList id="ddlPurchase" runat="server" AutoPostBack="True" Width="130px"></asp:DropDownList></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label4" runat="server">上次MPS计算</asp:Label></TD>
					<TD><asp:DropDownList id="ddlDate" runat="server" AutoPostBack="True" Width="130px"></asp:DropDownList></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
