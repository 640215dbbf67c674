<%@ Page language="c#" Codebehind="reorderpoint01.aspx.cs" AutoEventWireup="false" Inherits="brametra.Inventory.Print.reorderpoint01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>再订货点报表</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开选择对话框
		function txtDblClick(obj)
		{
			var f = document.forms["reorderpoint01"];
			f.elements["Hidden1"].value = obj.id;
			f.submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="reorderpoint01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="../../images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server">范围：</asp:Label></TD><TD><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="True"><asp:ListItem Value="物料编号" Selected="True">物料编号</asp:ListItem><asp:ListItem Value="物料分类">物料分类</asp:ListItem><asp:ListItem Value="商品代码">商品代码</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap><asp:Label id="Label2" runat="server">起始 物料编号</asp:Label>：</TD><TD><asp:TextBox id="txtStartPart" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label3" runat="server">结束 物料编号</asp:Label>：</TD><TD><asp:TextBox id="txtEndPart" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label4" runat="server">明细：</asp:Label></TD><TD><asp:RadioButtonList id="RadioButtonList2" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="安全库存明细" Selected="True">安全库存明细</asp:ListItem><asp:ListItem Value="重订货点明细">重订货点明细</asp:ListItem></asp:RadioButtonList></TD></TR>
			</TABLE>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
