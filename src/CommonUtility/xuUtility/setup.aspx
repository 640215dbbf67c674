<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>设置显示字段</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// 对话框参数为打开它的顶层窗口：strAllFileds 为可选字段，strShowFileds 为当前显示的字段（空为缺省）。
		// 确定时把选中的字段写回 strShowFileds 并返回 "SubmitForm"。
		var owner = window.dialogArguments;
		function ShowFields()
		{
			var all = (owner && owner.strAllFileds) ? owner.strAllFileds.split(",") : [];
			var shown = "," + ((owner && owner.strShowFileds) ? owner.strShowFileds : "") + ",";
			var html = "";
			for (var i = 0; i < all.length; i++)
				html += "<div><input type='checkbox' name='chkField' id='chk" + i + "' value='" + all[i] + "'" + (shown.indexOf("," + all[i] + ",") >= 0 ? " checked" : "") + "><label for='chk" + i + "'>" + all[i] + "</label></div>";
			document.getElementById("divFields").innerHTML = html;
		}
		function btnOK_onclick()
		{
			var boxes = document.getElementsByName("chkField");
			var fields = "";
			for (var i = 0; i < boxes.length; i++)
				if (boxes[i].checked)
					fields += (fields == "" ? "" : ",") + boxes[i].value;
			if (owner)
				owner.strShowFileds = fields;
			window.returnValue = "SubmitForm";
			window.close();
		}
		</script>
	</HEAD>
	<body onload="ShowFields()" style="FONT-SIZE:9pt">
		<form id="setup" method="post" runat="server">
		<div>选择列表显示的字段（不选为缺省字段）：</div>
		<div id="divFields" style="OVERFLOW:auto;HEIGHT:280px"></div>
		<input type="button" id="btnOK" value="确定" onclick="btnOK_onclick()">
		<input type="button" id="btnCancel" value="取消" onclick="window.close()">
		</form>
	</body>
</HTML>
