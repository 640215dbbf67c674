<%@ Page language="c#" Codebehind="cancel_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.cancel_below" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>退货明细</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击物料编号：打开物料公共选择，选定后（返回 "SubmitForm"）带行号回传，由服务器从 Session["BomID"] 取回所选的物料
		function dblClickBomID(r)
		{
			JSU.dialog("../Price/public_dialog.aspx", 600, 450, function(v)
			{
				if (v == "SubmitForm")
				{
					var f = document.forms["cancel_below"];
					f.action = "cancel_below.aspx?PickBomID=" + r;
					f.submit();
				}
			});
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="cancel_below" method="post" runat="server">
			<asp:Label id="lblLines" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
