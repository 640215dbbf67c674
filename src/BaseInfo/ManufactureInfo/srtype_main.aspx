<%@ Page language="c#" Codebehind="srtype_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ManufactureInfo.srtype_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>收发类型</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="srtype_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">类型编号</asp:Label></TD>
					<TD><asp:TextBox id="txtTypeID" runat="server" Width="150px" MaxLength="20"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">类型名称</asp:Label></TD>
					<TD><asp:TextBox id="txtTypeName" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">收发标志</asp:Label></TD>
					<TD><asp:CheckBox id="cbxSrFlag" runat="server" Text="收（不选为发）"></asp:CheckBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">分类</asp:Label></TD>
					<TD><asp:DropDownList id="ddlParentSort" runat="server" Width="150px"></asp:DropDownList><asp:Label id="Label3" runat="server" ForeColor="Gray">（同级或下级）</asp:Label></TD>
				</TR>
				<TR>
					<TD colSpan="2"><asp:Label id="lbEncodeRule" runat="server"></asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
