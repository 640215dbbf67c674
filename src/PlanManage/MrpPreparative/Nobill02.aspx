<%@ Page language="c#" Codebehind="Nobill02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpPreparative.nobill02" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>无BOM物料</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="nobill02" method="post" runat="server">
			物料编号 <asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<script language="javascript">
			function txtdblclick()
			{
				document.forms[0].Hidden1.value = "click";
				document.forms[0].submit();
			}
			</script>
		</form>
	</body>
</HTML>
