<%@ Page language="c#" Codebehind="batch_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.batch_left" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>批量设置条件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击或单击时记下要打开的对话框，提交本页，由服务器打开它
			function PostFlag(name)
			{
				document.getElementsByName(name)[0].value="true";
				document.forms["batch_left"].submit();
			}
			function ChooseType() { PostFlag("treeclick"); }
			function txtDblClick() { PostFlag("txtclick"); }
			function txtDateClick() { PostFlag("dateclick"); }
			function txtClear() { document.getElementById("txtType").value=""; document.getElementById("txtType").title=""; }
			// 包括采购件
			function Choose() { document.getElementById("txtYes").value=document.getElementById("chkOK").checked ? "是" : "否"; }
			// 选了以前的MPS计算日期：放进日期框
			function DisVisible(sel) { if(sel.value!="") document.getElementById("txtDate").value=sel.value; }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="batch_left" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 8px">
				<TR><TD colspan="2"><asp:Label id="Label7" runat="server" Font-Bold="True">批量设置的物料范围</asp:Label></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label1" runat="server">起始物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtStartId" runat="server" Width="140px" ToolTip="双击选择物料"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label2" runat="server">结束物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtEndId" runat="server" Width="140px" ToolTip="双击选择物料"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label3" runat="server">物料分类</asp:Label></TD>
					<TD><asp:TextBox id="txtType" runat="server" Width="140px" ToolTip="双击选择物料分类"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label5" runat="server">MPS计算日期</asp:Label></TD>
					<TD><asp:TextBox id="txtDate" runat="server" Width="140px" ToolTip="双击选择日期"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label6" runat="server">以前的计算日期</asp:Label></TD>
					<TD><asp:DropDownList id="ddlDate" runat="server" Width="140px"></asp:DropDownList></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label4" runat="server">包括采购件</asp:Label></TD>
					<TD><asp:CheckBox id="chkOK" runat="server"></asp:CheckBox>
						<asp:TextBox id="txtYes" runat="server" Width="30px" ReadOnly="True" BorderStyle="None">否</asp:TextBox></TD></TR>
			</TABLE>
			<asp:DropDownList id="DropDownList1" runat="server" Visible="False"></asp:DropDownList>
		</form>
	</body>
</HTML>
