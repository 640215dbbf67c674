<%@ Page language="c#" Codebehind="teststandard_main_topAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.teststandard_main_topAdd" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>抽样标准</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 隐藏栏位（服务器以 RegisterHiddenField 登记）赋值，返回本页表单
		function HiddenSet(name, value)
		{
			var f = document.forms[0];
			if (f.elements[name])
				f.elements[name].value = value;
			return f;
		}
		// 双击文本框：记下要选择的项目，提交本页，由服务器打开选择对话框
		function TextBox_onDblClick(kind)
		{
			HiddenSet("HiddenCommon", kind).submit();
			return false;
		}
		// 数量格只接受数字、小数点和编辑键
		function KeyBoardOnKeyDown()
		{
			var e = window.event;
			if (!e)
				return true;
			var k = e.keyCode;
			return (k >= 48 && k <= 57) || (k >= 96 && k <= 105) || k == 190 || k == 110
				|| k == 8 || k == 9 || k == 13 || k == 46 || (k >= 35 && k <= 40);
		}
		function KeyBoardOnKeyUp()
		{
			return true;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="teststandard_main_topAdd" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">检验水平编号</asp:Label></TD>
					<TD><asp:TextBox id="txtTestLevelNumber" runat="server" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">说明</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">合格质量水平(AQL)</asp:Label></TD>
					<TD><asp:TextBox id="txtACQualityLevel" runat="server" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
