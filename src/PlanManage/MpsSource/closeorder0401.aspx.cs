/*
 * Dialog that collects a start and an end material number. Page_Load acts on the value in Hidden1
 * across two postbacks. A "startClick" or "endClick" value stores the picker query in session,
 * opens the material picker and leaves Hidden1 as "start" or "end". The next postback copies
 * Session["publicMaterID"] into the matching box. Confirm puts both box values in session and
 * closes with return value "SubmitForm".
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// 需求MPS-生产计划-生产计划-过低库存物料的关闭.aspx 的摘要说明。
	/// </summary>
	public class closeorder0401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			txtStart.BackColor = txtEnd.BackColor = Color.White;
			txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			txtEnd.Attributes.Add("ondblclick","txtDblClick2();");
			switch(Hidden1.Value)
			{
				case "startClick"://点击txtStart显示物料档案常用对话框
				{
					Hidden1.Value = "start";
					// The query lists each distinct material found in the product forecast for a
					// version named in the planning parameters, turning the code P, C, M or W into
					// a text label; the end case stores the same query.
					Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_产品预测 ON  物料档案_基本档案.物料编号 = 计划管理_产品预测.物料编号 INNER JOIN 计划管理_计划参数 ON 计划管理_产品预测.预测版本 = 计划管理_计划参数.预测版本  WHERE (计划管理_产品预测.物料编号 IS NOT NULL) ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"closeorder0401");
				}break;
				case "endClick"://点击txtEnd显示物料档案常用对话框
				{
					Hidden1.Value = "end";
					Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_产品预测 ON  物料档案_基本档案.物料编号 = 计划管理_产品预测.物料编号 INNER JOIN 计划管理_计划参数 ON 计划管理_产品预测.预测版本 = 计划管理_计划参数.预测版本  WHERE (计划管理_产品预测.物料编号 IS NOT NULL) ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"closeorder0401");
				}break;
				case "start"://显示txtStart的物料编号
				{
					// Clearing Hidden1 ends the two-step exchange, and clearing the session value
					// stops a later postback from reusing an old pick; if the picker returned
					// nothing the box keeps its text.
					Hidden1.Value = null;
					if(Session["publicMaterID"]!= null)
					{
						txtStart.Text = Session["publicMaterID"].ToString();
					}
					Session["publicMaterID"]=null;
				}break;
				case "end"://显示txtEnd的物料编号
				{
					Hidden1.Value = null;
					if(Session["publicMaterID"]!=null)
					{
						txtEnd.Text = Session["publicMaterID"].ToString();
					}
					Session["publicMaterID"]= null;
				}break;
				// Any other or empty value clears Hidden1, so no state carries into the next
				// postback.
				default:
				{
					Hidden1.Value = null;
				}break;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 点击“放弃”和“确定”执行确定方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnConfirm")
			{
				// Index 0 holds the start number and index 1 the end number; an empty box is
				// stored as an empty string.
				Session.Add("idarray_closeorder0401",new string[2]{txtStart.Text,txtEnd.Text});
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");//设定窗口的返回值并关闭窗口
				JSUtil.CloseWindow(this);
			}
		}

	}
}
