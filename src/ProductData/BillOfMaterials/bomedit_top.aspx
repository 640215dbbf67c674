<%@ Page language="c#" Codebehind="bomedit_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomedit_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomedit_top" method="post" runat="server">
						<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAdd" Text="增加" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnEdit" Text="修改" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnDelete" Text="清除" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnDeletePart" Text="删除子项" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnCopy" Text="复制" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnReplace" Text="替换" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/search.png"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="~/images/filter.png"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnSetup" Text="设置" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnBack" Text="后退" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnRecordQuery" Text="记录查询" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnTechQuery" Text="工艺查询" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnDAQuery" Text="档案查询" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnOutput" Text="输出" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar2" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btn2Exit" Text="放弃" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnSaveContinue" Text="保存继续" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnSaveExit" Text="保存退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<asp:TextBox id="TextBox1" runat="server" Visible="False"></asp:TextBox>
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
		</form>
	</body>
</HTML>
