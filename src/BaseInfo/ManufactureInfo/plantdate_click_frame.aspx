<%@ Page language="c#" Codebehind="plantdate_click_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ManufactureInfo.plantdate_click_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>设为公休日</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 本页在对话框的框架中：window.close() 关闭整个对话框，返回值(window.returnValue)交给对话框窗口
			if(window.top!=window)
			{
				window.close=function(){try{window.top.returnValue=window.returnValue;}catch(e){}window.top.close();};
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="plantdate_click_frame" method="post" runat="server">
			<P align="center" style="FONT-SIZE: 9pt; MARGIN-TOP: 20px">
				<asp:Label id="Label1" runat="server">将所选日期设为公休日，并重排以后各工作日的工厂日历？</asp:Label>
			</P>
			<P align="center">
				<asp:Button id="Button1" runat="server" Text="确定" Width="60px"></asp:Button>&nbsp;
				<asp:Button id="Button2" runat="server" Text="取消" Width="60px"></asp:Button>
			</P>
		</form>
	</body>
</HTML>
