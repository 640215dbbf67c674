<%@ Page language="c#" Codebehind="query_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Quaere.query_middle" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>询价查询</title>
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
			JSU.dialog("../Petition/SelectProvider_dialog.aspx", 300, 450, "document.forms[0]", "query_middle.aspx?dblclickedid=" + o.id);
		}
		// 改动查询条件：回发本页，由服务器带出名称并刷新下方的表
		function post(q) { var f = document.forms["query_middle"]; f.action = "query_middle.aspx?" + q + "=true"; f.submit(); }
		function myonchange1() { post("myonchange1"); }
		function myonchange2() { post("myonchange2"); }
		function myonchange3() { post("myonchange3"); }
		function myonchange4() { post("myonchange4"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="query_middle" method="post" runat="server">
			<iewc:TabStrip id="TabStrip1" runat="server" TargetID="MultiPage1" AutoPostBack="True">
				<iewc:Tab Text="按物料"></iewc:Tab>
				<iewc:Tab Text="按供应商"></iewc:Tab>
				<iewc:Tab Text="按物料和供应商"></iewc:Tab>
				<iewc:Tab Text="历次询价"></iewc:Tab>
			</iewc:TabStrip>
			<iewc:MultiPage id="MultiPage1" runat="server">
				<iewc:PageView id="PageView1">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
						<TR><TD noWrap>物料编号</TD><TD noWrap><asp:TextBox id="txtMaterial" runat="server" Width="120px"></asp:TextBox></TD><TD noWrap>物料名称</TD><TD noWrap><asp:TextBox id="txtMaterialName" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
						<TR><TD noWrap></TD><TD noWrap></TD><TD noWrap>物料规格</TD><TD noWrap><asp:TextBox id="txtMaterialStandard" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
					</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView2">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
						<TR><TD noWrap>供应商编号</TD><TD noWrap><asp:TextBox id="txtProvider" runat="server" Width="120px"></asp:TextBox></TD><TD noWrap>供应商简称</TD><TD noWrap><asp:TextBox id="txtProviderShort" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
					</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView3">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
						<TR><TD noWrap>物料编号</TD><TD noWrap><asp:TextBox id="txtMaterial1" runat="server" Width="120px"></asp:TextBox></TD><TD noWrap>物料名称</TD><TD noWrap><asp:TextBox id="txtMaterialName1" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
						<TR><TD noWrap></TD><TD noWrap></TD><TD noWrap>物料规格</TD><TD noWrap><asp:TextBox id="txtMaterialStandard1" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
						<TR><TD noWrap>供应商编号</TD><TD noWrap><asp:TextBox id="txtProvider1" runat="server" Width="120px"></asp:TextBox></TD><TD noWrap>供应商简称</TD><TD noWrap><asp:TextBox id="txtProviderShort1" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
					</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView4">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
						<TR><TD noWrap>物料编号</TD><TD noWrap><asp:TextBox id="txtMaterial2" runat="server" Width="120px"></asp:TextBox></TD><TD noWrap>物料名称</TD><TD noWrap><asp:TextBox id="txtMaterialName2" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
						<TR><TD noWrap></TD><TD noWrap></TD><TD noWrap>物料规格</TD><TD noWrap><asp:TextBox id="txtMaterialStandard2" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
						<TR><TD noWrap>供应商编号</TD><TD noWrap><asp:TextBox id="txtProvider2" runat="server" Width="120px"></asp:TextBox></TD><TD noWrap>供应商简称</TD><TD noWrap><asp:TextBox id="txtProviderShort2" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD></TR>
					</TABLE>
				</iewc:PageView>
			</iewc:MultiPage>
		</form>
	</body>
</HTML>
