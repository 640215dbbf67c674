<%@ Page language="c#" Codebehind="Productdefine_Main.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.productdefine_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品特征定义</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击选项集合：回发并打开矩阵物料选择对话框（Item_dialog）
			function Mark_Click()
			{
				var f=document.forms["productdefine_main"];
				f.center.value="true";
				f.submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="productdefine_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="2" cellPadding="2" border="0">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">增加：</asp:Label></TD>
					<TD><asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True" Width="160px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">编&nbsp;&nbsp;&nbsp;&nbsp;号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="160px" MaxLength="20"></asp:TextBox>
						<asp:Label id="Label5" runat="server">编码规则：</asp:Label><asp:Label id="Label6" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">名&nbsp;&nbsp;&nbsp;&nbsp;称：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="240px" MaxLength="100"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">选项集合：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="240px" ToolTip="双击选择矩阵物料"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="LabRBL" runat="server">默认关系：</asp:Label></TD>
					<TD><asp:RadioButtonList id="rbtnlst_OR_NOT_AND" runat="server" RepeatDirection="Horizontal">
							<asp:ListItem Value="0" Selected="True">可选</asp:ListItem>
							<asp:ListItem Value="1">不选</asp:ListItem>
							<asp:ListItem Value="2">必选</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" vAlign="top"><asp:Label id="Label4" runat="server">备&nbsp;&nbsp;&nbsp;&nbsp;注：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="240px" TextMode="MultiLine" Rows="4"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
