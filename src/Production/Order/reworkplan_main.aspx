<%@ Page language="c#" Codebehind="reworkplan_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.reworkplan_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：选择日期、部门、仓库、原因码；离开：检查输入
		function OnDbClick(id)
		{
			document.forms["reworkplan_main"].action = "reworkplan_main.aspx?db=true&txtdb=" + id;
			document.forms["reworkplan_main"].submit();
		}
		function OnBlur(id)
		{
			document.forms["reworkplan_main"].action = "reworkplan_main.aspx?bl=true&txtbl=" + id;
			document.forms["reworkplan_main"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="reworkplan_main" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtno" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtseq" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtpart" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">物料名称：</asp:Label></TD>
					<TD><asp:TextBox id="txtpartName" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">规格：</asp:Label></TD>
					<TD><asp:TextBox id="txtGG" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">库存单位：</asp:Label></TD>
					<TD><asp:TextBox id="txtuom" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label7" runat="server">预入仓库：</asp:Label></TD>
					<TD><asp:TextBox id="txtprloc" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label8" runat="server">生产数量：</asp:Label></TD>
					<TD><asp:TextBox id="txtqty" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label9" runat="server">开工日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtreldate" runat="server" Width="140px" title="双击选择" ondblclick="OnDbClick('txtreldate')" onchange="OnBlur('txtreldate')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label10" runat="server">完工日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtduedate" runat="server" Width="140px" title="双击选择" ondblclick="OnDbClick('txtduedate')" onchange="OnBlur('txtduedate')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label11" runat="server">提前期：</asp:Label></TD>
					<TD><asp:TextBox id="txtadvancedate" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label16" runat="server">生产部门：</asp:Label></TD>
					<TD><asp:TextBox id="txtvendor" runat="server" Width="140px" title="双击选择" ondblclick="OnDbClick('txtvendor')" onchange="OnBlur('txtvendor')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label17" runat="server">领料仓库：</asp:Label></TD>
					<TD><asp:TextBox id="txtalcloc" runat="server" Width="140px" title="双击选择" ondblclick="OnDbClick('txtalcloc')" onchange="OnBlur('txtalcloc')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label18" runat="server">原因码：</asp:Label></TD>
					<TD><asp:TextBox id="txtreason" runat="server" Width="140px" title="双击选择" ondblclick="OnDbClick('txtreason')" onchange="OnBlur('txtreason')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label19" runat="server">销售订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtSaleno" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label12" runat="server">销售订单行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtSaleseq" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
