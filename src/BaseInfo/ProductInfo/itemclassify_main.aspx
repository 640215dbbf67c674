<%@ Page language="c#" Codebehind="itemclassify_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ProductInfo.itemclassify_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>分类</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="itemclassify_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">分类编号</asp:Label></TD>
					<TD><asp:TextBox id="txtClassifyID" runat="server" Width="150px" MaxLength="20"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">分类名称</asp:Label></TD>
					<TD><asp:TextBox id="txtClassifyName" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">增加</asp:Label></TD>
					<TD><asp:DropDownList id="DropDownList1" runat="server" Width="150px" AutoPostBack="True"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">编码规则</asp:Label></TD>
					<TD><asp:Label id="Label5" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">说明</asp:Label></TD>
					<TD><asp:Label id="Label8" runat="server">先在左边选择分类，再单击增加或修改。</asp:Label></TD>
				</TR>
				<TR>
					<TD colSpan="2"><asp:Label id="LabTip" runat="server" ForeColor="Blue" Visible="False"></asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
