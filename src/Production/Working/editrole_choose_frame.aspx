<%@ Page language="c#" Codebehind="editrole_choose_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editrole_choose_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择生产订单范围</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号：打开生产订单选择对话框
		function OnDbClick(id)
		{
			document.forms["editrole_choose_frame"].action = "editrole_choose_frame.aspx?db=true&txtdb=" + id;
			document.forms["editrole_choose_frame"].submit();
		}
		// 修改生产订单号后：检查订单是否已有车间任务
		function OnBlur(id)
		{
			document.forms["editrole_choose_frame"].action = "editrole_choose_frame.aspx?bl=true&txtbl=" + id;
			document.forms["editrole_choose_frame"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editrole_choose_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnYes" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD colSpan="4"><asp:Label id="Label5" runat="server">请输入要维护的生产订单范围（双击可选择）：</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="bgProduceID" runat="server" Width="100px" ondblclick="OnDbClick('bgProduceID')" onchange="OnBlur('bgProduceID')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">起始行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server" CssClass="MustFillItem">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="endProduceID" runat="server" Width="100px" ondblclick="OnDbClick('endProduceID')" onchange="OnBlur('endProduceID')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">结束行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
