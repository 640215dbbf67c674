<%@ Page language="c#" Codebehind="printwant.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.MaterielPrint.printwant_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印领料需求</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 隐藏栏位（服务器以 RegisterHiddenField 登记）赋值，返回本页表单
		function HiddenSet(name, value)
		{
			var f = document.forms[0];
			if (f.elements[name])
				f.elements[name].value = value;
			return f;
		}
		// 双击栏位：记下栏位名称，提交本页，由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			HiddenSet("HiddenCommon", name).submit();
			return false;
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="printwant_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="打印" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="6" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD colSpan="4"><asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem Value="0" Selected="True">分项打印</asp:ListItem>
						<asp:ListItem Value="1">顺序，分项打印</asp:ListItem>
					</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtStartProductID" runat="server" Width="120px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtStartSeqID" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">至 生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtEndProductID" runat="server" Width="120px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtEndSeqID" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colSpan="4"><asp:Label id="Label1" runat="server" ForeColor="Gray">（按生产订单号、行号的顺序打印一个范围）</asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
