<%@ Page language="c#" Codebehind="printborrow_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Adjust.printborrow_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印借出单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["printborrow_main"];
		}
		function SetHidden(name, value)
		{
			var f = TheForm();
			if (!f.elements[name])
			{
				var h = document.createElement("input");
				h.type = "hidden";
				h.name = name;
				f.appendChild(h);
			}
			f.elements[name].value = value;
		}
		// 双击：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_onDblClick(kind)
		{
			SetHidden("HiddenCommon", kind);
			TheForm().submit();
			return false;
		}
		function TextBoxCommon_OnDblClick(kind)
		{
			return TextBoxCommon_onDblClick(kind);
		}
		function DataGridPro_OnFocus(name)
		{
			SetHidden("HiddenCommonLocation", name);
			return true;
		}
		// 改了物料、仓库、原因码等：回传，由服务器按编号带出内容
		function DataGridPro_onchange(name)
		{
			SetHidden("HiddenCommonLocation", name);
			TheForm().submit();
			return true;
		}
		function DataGridPro_OnDblClick(name)
		{
			return TextBoxCommon_onDblClick(name);
		}
		// 点击行首格：选中该行并记下它（删行用）
		function Color_OnClick(obj)
		{
			for (var i = 0; i < obj.parentNode.parentNode.rows.length; i++)
				obj.parentNode.parentNode.rows[i].style.fontWeight = "";
			obj.parentNode.style.fontWeight = "bold";
			SetHidden("HiddenCommonLocation", obj.id);
		}
		function Color_Onblur(obj)
		{
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printborrow_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label7" runat="server">借出对象：</asp:Label></TD>
					<TD noWrap><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="True"><asp:ListItem Value="C" Selected="True">客户</asp:ListItem><asp:ListItem Value="V">厂商</asp:ListItem><asp:ListItem Value="D">部门</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label1_Group" runat="server">起始 客户编号：</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtStartGroup" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2_Group" runat="server">结束 客户编号：</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndGroup" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">起始物料：</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtStartNumber" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">结束物料：</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndNumber" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">起始日期：</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtStartDate" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">结束日期：</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndDate" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
