<%@ Page language="c#" Codebehind="money_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.money_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>金额查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击物料编号、仓库编号：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_OnDblClick(kind)
		{
			var f = document.forms["money_top"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="money_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarDropDownList id="DDLKind"><asp:ListItem Value="按账套">按账套</asp:ListItem><asp:ListItem Value="按仓库">按仓库</asp:ListItem></iewc:ToolbarDropDownList>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="../../images/query.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 4px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">物料编号：</asp:Label></TD><TD><asp:TextBox id="txtGoods" runat="server" Width="100px" AutoPostBack="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">物料名称：</asp:Label></TD><TD><asp:TextBox id="txtName" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">规格型号：</asp:Label></TD><TD><asp:TextBox id="txtStandard" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">库存单位：</asp:Label></TD><TD><asp:TextBox id="txtUnit" runat="server" Width="50px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">年份：</asp:Label></TD><TD><asp:TextBox id="txtYear" runat="server" Width="50px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">月份：</asp:Label></TD><TD><asp:TextBox id="txtMonth" runat="server" Width="30px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label_Depot" runat="server">月加权平均成本：</asp:Label></TD><TD><asp:TextBox id="txtDepot" runat="server" Width="100px" AutoPostBack="True" Visible="False"></asp:TextBox><asp:TextBox id="txtAverage" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label_Kind" runat="server">总金额：</asp:Label></TD><TD><asp:TextBox id="txtGroup" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
