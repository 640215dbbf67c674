<%@ Page language="c#" Codebehind="address_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.assistant.address_add" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>通讯录</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="address_add" method="post" runat="server">
			<table width="100%" style="FONT-SIZE:9pt">
				<tr><td>姓名</td><td><asp:TextBox id="txtName" runat="server"></asp:TextBox></td><td>昵称</td><td><asp:TextBox id="txtNickName" runat="server"></asp:TextBox></td></tr>
				<tr><td>性别</td><td><asp:DropDownList id="ddlSex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList></td><td>出生日期</td><td><asp:TextBox id="txtBirthday" runat="server"></asp:TextBox></td></tr>
				<tr><td>职务</td><td><asp:TextBox id="txtDuty" runat="server"></asp:TextBox></td><td>配偶</td><td><asp:TextBox id="txtMate" runat="server"></asp:TextBox></td></tr>
				<tr><td>子女</td><td><asp:TextBox id="txtChildren" runat="server"></asp:TextBox></td><td>单位名称</td><td><asp:TextBox id="txtCompany" runat="server"></asp:TextBox></td></tr>
				<tr><td>单位地址</td><td><asp:TextBox id="txtCompanyAddress" runat="server"></asp:TextBox></td><td>单位邮编</td><td><asp:TextBox id="txtCompanyPostcode" runat="server"></asp:TextBox></td></tr>
				<tr><td>单位电话</td><td><asp:TextBox id="txtCompanyPhone" runat="server"></asp:TextBox></td><td>单位传真</td><td><asp:TextBox id="txtCompanyFax" runat="server"></asp:TextBox></td></tr>
				<tr><td>家庭住址</td><td><asp:TextBox id="txtHomeAddress" runat="server"></asp:TextBox></td><td>家庭邮编</td><td><asp:TextBox id="txtHomePostcode" runat="server"></asp:TextBox></td></tr>
				<tr><td>家庭电话</td><td><asp:TextBox id="txtHomePhone" runat="server"></asp:TextBox></td><td>手机</td><td><asp:TextBox id="txtMobile" runat="server"></asp:TextBox></td></tr>
				<tr><td>寻呼机</td><td><asp:TextBox id="txtPager" runat="server"></asp:TextBox></td><td>电子邮件</td><td><asp:TextBox id="txtEmail" runat="server"></asp:TextBox></td></tr>
				<tr><td>OICQ号码</td><td><asp:TextBox id="txtOICQ" runat="server"></asp:TextBox></td><td>ICQ号码</td><td><asp:TextBox id="txtICQ" runat="server"></asp:TextBox></td></tr>
				<tr><td>备注</td><td colSpan="3"><asp:TextBox id="txtRemark" runat="server" TextMode="MultiLine" Rows="3" Width="100%"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
