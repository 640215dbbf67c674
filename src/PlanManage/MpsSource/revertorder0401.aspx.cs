/*
 * Lets the user pick a start and an end material number and hands both back to the page that
 * opened this dialog. State is carried across postbacks in Hidden1: "startClick" or "endClick"
 * stores a material query in session, opens the materpublic.aspx picker and moves Hidden1 to
 * "start" or "end". On the next load in that state, the value in Session["publicMaterID"] is
 * copied into the matching text box and then cleared. Confirm stores both box values in session
 * under "idarray_revertorder0401", sets the window return value to "SubmitForm" and closes the
 * window.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using DataTransformService;
using System.Data.SqlClient;
using System.Data.SqlTypes;
namespace brametra.PlanManage.MpsSource
{
	/// <summary>
	/// revertorder0401 的摘要说明。
	/// </summary>
	public class revertorder0401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Holds the dialog state between postbacks; its value decides which branch of the switch
		/// in Page_Load runs.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			txtStart.BackColor=txtEnd.BackColor=Color.White; 
			// Double-clicking either box calls a client-side function; the two boxes call
			// different functions.
			txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			txtEnd.Attributes.Add("ondblclick","txtDblClick2();");

			// Every branch overwrites Hidden1, so each state is acted on once; an unknown or empty
			// value is reset to null in the default branch.
			switch(Hidden1.Value)
			{
				case "startClick":
					Hidden1.Value = "start";
					// Both click branches store the same query and open the same picker; only the
					// next state written to Hidden1 decides whether the picked value lands in
					// txtStart or txtEnd.
					Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_产品预测 ON  物料档案_基本档案.物料编号 = 计划管理_产品预测.物料编号 INNER JOIN 计划管理_计划参数 ON 计划管理_产品预测.预测版本 = 计划管理_计划参数.预测版本  WHERE (计划管理_产品预测.物料编号 IS NOT NULL) ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx", 680, 480,"revertorder0401");
					break;
				case "endClick":
					Hidden1.Value = "end";
					Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_产品预测 ON  物料档案_基本档案.物料编号 = 计划管理_产品预测.物料编号 INNER JOIN 计划管理_计划参数 ON 计划管理_产品预测.预测版本 = 计划管理_计划参数.预测版本  WHERE (计划管理_产品预测.物料编号 IS NOT NULL) ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx", 680, 480,"revertorder0401");
					break;
				case "start":
					Hidden1.Value = null;
					// The picked ID is read once and then removed, so a later postback cannot copy
					// it into either box again.
					if(Session["publicMaterID"] !=null)
						txtStart.Text=Session["publicMaterID"].ToString();
					Session["publicMaterID"]=null;

					break;
				case "end":
					Hidden1.Value = null;
					if(Session["publicMaterID"] !=null)
						txtEnd.Text=Session["publicMaterID"].ToString();
					Session["publicMaterID"]=null;

					break;						
				default:
					Hidden1.Value = null;
					break;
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), so a renamed toolbar button
			// ID no longer matches here.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				// 关闭当前窗口
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Element 0 is the start number and element 1 the end number, taken from the boxes
				// as they are, so either may be empty.
				Session.Add("idarray_revertorder0401",new string[2]{txtStart.Text,txtEnd.Text});
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);

			}
		}
	}
}
