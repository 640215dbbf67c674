<%@ Page language="c#" Codebehind="beonthemove_Transaction_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.document.beonthemove_Transaction_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公文办理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：记下是哪一栏并提交，服务器打开日历或人员、部门选择
		function TextBoxes_OnDblClick(kind)
		{
			var f = document.forms[0];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="beonthemove_Transaction_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="关闭" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%" style="FONT-SIZE:9pt">
				<tr><td><asp:Label id="Label1" runat="server">内外</asp:Label></td><td><asp:DropDownList id="ddlPosition" runat="server"><asp:ListItem Value="1">内部</asp:ListItem><asp:ListItem Value="0">外部</asp:ListItem></asp:DropDownList></td><td><asp:Label id="Label2" runat="server">类别</asp:Label></td><td><asp:DropDownList id="ddlSort" runat="server"></asp:DropDownList></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">密级</asp:Label></td><td><asp:DropDownList id="ddlSecretLevel" runat="server"></asp:DropDownList></td><td><asp:Label id="Label4" runat="server">紧急程度</asp:Label></td><td><asp:DropDownList id="ddlExigenceDegree" runat="server"><asp:ListItem Value="3">普通</asp:ListItem><asp:ListItem Value="2">急件</asp:ListItem><asp:ListItem Value="1">特急</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">公文字号</asp:Label></td><td><asp:TextBox id="txtDocumentNumber" runat="server"></asp:TextBox></td><td><asp:Label id="Label6" runat="server">公文标题</asp:Label></td><td><asp:TextBox id="txtTitle" runat="server" Width="250px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label7" runat="server">主题词</asp:Label></td><td><asp:TextBox id="txtTopic" runat="server"></asp:TextBox></td><td><asp:Label id="Label8" runat="server">发文单位</asp:Label></td><td><asp:TextBox id="txtDispatchUnit" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label9" runat="server">主送单位</asp:Label></td><td><asp:TextBox id="txtHostGiveUnit" runat="server"></asp:TextBox></td><td><asp:Label id="Label10" runat="server">抄送单位</asp:Label></td><td><asp:TextBox id="txtMakeACopyForUnit" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label11" runat="server">收文单位</asp:Label></td><td><asp:TextBox id="txtAcceptDocumentUnit" runat="server"></asp:TextBox></td><td><asp:Label id="Label12" runat="server">附注</asp:Label></td><td><asp:TextBox id="txtAnnotations" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label13" runat="server">拟制人</asp:Label></td><td><asp:TextBox id="txtWorkOutPerson" runat="server"></asp:TextBox></td><td><asp:Label id="Label14" runat="server">拟制日期</asp:Label></td><td><asp:TextBox id="txtWorkOutDate" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label15" runat="server">拟制部门</asp:Label></td><td><asp:TextBox id="txtWorkOutDepartment" runat="server"></asp:TextBox></td><td><asp:Label id="Label16" runat="server">收发</asp:Label></td><td><asp:Label id="LReceive" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label17" runat="server">签发人</asp:Label></td><td><asp:TextBox id="txtEndorsePerson" runat="server"></asp:TextBox></td><td><asp:Label id="Label18" runat="server">签发日期</asp:Label></td><td><asp:TextBox id="txtEndorseDate" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label19" runat="server">登记人</asp:Label></td><td><asp:TextBox id="txtRegisterPerson" runat="server"></asp:TextBox></td><td><asp:Label id="Label20" runat="server">登记日期</asp:Label></td><td><asp:TextBox id="txtRegisterDate" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label21" runat="server">办理人</asp:Label></td><td><asp:Label id="LTransactPerson" runat="server"></asp:Label></td><td><asp:Label id="Label23" runat="server">代理人</asp:Label></td><td><asp:Label id="LDeputizePerson" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label24" runat="server">批示日期</asp:Label></td><td><asp:Label id="LDescriptionDate" runat="server"></asp:Label></td><td><asp:Label id="Label22" runat="server">批示意见</asp:Label></td><td><asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" Rows="3" Width="250px"></asp:TextBox></td></tr>
			</table>
			<asp:TextBox id="txtSummary" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
