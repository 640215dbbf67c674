<%@ Page language="c#" Codebehind="booksliterature_add_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.InnerResource.booksliterature_add_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加图书</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 定价、数量：回车不提交表单，只留数字、小数点和负号
			function MyOnKeyDown()
			{
				var e = window.event;
				if (e && e.keyCode == 13)
				{
					e.returnValue = false;
					return false;
				}
				return true;
			}
			function MyOnKeyUp()
			{
				var e = window.event;
				var t = e ? (e.srcElement || e.target) : null;
				if (t && /[^0-9.\-]/.test(t.value))
					t.value = t.value.replace(/[^0-9.\-]/g, "");
				return true;
			}
			// 双击图书类别、部门、出版日期：打开选择框，选定后回发本页（所选的值由 Session 带回）
			function txtClassName_DblClick()
			{
				JSU.dialog("BookCatalog_choose.aspx", 300, 360, "booksliterature_add_main", null);
			}
			function txtDepartment_DblClick()
			{
				JSU.dialog("../../SalesOrder/Object/branch_choose.aspx", 400, 360, "booksliterature_add_main", null);
			}
			function txtPublishDate_DblClick()
			{
				JSU.dialog("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "booksliterature_add_main", null);
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="booksliterature_add_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="继续" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<fieldset id="fieldset1" runat="server" style="MARGIN: 4px">
				<legend>基本信息</legend>
				<table cellSpacing="3" cellPadding="0" border="0">
					<tr><td><asp:Label id="Label4" runat="server">书　　名</asp:Label></td><td colspan="3"><asp:TextBox id="txtBookName" runat="server" Width="360px" MaxLength="100"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label3" runat="server">图书类别</asp:Label></td><td><asp:TextBox id="txtClassName" runat="server" Width="130px" AutoPostBack="True"></asp:TextBox></td>
						<td><asp:Label id="Label12" runat="server">部　　门</asp:Label></td><td><asp:TextBox id="txtDepartment" runat="server" Width="130px" AutoPostBack="True"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label8" runat="server">作　　者</asp:Label></td><td><asp:TextBox id="txtAuthor" runat="server" Width="130px" MaxLength="20"></asp:TextBox></td>
						<td><asp:Label id="Label6" runat="server">ISBN号</asp:Label></td><td><asp:TextBox id="txtISBN" runat="server" Width="130px" MaxLength="20"></asp:TextBox></td></tr>
				</table>
			</fieldset>
			<fieldset id="fieldset2" runat="server" style="MARGIN: 4px">
				<legend>出版与存放</legend>
				<table cellSpacing="3" cellPadding="0" border="0">
					<tr><td><asp:Label id="Label10" runat="server">出 版 社</asp:Label></td><td><asp:TextBox id="txtPublicHouse" runat="server" Width="130px" MaxLength="100"></asp:TextBox></td>
						<td><asp:Label id="Label14" runat="server">出版日期</asp:Label></td><td><asp:TextBox id="txtPublishDate" runat="server" Width="130px"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label11" runat="server">定　　价</asp:Label></td><td><asp:TextBox id="txtPrice" runat="server" Width="130px"></asp:TextBox></td>
						<td><asp:Label id="Label5" runat="server">数　　量</asp:Label></td><td><asp:TextBox id="txtNum" runat="server" Width="130px"></asp:TextBox></td></tr>
					<tr><td>存放地点</td><td colspan="3"><asp:TextBox id="txtPlace" runat="server" Width="360px" MaxLength="50"></asp:TextBox></td></tr>
				</table>
			</fieldset>
			<fieldset id="fieldset3" runat="server" style="MARGIN: 4px">
				<legend>借阅</legend>
				<table cellSpacing="3" cellPadding="0" border="0">
					<tr><td>借阅状态</td><td><asp:DropDownList id="ddlBorrowState" runat="server" Width="130px" AutoPostBack="True"><asp:ListItem Value="0">未借出</asp:ListItem><asp:ListItem Value="1">已借出</asp:ListItem></asp:DropDownList></td>
						<td><asp:Label id="Label1" runat="server">借阅范围</asp:Label></td><td><asp:DropDownList id="ddlBorrowRange" runat="server" Width="130px"><asp:ListItem>本部门</asp:ListItem><asp:ListItem>全体</asp:ListItem></asp:DropDownList></td></tr>
					<tr><td><asp:Label id="Label2" runat="server">借 阅 人</asp:Label></td><td colspan="3"><asp:TextBox id="txtBorrowMan" runat="server" Width="130px" MaxLength="20" ReadOnly="True"></asp:TextBox></td></tr>
				</table>
			</fieldset>
			<fieldset id="fieldset4" runat="server" style="MARGIN: 4px">
				<legend>内容简介与备注</legend>
				<asp:Label id="Label9" runat="server">内容简介</asp:Label><br>
				<asp:TextBox id="txtBriefContent" runat="server" Width="440px" Height="70px" TextMode="MultiLine"></asp:TextBox><br>
				<asp:Label id="Label7" runat="server">备　　注</asp:Label><br>
				<asp:TextBox id="txtRemark" runat="server" Width="440px" Height="40px" TextMode="MultiLine"></asp:TextBox>
			</fieldset>
			<div align="center" style="MARGIN-TOP: 80px">
				<asp:Label id="LbeInfo1" runat="server">图书已经保存。</asp:Label><br>
				<asp:Label id="LbeInfo2" runat="server">按“继续”增加下一本图书，</asp:Label><br>
				<asp:Label id="LbeInfo3" runat="server">按“退出”返回。</asp:Label>
			</div>
		</form>
	</body>
</HTML>
