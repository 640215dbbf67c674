<%@ Page language="c#" Codebehind="create03.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsSource.create03" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create03</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create03" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">预测版本</asp:Label></TD>
					<TD><asp:TextBox id="txtVersion" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtId" runat="server" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<asp:Button id="Button1" runat="server" Text="Button1"></asp:Button>
			<asp:Button id="Button2" runat="server" Text="Button2"></asp:Button>
			<asp:TextBox id="txtDescription" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="txtPart" runat="server" style="DISPLAY: none"></asp:TextBox>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<script language="javascript">
			function txtDblClick()
			{
				document.forms[0].Hidden1.value = "clicked";
				document.forms[0].submit();
			}
			</script>
		</form>
	</body>
</HTML>
