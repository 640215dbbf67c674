<%@ Page language="c#" Codebehind="billofdocument_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Print.billofdocument_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>单据打印</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开单据或日期的选择对话框
		function TextBoxes_OnDblClick(kind)
		{
			var f = document.forms["billofdocument_frame"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="billofdocument_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="../../images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD colSpan="2"><asp:Label id="Label1" runat="server">业务类型：</asp:Label> <asp:Label id="Label2" runat="server"></asp:Label> <asp:Label id="Label3" runat="server"></asp:Label> <asp:Label id="Label4" runat="server"></asp:Label> <asp:Label id="Label5" runat="server"></asp:Label></TD></TR>
				<TR><TD colSpan="2"><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatColumns="4"><asp:ListItem Value="收料单" Selected="True">收料单</asp:ListItem><asp:ListItem Value="收料退回单">收料退回单</asp:ListItem><asp:ListItem Value="检验入库单">检验入库单</asp:ListItem><asp:ListItem Value="直接入库单">直接入库单</asp:ListItem><asp:ListItem Value="检验退回单">检验退回单</asp:ListItem><asp:ListItem Value="领料单">领料单</asp:ListItem><asp:ListItem Value="退料单">退料单</asp:ListItem><asp:ListItem Value="生产入库单">生产入库单</asp:ListItem><asp:ListItem Value="生产退库单">生产退库单</asp:ListItem><asp:ListItem Value="调拨单">调拨单</asp:ListItem><asp:ListItem Value="调整单">调整单</asp:ListItem><asp:ListItem Value="报废单">报废单</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap>起始单据编号：</TD><TD><asp:TextBox id="txtStartOddnumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>结束单据编号：</TD><TD><asp:TextBox id="txtEndOddnumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>起始单据日期：</TD><TD><asp:TextBox id="txtStartDate" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>结束单据日期：</TD><TD><asp:TextBox id="txtEndDate" runat="server"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
