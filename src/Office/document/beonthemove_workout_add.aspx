<%@ Page language="c#" Codebehind="beonthemove_workout_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.document.beonthemove_workout_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公文拟制</title>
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
		<form id="beonthemove_workout_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAdd" Text="保存" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%" style="FONT-SIZE:9pt">
				<tr><td>内外</td><td><asp:DropDownList id="ddlPosition" runat="server"><asp:ListItem Value="1">内部</asp:ListItem><asp:ListItem Value="0">外部</asp:ListItem></asp:DropDownList></td><td>类别</td><td><asp:DropDownList id="ddlSort" runat="server"></asp:DropDownList></td></tr>
				<tr><td>密级</td><td><asp:DropDownList id="ddlSecretLevel" runat="server"></asp:DropDownList></td><td>紧急程度</td><td><asp:DropDownList id="ddlExigenceDegree" runat="server"><asp:ListItem Value="3">普通</asp:ListItem><asp:ListItem Value="2">急件</asp:ListItem><asp:ListItem Value="1">特急</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td>公文字号</td><td><asp:TextBox id="txtDocumentNumber" runat="server"></asp:TextBox></td><td>办理时限</td><td><asp:TextBox id="txtTimeLimit" runat="server"></asp:TextBox></td></tr>
				<tr><td>公文标题</td><td><asp:TextBox id="txtTitle" runat="server" Width="250px"></asp:TextBox></td><td>主题词</td><td><asp:TextBox id="txtTopic" runat="server"></asp:TextBox></td></tr>
				<tr><td>发文单位</td><td><asp:TextBox id="txtDispatchUnit" runat="server"></asp:TextBox></td><td>收文单位</td><td><asp:TextBox id="txtAcceptDocumentUnit" runat="server"></asp:TextBox></td></tr>
				<tr><td>公文摘要</td><td><asp:TextBox id="txtSummary" runat="server" TextMode="MultiLine" Rows="3" Width="250px"></asp:TextBox></td><td>附注</td><td><asp:TextBox id="txtAnnotations" runat="server"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
