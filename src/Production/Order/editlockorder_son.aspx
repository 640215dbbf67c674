<%@ Page language="c#" Codebehind="editlockorder_son.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.editlockorder_son" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>锁定订单维护—子件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 网格中的输入框：双击选择物料、日期、仓库；离开时检查；数量框只收数字
		function post(kind,row)
		{
			var e=window.event ? (window.event.srcElement || window.event.target) : null;
			document.forms["editlockorder_son"].action="editlockorder_son.aspx?"+kind+"=yes&CL="+(e ? e.name : "")+"&RW="+row;
			document.forms["editlockorder_son"].submit();
		}
		function dbClick(row) { post("DB",row); }
		function isBlur(row) { post("BU",row); }
		function count(obj) { obj.value=obj.value.replace(/[^0-9.]/g,""); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="editlockorder_son" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtno" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtseq" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">母件编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtmotherno" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">母件名称：</asp:Label></TD>
					<TD><asp:TextBox id="txtmotherseq" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">生产数量：</asp:Label></TD>
					<TD><asp:TextBox id="txtqty" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">父项系数：</asp:Label></TD>
					<TD><asp:TextBox id="txtcus" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
