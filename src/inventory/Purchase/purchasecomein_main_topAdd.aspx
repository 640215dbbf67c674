<%@ Page language="c#" Codebehind="purchasecomein_main_topAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Purchase.purchasecomein_main_topAdd" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>单据表头</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["purchasecomein_main_topAdd"];
		}
		// 双击：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_onDblClick(kind)
		{
			var f = TheForm();
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="purchasecomein_main_topAdd" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">前缀：</asp:Label></TD><TD><asp:TextBox id="txtPrefix" runat="server" Width="60px" AutoPostBack="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">单号：</asp:Label></TD><TD><asp:TextBox id="txtNumber" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">日期：</asp:Label></TD><TD><asp:TextBox id="txtDate" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">供应厂商：</asp:Label></TD><TD colSpan="3"><asp:TextBox id="txtManufacturer" runat="server" Width="220px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">状态：</asp:Label></TD><TD><asp:TextBox id="txtState" runat="server" Width="110px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
