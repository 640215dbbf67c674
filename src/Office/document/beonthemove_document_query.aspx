<%@ Page language="c#" Codebehind="beonthemove_document_query.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.document.beonthemove_document_query" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公文信息</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="beonthemove_document_query" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQueryDocument" Text="公文内容" ImageUrl="~/images/query.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQueryFlow" Text="办理流程" ImageUrl="~/images/query.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%" style="FONT-SIZE:9pt">
				<tr><td><asp:Label id="Label1" runat="server">公文字号</asp:Label></td><td><asp:Label id="LDocumentNumber" runat="server"></asp:Label></td><td><asp:Label id="Label2" runat="server">收发</asp:Label></td><td><asp:Label id="LReceive" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">办理状态</asp:Label></td><td><asp:Label id="LStatus" runat="server"></asp:Label></td><td><asp:Label id="Label4" runat="server">类别</asp:Label></td><td><asp:Label id="LSort" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">密级</asp:Label></td><td><asp:Label id="LSecretLevel" runat="server"></asp:Label></td><td><asp:Label id="Label6" runat="server">紧急程度</asp:Label></td><td><asp:Label id="LExigenceDegree" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label7" runat="server">公文标题</asp:Label></td><td><asp:Label id="LTitle" runat="server"></asp:Label></td><td><asp:Label id="Label8" runat="server">主题词</asp:Label></td><td><asp:Label id="LTopic" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label9" runat="server">公文摘要</asp:Label></td><td><asp:Label id="LSummary" runat="server"></asp:Label></td><td><asp:Label id="Label10" runat="server">发文单位</asp:Label></td><td><asp:Label id="LDispatchUnit" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label11" runat="server">主送单位</asp:Label></td><td><asp:Label id="LHostGiveUnit" runat="server"></asp:Label></td><td><asp:Label id="Label12" runat="server">抄送单位</asp:Label></td><td><asp:Label id="LMakeACopyForUnit" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label13" runat="server">收文单位</asp:Label></td><td><asp:Label id="LAcceptDocumentUnit" runat="server"></asp:Label></td><td><asp:Label id="Label14" runat="server">附注</asp:Label></td><td><asp:Label id="LAnnotations" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label15" runat="server">拟制人</asp:Label></td><td><asp:Label id="LWorkOutPerson" runat="server"></asp:Label></td><td><asp:Label id="Label16" runat="server">拟制日期</asp:Label></td><td><asp:Label id="LWorkOutDate" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label17" runat="server">拟制部门</asp:Label></td><td><asp:Label id="LWorkOutDepartment" runat="server"></asp:Label></td><td><asp:Label id="Label18" runat="server">签发人</asp:Label></td><td><asp:Label id="LEndorsePerson" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label19" runat="server">签发日期</asp:Label></td><td><asp:Label id="LEndorseDate" runat="server"></asp:Label></td><td><asp:Label id="Label20" runat="server">登记人</asp:Label></td><td><asp:Label id="LRegisterPerson" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label21" runat="server">登记日期</asp:Label></td><td><asp:Label id="LRegisterDate" runat="server"></asp:Label></td><td><asp:Label id="Label22" runat="server">归档人</asp:Label></td><td><asp:Label id="LPigeonholePerson" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label23" runat="server">归档日期</asp:Label></td><td><asp:Label id="LPigeonholeDate" runat="server"></asp:Label></td><td><asp:Label id="Label24" runat="server">档案目录</asp:Label></td><td><asp:Label id="LPigeonholeList" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label25" runat="server">保存期限</asp:Label></td><td><asp:Label id="LSaveTimeLimit" runat="server"></asp:Label></td><td><asp:Label id="Label28" runat="server">销毁人</asp:Label></td><td><asp:Label id="LDistoryPerson" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label30" runat="server">销毁日期</asp:Label></td><td><asp:Label id="LDistoryDate" runat="server"></asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
