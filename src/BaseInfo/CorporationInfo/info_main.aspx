<%@ Page language="c#" Codebehind="info_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.CorporationInfo.info_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>企业信息</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="info_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">企业编号</asp:Label></TD>
					<TD><asp:TextBox id="txtCorporationNumber" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">企业名称</asp:Label></TD>
					<TD><asp:TextBox id="txtCorporationName" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label3" runat="server">企业简称</asp:Label></TD>
					<TD><asp:TextBox id="txtCorporationShort" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label4" runat="server">英文名称</asp:Label></TD>
					<TD><asp:TextBox id="txtEnglishName" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label5" runat="server">企业地址</asp:Label></TD>
					<TD><asp:TextBox id="txtLoation" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label6" runat="server">邮政编码</asp:Label></TD>
					<TD><asp:TextBox id="txtCoding" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label7" runat="server">电话</asp:Label></TD>
					<TD><asp:TextBox id="TxtPhone" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label8" runat="server">传真</asp:Label></TD>
					<TD><asp:TextBox id="txtFax" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label9" runat="server">电子邮件</asp:Label></TD>
					<TD><asp:TextBox id="txtmail" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label10" runat="server">网址</asp:Label></TD>
					<TD><asp:TextBox id="txtWebLocation" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label11" runat="server">税号</asp:Label></TD>
					<TD><asp:TextBox id="txtTax" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label12" runat="server">法人</asp:Label></TD>
					<TD><asp:TextBox id="txtCorporation" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label13" runat="server">启用年度</asp:Label></TD>
					<TD><asp:TextBox id="txtYear" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label14" runat="server">启用月度</asp:Label></TD>
					<TD><asp:TextBox id="txtMonthly" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label15" runat="server">本位币名称</asp:Label></TD>
					<TD><asp:TextBox id="txtMoney" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label16" runat="server">备注</asp:Label></TD>
					<TD><asp:TextBox id="txtRemark" runat="server" Width="300px" ReadOnly="True" TextMode="MultiLine" Rows="3"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
