<%@ Page language="c#" Codebehind="create_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Materiel.create_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>申请单录入</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击前缀：打开前缀选择对话框（只在增加时可编辑）
		function OnDbClick(id)
		{
			if (document.getElementById(id).readOnly)
				return;
			document.forms["create_main"].action = "create_main.aspx?db=true";
			document.forms["create_main"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap>前缀：</TD>
					<TD><asp:TextBox id="txtPrefix" runat="server" Width="60px" title="请双击选择前缀" ondblclick="OnDbClick('txtPrefix')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">申请单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtNumber" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">申请日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate" runat="server" Width="90px"></asp:TextBox></TD>
					<TD noWrap>部门编号：</TD>
					<TD><asp:TextBox id="txtDept" runat="server" Width="80px"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
