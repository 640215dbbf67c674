<%@ Page language="c#" Codebehind="queryfuture02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.queryfuture02" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>queryfuture02</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtclick() { document.all.Hidden1.value='clicked';document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryfuture02" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<TABLE cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">物料名称</asp:Label></TD>
					<TD><asp:TextBox id="txtName" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">供应形态</asp:Label></TD>
					<TD><asp:TextBox id="txtType" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">库存单位</asp:Label></TD>
					<TD><asp:TextBox id="txtUnit" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">现有量</asp:Label></TD>
					<TD><asp:TextBox id="txtOnhand" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">预约量</asp:Label></TD>
					<TD><asp:TextBox id="txtAllocate" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">在单量</asp:Label></TD>
					<TD><asp:TextBox id="txtOnorder" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label8" runat="server">在检量</asp:Label></TD>
					<TD><asp:TextBox id="txtCheck" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
		</form>
	</body>
</HTML>
