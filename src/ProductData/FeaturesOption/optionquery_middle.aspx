<%@ Page language="c#" Codebehind="optionquery_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.optionquery_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>特征选项查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击：回发并打开选项选择对话框
			function Search_Script_Function1()
			{
				var f=document.forms["optionquery_middle"];
				f.transfer1.value="true";
				f.submit();
			}
			// 双击：回发并打开选项选择对话框
			function Search_Script_Function2()
			{
				var f=document.forms["optionquery_middle"];
				f.transfer2.value="true";
				f.submit();
			}
			// 双击：回发并打开选项选择对话框
			function Search_Script_Function3()
			{
				var f=document.forms["optionquery_middle"];
				f.transfer3.value="true";
				f.submit();
			}
			// 双击：回发并打开选项选择对话框
			function Search_Script_Function4()
			{
				var f=document.forms["optionquery_middle"];
				f.transfer4.value="true";
				f.submit();
			}
			// "ALL" 表示全部：得到焦点时选中，便于改写
			function txt1_onfocus(o)
			{
				if(o.value=="ALL")
					o.select();
			}
			// "ALL" 表示全部：得到焦点时选中，便于改写
			function txt2_onfocus(o)
			{
				if(o.value=="ALL")
					o.select();
			}
			// "ALL" 表示全部：得到焦点时选中，便于改写
			function txt3_onfocus(o)
			{
				if(o.value=="ALL")
					o.select();
			}
			// "ALL" 表示全部：得到焦点时选中，便于改写
			function txt4_onfocus(o)
			{
				if(o.value=="ALL")
					o.select();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" scroll="no" MS_POSITIONING="FlowLayout">
		<form id="optionquery_middle" method="post" runat="server">
			<div style="FONT-SIZE: 9pt; PADDING-LEFT: 6px">
				<asp:Label id="Label1" runat="server">产品特征 从 </asp:Label><asp:TextBox id="TextBox1" runat="server" Width="100px" ToolTip="双击选择"></asp:TextBox>
				<asp:Label id="Label2" runat="server">到</asp:Label><asp:TextBox id="TextBox2" runat="server" Width="100px" ToolTip="双击选择"></asp:TextBox>
				<asp:Label id="Label3" runat="server">选项 从 </asp:Label><asp:TextBox id="TextBox3" runat="server" Width="100px" ToolTip="双击选择"></asp:TextBox>
				<asp:Label id="Label4" runat="server">到</asp:Label><asp:TextBox id="TextBox4" runat="server" Width="100px" ToolTip="双击选择"></asp:TextBox>
			</div>
		</form>
	</body>
</HTML>
