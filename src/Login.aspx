<%@ Page language="c#" Codebehind="Login.aspx.cs" AutoEventWireup="false" Inherits="brametra.Login" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>用户登录</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 浏览器合乎要求时由服务器端调用：显示登录框
		function startLogin()
		{
			var tbl=document.getElementById('tblLogin');
			if(tbl==null)
			{
				window.onload=startLogin;
				return;
			}
			tbl.style.display='';
			var txt=document.getElementById('txtUserID');
			if(txt.value=='')
				txt.focus();
			else
				document.getElementById('txtPassword').focus();
		}
		</script>
	</HEAD>
	<body bgColor="#ffffff" MS_POSITIONING="GridLayout">
		<form id="Login" method="post" runat="server">
			<TABLE id="tblLogin" style="DISPLAY: none; MARGIN-TOP: 120px; BORDER: #6699cc 1px solid; FONT-SIZE: 10pt" cellSpacing="0" cellPadding="6" align="center" border="0" width="320">
				<TR>
					<TD style="COLOR: white; BACKGROUND-COLOR: #6699cc" colSpan="2" align="center"><b>用户登录</b></TD>
				</TR>
				<TR>
					<TD align="right" width="90">帐&nbsp;&nbsp;号：</TD>
					<TD><asp:TextBox id="txtUserID" runat="server" MaxLength="18" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD align="right">口&nbsp;&nbsp;令：</TD>
					<TD><asp:TextBox id="txtPassword" runat="server" MaxLength="18" Width="160px" TextMode="Password"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD align="center" colSpan="2"><asp:Button id="btnLogin" runat="server" Text="登 录" Width="80px"></asp:Button></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
