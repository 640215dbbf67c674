/*
 * Dialog page that collects a start item, an end item and a version, and passes them back to its
 * opener through session state. Picking an item takes two postbacks, driven by Hidden1. A
 * "startClick" or "endClick" value stores a material query in Session["materpublicselect"], opens
 * the shared materpublic.aspx picker and moves Hidden1 to "start" or "end". The next postback
 * copies Session["publicMaterID"] into the matching box. Confirm stores the three texts and closes
 * the window.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	public class create0401 : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox txtVersion;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			txtStart.BackColor=txtEnd.BackColor=Color.White;
			txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			txtEnd.Attributes.Add("ondblclick","txtDblClick2();");
				// Each state moves Hidden1 on, so one postback does one step: "startClick" becomes
				// "start", and the next postback clears it in the "start" case. Any other value
				// falls to default and is reset.
				switch (Hidden1.Value)
				{
					case "startClick":
						Hidden1.Value="start";
						// The join keeps only items that have forecast rows, and the CASE turns
						// the 购制 letter codes P, C, M and W into labels.
						Session.Add("materpublicselect", 
							"SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 " +
							"FROM 物料档案_基本档案 INNER JOIN 计划管理_产品预测 " +
							"ON 物料档案_基本档案.物料编号 = 计划管理_产品预测.物料编号 WHERE (计划管理_产品预测.物料编号 IS NOT NULL) ");
						JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"create0401");
						break;
					case "endClick":
						Hidden1.Value = "end";
						Session.Add("materpublicselect", 
							"SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 " +
							"FROM 物料档案_基本档案 INNER JOIN 计划管理_产品预测 " +
							"ON 物料档案_基本档案.物料编号 = 计划管理_产品预测.物料编号 WHERE (计划管理_产品预测.物料编号 IS NOT NULL) ");
						JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"create0401");
						break;
					case "start":
						Hidden1.Value = null;
						// The session value is cleared after copying so that the other branch
						// cannot later reuse it and put it in the wrong box.
						if (Session["publicMaterID"] != null) 
							txtStart.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"] = null;
						break;
					case "end":
						Hidden1.Value = null;
						if (Session["publicMaterID"] != null) 
							txtEnd.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"] = null;
						break;
					default:
						Hidden1.Value = null;
						break;
				}
			}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必须的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their string form, which contains the button ID, so
			// renaming a button in markup breaks this match.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// The order is start, end, version, so whatever reads this key must index the
				// array that way.
				Session.Add("MaterVersionArray_create0401",new string[] {txtStart.Text,txtEnd.Text,txtVersion.Text});
				// Cancel closes without a return value, but confirm sets "SubmitForm", which lets
				// the caller tell the two apart.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

	}
}
