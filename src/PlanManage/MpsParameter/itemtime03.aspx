<%@ Page language="c#" Codebehind="itemtime03.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsParameter.itemtime03" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>itemtime03</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="itemtime03" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtId" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">物料名称</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">物料规格</asp:Label></TD>
					<TD><asp:TextBox id="txtStyle" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">库存单位</asp:Label></TD>
					<TD><asp:TextBox id="txtUnit" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">供应形态</asp:Label></TD>
					<TD><asp:TextBox id="txtState" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">时栅编号</asp:Label></TD>
					<TD><asp:TextBox id="txtTimecode" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<script language="javascript">
			function txtDblclick()
			{
				document.forms[0].Hidden1.value = "clicked";
				document.forms[0].submit();
			}
			</script>
		</form>
	</body>
</HTML>
