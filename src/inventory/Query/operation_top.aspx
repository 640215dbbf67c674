<%@ Page language="c#" Codebehind="operation_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.operation_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>物料流水账明细查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_OnDblClick(kind)
		{
			var f = document.forms["operation_top"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="operation_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="../../images/query.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD colSpan="2"><asp:Label id="Label5" runat="server"></asp:Label> <asp:Label id="Label3" runat="server"></asp:Label> <asp:Label id="Label4" runat="server"></asp:Label> <asp:Label id="Label1" runat="server"></asp:Label> <asp:Label id="Label2" runat="server"></asp:Label> <asp:Label id="Label6" runat="server"></asp:Label></TD></TR>
				<TR><TD noWrap>物料名称：</TD><TD><asp:TextBox id="txtName" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>年份：</TD><TD><asp:TextBox id="txtYear" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>月份：</TD><TD><asp:TextBox id="txtMonth" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>物料编号：</TD><TD><asp:TextBox id="txtGoods" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap>期初数量：</TD><TD><asp:TextBox id="txtFirstNumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>仓库编号：</TD><TD><asp:TextBox id="txtDepot" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
