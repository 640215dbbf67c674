<%@ Page language="c#" Codebehind="check_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.check_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>特征选项有效性检查</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击：回发并打开选项选择对话框
			function TB_Click1()
			{
				var f=document.forms["check_top"];
				f.TransTB1.value="true";
				f.submit();
			}
			// 双击：回发并打开选项选择对话框
			function TB_Click2()
			{
				var f=document.forms["check_top"];
				f.TransTB2.value="true";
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
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" scroll="no" MS_POSITIONING="FlowLayout">
		<form id="check_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCheck" Text="检查" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnOutput" Text="输出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<div style="FONT-SIZE: 9pt; PADDING-LEFT: 6px">
				<asp:Label id="Label1" runat="server">检查范围 从 </asp:Label><asp:TextBox id="TextBox1" runat="server" Width="120px" ToolTip="双击选择"></asp:TextBox>
				<asp:Label id="Label2" runat="server">到</asp:Label><asp:TextBox id="TextBox2" runat="server" Width="120px" ToolTip="双击选择"></asp:TextBox>
			</div>
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
		</form>
	</body>
</HTML>
