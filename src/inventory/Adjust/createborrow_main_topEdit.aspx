<%@ Page language="c#" Codebehind="createborrow_main_topEdit.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Adjust.createborrow_main_topEdit" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>借出单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["createborrow_main_topEdit"];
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
		<form id="createborrow_main_topEdit" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">前缀：</asp:Label></TD><TD noWrap><asp:TextBox id="txtPrefix" runat="server" Width="60px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">单号：</asp:Label></TD><TD noWrap><asp:TextBox id="txtNumber" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">日期：</asp:Label></TD><TD noWrap><asp:TextBox id="txtDate" runat="server" Width="100px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">状态：</asp:Label></TD><TD noWrap><asp:TextBox id="txtState" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">借出对象：</asp:Label></TD><TD noWrap><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="True"><asp:ListItem Value="C" Selected="True">客户</asp:ListItem><asp:ListItem Value="V">厂商</asp:ListItem><asp:ListItem Value="D">部门</asp:ListItem></asp:RadioButtonList></TD>
					<TD noWrap><asp:Label id="LabelGroup" runat="server">客户编号：</asp:Label></TD><TD noWrap><asp:TextBox id="txtGroup" runat="server" Width="100px" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="LabelEmployee" runat="server">借用员：</asp:Label></TD><TD noWrap><asp:TextBox id="txtEmployee" runat="server" Width="100px" AutoPostBack="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label7" runat="server">借出仓库：</asp:Label></TD><TD noWrap><asp:TextBox id="txtOutDepot" runat="server" Width="100px" AutoPostBack="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label8" runat="server">借用仓库：</asp:Label></TD><TD noWrap><asp:TextBox id="txtInDepot" runat="server" Width="100px" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label9" runat="server">预归还日：</asp:Label></TD><TD noWrap><asp:TextBox id="txtReturnDate" runat="server" Width="100px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
