<%@ Page language="c#" Codebehind="unit_edit_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.CorporationInfo.unit_edit_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改部门</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="unit_edit_frame" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label6" runat="server">部门编号</asp:Label></TD>
					<TD><asp:TextBox id="TxtNumber" runat="server" Width="200px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="label1" runat="server">部门名称</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="200px"></asp:TextBox><asp:Label id="Label17" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">负责人</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="200px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label3" runat="server">电话</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="200px"></asp:TextBox><asp:RegularExpressionValidator id="revphone" runat="server" ControlToValidate="TextBox3" ValidationExpression="[0-9\-\(\)\s]+" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label4" runat="server">地址</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="300px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label5" runat="server">备注</asp:Label></TD>
					<TD><asp:TextBox id="TextBox5" runat="server" Width="300px" TextMode="MultiLine" Rows="3"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"></TD>
					<TD><asp:Label id="Label7" runat="server"></asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
