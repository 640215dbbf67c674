<%@ Page language="c#" Codebehind="item_right_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.Item.item_right_edit" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>物料档案</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="4" topMargin="4" MS_POSITIONING="FlowLayout">
		<form id="item_right_edit" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="2" cellPadding="1" border="0">
				<TR>
					<TD noWrap align="right">物料编号</TD>
					<TD><asp:TextBox id="txtNo" runat="server" Width="150px" MaxLength="20"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right">物料名称</TD>
					<TD><asp:TextBox id="txtName" runat="server" Width="150px" MaxLength="100"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right">物料规格</TD>
					<TD><asp:TextBox id="txtSpec" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">物料分类</TD>
					<TD><asp:TextBox id="txtClass" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">购制</TD>
					<TD><asp:DropDownList id="ddlBuy" runat="server" Width="150px"><asp:ListItem Value="P">P 采购</asp:ListItem><asp:ListItem Value="M">M 自制</asp:ListItem><asp:ListItem Value="W">W 委外</asp:ListItem><asp:ListItem Value="C">C 成品</asp:ListItem></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right">库存</TD>
					<TD><asp:DropDownList id="ddlStock" runat="server" Width="150px"><asp:ListItem Value="S">S 库存</asp:ListItem><asp:ListItem Value="R">R 需求</asp:ListItem><asp:ListItem Value="N">N 不管理</asp:ListItem></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right">控制</TD>
					<TD><asp:DropDownList id="ddlControl" runat="server" Width="150px"><asp:ListItem Value="C">C 控制件</asp:ListItem><asp:ListItem Value="N">N 非控制件</asp:ListItem></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right">缺省仓库</TD>
					<TD><asp:TextBox id="txtDepot" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">商品代码</TD>
					<TD><asp:TextBox id="txtCode" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">计划员</TD>
					<TD><asp:TextBox id="txtPlanner" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">采购员</TD>
					<TD><asp:TextBox id="txtBuyer" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">物料单位</TD>
					<TD><asp:TextBox id="txtUnit" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">安全库存</TD>
					<TD><asp:TextBox id="txtSafe" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">计划方法</TD>
					<TD><asp:DropDownList id="ddlPlan" runat="server" Width="150px"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="MPS">MPS</asp:ListItem><asp:ListItem Value="MRP">MRP</asp:ListItem></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right">MRP提前期</TD>
					<TD><asp:TextBox id="txtLead" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">经济批量</TD>
					<TD><asp:TextBox id="txtLot" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">第一供应商</TD>
					<TD><asp:TextBox id="txtSupplier" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">计划成本</TD>
					<TD><asp:TextBox id="txtPlanCost" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">参考售价</TD>
					<TD><asp:TextBox id="txtPrice" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">最低售价</TD>
					<TD><asp:TextBox id="txtMinPrice" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">产品系列</TD>
					<TD><asp:TextBox id="txtSeries" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">矩阵父项</TD>
					<TD><asp:CheckBox id="chkMatrix" runat="server"></asp:CheckBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right">基本备注</TD>
					<TD><asp:TextBox id="txtMemo" runat="server" Width="250px" TextMode="MultiLine" Rows="3"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
