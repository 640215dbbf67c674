<%@ Page language="c#" Codebehind="mpsedit_leftnew.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsedit_leftnew" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsedit_leftnew</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击物料编号框：提交本页，服务器显示物料编号的下拉选单
			function txtdblclick()
			{
				document.getElementsByName("idvalue")[0].value="true";
				document.forms["mpsedit_leftnew"].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsedit_leftnew" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 8px">
				<TR><TD colspan="2"><asp:Label id="Label6" runat="server" Font-Bold="True">筛选条件</asp:Label></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label1" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtID" runat="server" AutoPostBack="True" Width="130px"></asp:TextBox><br>
						<asp:DropDownList id="ddlID" runat="server" AutoPostBack="True" Width="130px"></asp:DropDownList></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label2" runat="server">物料分类</asp:Label></TD>
					<TD><asp:DropDownList id="ddlType" runat="server" AutoPostBack="True" Width="130px"></asp:DropDownList></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label3" runat="server">购制</asp:Label></TD>
					<TD><asp:DropDownList id="ddlPurchase" runat="server" AutoPostBack="True" Width="130px">
							<asp:ListItem Value="" Selected="True">请选择</asp:ListItem>
							<asp:ListItem Value="M">自制</asp:ListItem>
							<asp:ListItem Value="W">委外</asp:ListItem>
							<asp:ListItem Value="P">采购</asp:ListItem>
							<asp:ListItem Value="C">成品</asp:ListItem>
						</asp:DropDownList></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label4" runat="server">上次MPS计算</asp:Label></TD>
					<TD><asp:DropDownList id="ddlDate" runat="server" AutoPostBack="True" Width="130px"></asp:DropDownList></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
