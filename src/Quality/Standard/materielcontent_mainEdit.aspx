<%@ Page language="c#" Codebehind="materielcontent_mainEdit.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.materielcontent_mainEdit" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>物料检验内容</title>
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
		<form id="materielcontent_mainEdit" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtmaterielNumber" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">物料名称</asp:Label></TD>
					<TD><asp:TextBox id="txtmaterielName" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">规格</asp:Label></TD>
					<TD><asp:TextBox id="txtmaterielSpec" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">检验水平编号</asp:Label></TD>
					<TD><asp:TextBox id="txtStandardNumber" runat="server" ToolTip="双击选择" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">检验水平说明</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription1" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">检验内容编号</asp:Label></TD>
					<TD><asp:TextBox id="txtContentNumber" runat="server" ToolTip="双击选择" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">检验内容说明</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription2" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label8" runat="server">合格质量水平(AQL)</asp:Label></TD>
					<TD><asp:TextBox id="txtACQualityLevel" runat="server" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"></TD>
					<TD><asp:CheckBox id="IsTest" runat="server" Text="需要检验"></asp:CheckBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
