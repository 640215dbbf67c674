<%@ Page language="c#" Codebehind="spread01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.BomPlan.spread01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>BOM展开</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击日期、仓库：提交后由服务器打开日期选择、仓库选择
		function txtClick1()
		{
			document.getElementById("HiddenValue").value = "spread01StartDate";
			document.forms["spread01"].submit();
		}
		function txtClick2()
		{
			document.getElementById("HiddenValue").value = "spread01EndDate";
			document.forms["spread01"].submit();
		}
		function txtClick3()
		{
			document.getElementById("HiddenValue").value = "spread01WareId";
			document.forms["spread01"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="spread01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnDisp" Text="显示" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnCalculate" Text="展开" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnUnite" Text="合并" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">需求范围：</asp:Label></TD>
					<TD colSpan="3">
						<asp:RadioButtonList id="radChoose" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
							<asp:ListItem Value="全部" Selected="True">全部</asp:ListItem>
							<asp:ListItem Value="部分">部分</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">完工日期从：</asp:Label></TD>
					<TD><asp:TextBox id="txtDateStart" runat="server" Width="100px" title="双击选择日期"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">至：</asp:Label></TD>
					<TD><asp:TextBox id="txtDateEnd" runat="server" Width="100px" title="双击选择日期"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:CheckBox id="chkP" runat="server" Text="指定仓库" AutoPostBack="True"></asp:CheckBox></TD>
					<TD><asp:TextBox id="txtPro" runat="server" Width="100px" title="双击选择仓库"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server"></asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="160px" ReadOnly="True" Visible="False" BorderStyle="None">正在展开，请稍候……</asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="HiddenValue" type="hidden" name="HiddenValue" runat="server">
		</form>
	</body>
</HTML>
