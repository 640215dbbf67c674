<%@ Page language="c#" Codebehind="purchase_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Print.purchase_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购入库报表</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开物料选择对话框
		function TextBox_OnDblClick(kind)
		{
			var f = document.forms["purchase_frame"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="purchase_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="../../images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD colSpan="2"><asp:Label id="Label1" runat="server"></asp:Label> <asp:Label id="Label2" runat="server"></asp:Label> <asp:Label id="Label3" runat="server"></asp:Label> <asp:Label id="Label4" runat="server"></asp:Label> <asp:Label id="Label5" runat="server"></asp:Label></TD></TR>
				<TR><TD noWrap>起始物料：</TD><TD><asp:TextBox id="txtStartMaterielNumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>结束物料：</TD><TD><asp:TextBox id="txtEndMaterielNumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>年份：</TD><TD><asp:TextBox id="txtYear" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap>起始月份：</TD><TD><asp:TextBox id="txtMonth1" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap>结束月份：</TD><TD><asp:TextBox id="txtMonth2" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD colSpan="2"><asp:CheckBox id="txtPageCalculate" runat="server" Text="按页小计"></asp:CheckBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
