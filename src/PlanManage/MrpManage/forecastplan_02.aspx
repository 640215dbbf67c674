<%@ Page language="c#" Codebehind="forecastplan_02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.forecastplan_02" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>forecastplan_02</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function IDDblClick() { document.all.txtHidden.value='IDDblClick';document.forms[0].submit(); }
			function IDClick() { if (event.keyCode == 13) { event.returnValue = false; return false; } }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="forecastplan_02" method="post" runat="server">
			<TABLE cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtID" runat="server" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">产品配制</asp:Label></TD>
					<TD><asp:TextBox id="txtConfect" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">物料名称</asp:Label></TD>
					<TD><asp:TextBox id="txtName" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">物料分类</asp:Label></TD>
					<TD><asp:TextBox id="txtType" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">预测编号</asp:Label></TD>
					<TD><asp:TextBox id="txtPre" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<input type="hidden" id="txtHidden" name="txtHidden" value="" runat="server">
		</form>
	</body>
</HTML>
