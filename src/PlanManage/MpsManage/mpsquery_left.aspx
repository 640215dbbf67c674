<%@ Page language="c#" Codebehind="mpsquery_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsquery_left" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>MPS查询条件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击物料编号或日期：记下要打开的对话框，提交本页，由服务器打开它
			function idDblclick()
			{
				document.getElementsByName("idvalue")[0].value="true";
				document.forms["mpsquery_left"].submit();
			}
			function dateDblclick()
			{
				document.getElementsByName("datevalue")[0].value="true";
				document.forms["mpsquery_left"].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsquery_left" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 8px">
				<TR><TD colspan="2"><asp:Label id="Label1" runat="server" Font-Bold="True">查询条件</asp:Label></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label3" runat="server">起始物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtStartID" runat="server" Width="130px" ToolTip="双击选择物料"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label4" runat="server">结束物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtEndID" runat="server" Width="130px" ToolTip="双击选择物料"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label5" runat="server">起始需求日期</asp:Label></TD>
					<TD><asp:TextBox id="txtDateStart" runat="server" Width="130px" ToolTip="双击选择日期"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label6" runat="server">结束需求日期</asp:Label></TD>
					<TD><asp:TextBox id="txtDateEnd" runat="server" Width="130px" ToolTip="双击选择日期"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label7" runat="server">计划员</asp:Label></TD>
					<TD><asp:TextBox id="txtUserID" runat="server" Width="130px"></asp:TextBox></TD></TR>
				<TR><TD colspan="2"><asp:Label id="Label8" runat="server" ForeColor="Gray">双击编号或日期框可选择</asp:Label></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
