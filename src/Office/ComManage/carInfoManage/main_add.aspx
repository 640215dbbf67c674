<%@ Page language="c#" Codebehind="main_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.carInfoManage.main_add" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>车辆登记</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="main_add" method="post" runat="server">
			<table cellSpacing="2" cellPadding="2" border="0" style="FONT-SIZE: 9pt">
				<tr><td align="right">车辆名称</td><td><asp:TextBox id="CarName" runat="server" Width="150px"></asp:TextBox></td><td align="right">号牌号码</td><td><asp:TextBox id="CarNum" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right">车辆类型</td><td><asp:DropDownList id="CarType" runat="server" Width="150px"></asp:DropDownList></td><td align="right">车辆状态</td><td><asp:DropDownList id="NowState" runat="server" Width="150px"></asp:DropDownList></td></tr>
				<tr><td align="right">厂牌型号</td><td><asp:TextBox id="FactoryNum" runat="server" Width="150px"></asp:TextBox></td><td align="right">发动机号</td><td><asp:TextBox id="EngineNum" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right">车驾号</td><td><asp:TextBox id="FrameNum" runat="server" Width="150px"></asp:TextBox></td><td align="right">总质量</td><td><asp:TextBox id="TotalMass" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right">核定载质量</td><td><asp:TextBox id="LoadMass" runat="server" Width="150px"></asp:TextBox></td><td align="right">前排载人</td><td><asp:TextBox id="FrontMan" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right">发证机关</td><td><asp:TextBox id="SendPart" runat="server" Width="150px"></asp:TextBox></td><td align="right">发证日期</td><td><asp:TextBox id="SendDate" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right">登记日期</td><td><asp:TextBox id="RegisterDate" runat="server" Width="150px"></asp:TextBox></td><td align="right">开始使用日期</td><td><asp:TextBox id="StartDate" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right">百公里油耗</td><td><asp:TextBox id="UsedOilPerHKM" runat="server" Width="150px"></asp:TextBox></td><td align="right">购车费用</td><td><asp:TextBox id="PurchaseFee" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right">核定载客</td><td><asp:TextBox id="Passenger" runat="server" Width="150px"></asp:TextBox></td><td align="right">车主名称</td><td><asp:TextBox id="CarHost" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right">车主住址</td><td><asp:TextBox id="address" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right" vAlign="top">备注</td><td colSpan="3"><textarea id="TEXTAREA1" runat="server" rows="4" cols="60"></textarea></td></tr>
			</table>
		</form>
	</body>
</HTML>
