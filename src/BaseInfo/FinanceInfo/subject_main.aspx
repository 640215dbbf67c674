<%@ Page language="c#" Codebehind="subject_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.subject_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>会计科目</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function Print(sTableName)
			{
				// 打印数据表格：以表名(title1)为标题，由浏览器打印本页
				document.title=(typeof(title1)!="undefined")?title1:sTableName;
				window.print();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="subject_main" method="post" runat="server">
			<iewc:TabStrip id="TabStrip1" runat="server" TargetID="MultiPage1" AutoPostBack="True">
				<iewc:Tab Text="资产"></iewc:Tab>
				<iewc:Tab Text="负债"></iewc:Tab>
				<iewc:Tab Text="权益"></iewc:Tab>
				<iewc:Tab Text="成本"></iewc:Tab>
				<iewc:Tab Text="损益"></iewc:Tab>
			</iewc:TabStrip>
			<asp:Panel id="Panel1" runat="server">
				<iewc:MultiPage id="MultiPage1" runat="server" Width="770px" Height="480px">
					<iewc:PageView id="PageView1">
						<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
					</iewc:PageView>
					<iewc:PageView id="PageView2">
						<uc1:DataGridPro id="DataGridPro2" runat="server"></uc1:DataGridPro>
					</iewc:PageView>
					<iewc:PageView id="PageView3">
						<uc1:DataGridPro id="DataGridPro3" runat="server"></uc1:DataGridPro>
					</iewc:PageView>
					<iewc:PageView id="PageView4">
						<uc1:DataGridPro id="DataGridPro4" runat="server"></uc1:DataGridPro>
					</iewc:PageView>
					<iewc:PageView id="PageView5">
						<uc1:DataGridPro id="DataGridPro5" runat="server"></uc1:DataGridPro>
					</iewc:PageView>
				</iewc:MultiPage>
			</asp:Panel>
		</form>
	</body>
</HTML>
