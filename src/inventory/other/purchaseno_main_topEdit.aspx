<%@ Page language="c#" Codebehind="purchaseno_main_topEdit.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.other.purchaseno_main_topEdit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购批号备注</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击备注、有效日期：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_OnDblClick(kind)
		{
			var f = document.forms["purchaseno_main_topEdit"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		// 工具栏的保存：提交本页，由服务器检查后再提交明细
		function purchaseno_main_topEdit_onsubmit()
		{
			document.forms["purchaseno_main_topEdit"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="purchaseno_main_topEdit" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">验收单号：</asp:Label></TD><TD><asp:TextBox id="txtCheckNumber" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">行号：</asp:Label></TD><TD><asp:TextBox id="txtCheckRow" runat="server" Width="40px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">验收日期：</asp:Label></TD><TD><asp:TextBox id="txtCheckDate" runat="server" Width="80px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">物料：</asp:Label></TD><TD colSpan="3"><asp:TextBox id="txtGoods" runat="server" Width="240px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">批号：</asp:Label></TD><TD><asp:TextBox id="txtGroup" runat="server" Width="80px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">供应商：</asp:Label></TD><TD colSpan="3"><asp:TextBox id="txtProvider" runat="server" Width="240px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label7" runat="server">有效日期：</asp:Label></TD><TD><asp:TextBox id="txtHaveDate" runat="server" Width="80px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label8" runat="server">采购订单号：</asp:Label></TD><TD><asp:TextBox id="txtStockNumber" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label9" runat="server">行号：</asp:Label></TD><TD><asp:TextBox id="txtStockRow" runat="server" Width="40px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label10" runat="server">备注群码：</asp:Label></TD><TD><asp:TextBox id="txtRemark" runat="server" Width="120px" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
