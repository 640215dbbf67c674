<%@ Page language="c#" Codebehind="testcontent_main_topEdit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.testcontent_main_topEdit" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>testcontent_main_topEdit</title>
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
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="testcontent_main_topEdit" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtContentNumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDescription" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCopiedContentNumber" runat="server" AutoPostBack="True"></asp:TextBox>
		</form>
	</body>
</HTML>
