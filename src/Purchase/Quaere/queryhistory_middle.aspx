<%@ Page language="c#" Codebehind="queryhistory_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Quaere.queryhistory_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>询价历史查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：没有把物料、供应商放回 Session 的选择页，只选中框内文字，由用户输入
		function src() { return window.event ? window.event.srcElement : document.activeElement; }
		function SelectMaterial() { var o = src(); if (o && o.select) o.select(); }
		// 双击供应商：采购管理的供应商选择对话框把所选编号和简称放进 Session，返回后回发本页
		function SelectProvider()
		{
			var o = src(); if (!o) return;
			JSU.dialog("../Petition/SelectProvider_dialog.aspx", 300, 450, "document.forms[0]", "queryhistory_middle.aspx");
		}
		// 改动供应商或物料范围：带上框名回发本页，由服务器带出简称并刷新下方的表
		function myonchange() { var o = src(); var f = document.forms["queryhistory_middle"]; f.action = "queryhistory_middle.aspx?myonchange=" + o.id; f.submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryhistory_middle" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server">供应商编号</asp:Label></TD><TD><asp:TextBox id="txtProvider" runat="server" Width="120px"></asp:TextBox></TD><TD noWrap><asp:Label id="Label2" runat="server">供应商简称</asp:Label></TD><TD><asp:TextBox id="txtProviderShort" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label3" runat="server">物料编号从</asp:Label></TD><TD><asp:TextBox id="txtMaterialForm" runat="server" Width="120px"></asp:TextBox></TD><TD noWrap><asp:Label id="Label4" runat="server">至</asp:Label></TD><TD><asp:TextBox id="txtMaterialTo" runat="server" Width="120px"></asp:TextBox></TD></TR>
			</TABLE>
			<DIV style="DISPLAY: none"><asp:TextBox id="TextBox1" runat="server"></asp:TextBox><asp:TextBox id="TextBox2" runat="server"></asp:TextBox><asp:TextBox id="TextBox3" runat="server"></asp:TextBox><asp:TextBox id="TextBox4" runat="server"></asp:TextBox></DIV>
		</form>
	</body>
</HTML>
