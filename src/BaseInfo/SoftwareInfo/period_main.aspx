<%@ Page language="c#" Codebehind="period_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.SoftwareInfo.period_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>系统期间</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 期间表格的日期输入框：失去焦点时回发本页检查输入，双击时回发本页打开日期选择对话框（RW 为行号）
			function PostDate(sQuery,iRow)
			{
				document.period_main.action="period_main.aspx?"+sQuery+"&RW="+iRow;
				document.period_main.submit();
			}
			function Startblur(iRow){ PostDate("Startbl=true",iRow); }
			function Endblur(iRow){ PostDate("Endbl=true",iRow); }
			function StartDatedbClick(iRow){ PostDate("Startdb=true",iRow); }
			function EndDatedbClick(iRow){ PostDate("Enddb=true",iRow); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="period_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" height="36">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">系统编号</asp:Label></TD>
					<TD><asp:TextBox id="txt_ID" runat="server" Width="120px"></asp:TextBox><asp:DropDownList id="DropDownList1" runat="server" Width="120px">
							<asp:ListItem Value=""></asp:ListItem>
							<asp:ListItem Value="SAS">销售订单系统</asp:ListItem>
							<asp:ListItem Value="INV">仓储库存系统</asp:ListItem>
							<asp:ListItem Value="ACR">应收帐款系统</asp:ListItem>
							<asp:ListItem Value="ACP">应付帐款系统</asp:ListItem>
							<asp:ListItem Value="NMS">票据现金系统</asp:ListItem>
						</asp:DropDownList></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">年度</asp:Label></TD>
					<TD><asp:TextBox id="txt_Year" runat="server" Width="60px"></asp:TextBox></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Visible="False"></asp:TextBox><asp:TextBox id="TextBox2" runat="server" Visible="False"></asp:TextBox><asp:Button id="Button1" runat="server" Visible="False"></asp:Button><asp:Button id="Button2" runat="server" Visible="False"></asp:Button></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
