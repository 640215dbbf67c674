<%@ Page language="c#" Codebehind="plantdate_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.SaleInfo.plantdate_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工厂日历</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 打印工作日（第一页）的表格：以表名(title1)为标题，由浏览器打印本页
			function Print(sTableName)
			{
				document.title=(typeof(title1)!="undefined")?title1:sTableName;
				window.print();
			}
			// 打印公休日（第二页）的表格
			function Print1(sTableName)
			{
				document.title=(typeof(title1)!="undefined")?title1:sTableName;
				window.print();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="plantdate_main" method="post" runat="server">
			<iewc:TabStrip id="TabStrip1" runat="server" TargetID="MultiPage1">
				<iewc:Tab Text="工作日"></iewc:Tab>
				<iewc:Tab Text="公休日"></iewc:Tab>
			</iewc:TabStrip>
			<iewc:MultiPage id="MultiPage1" runat="server" Width="770px" Height="480px">
				<iewc:PageView id="PageView1">
					<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
				</iewc:PageView>
				<iewc:PageView id="PageView2">
					<uc1:DataGridPro id="DataGridPro2" runat="server"></uc1:DataGridPro>
				</iewc:PageView>
			</iewc:MultiPage>
		</form>
	</body>
</HTML>
