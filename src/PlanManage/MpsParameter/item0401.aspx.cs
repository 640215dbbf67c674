/*
 * Lets the user pick a start and an end material code, each through a picker dialog, and hands the
 * pair back to the opener in session. Hidden1 carries the step between postbacks. A click value
 * opens materpublic.aspx with a query left in session. The matching start or end value on the next
 * postback copies Session publicMaterID into the right text box. Confirm stores both codes under
 * materid_item0401 before the window closes.
 */
namespace brametra.PlanManage.MpsParameter 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		item0401 的摘要说明。
	/// </summary>
	public class item0401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		/// <summary>
		/// Holds the picker step across postbacks; the double-click scripts and the dialog return
		/// drive its value.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			TextBox1.Attributes.Add("ondblclick", "txtdblclickstart()");
			TextBox2.Attributes.Add("ondblclick", "txtdblclickend()");

			string flag = Hidden1.Value;
			switch(flag)
			{
				// Both click cases store the same query; only the value left in Hidden1 differs,
				// and it decides which box gets the picked code on the next postback.
				case "startclick":
					Hidden1.Value = "start";
					Session.Add("materpublicselect", 
						"SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称, 物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_品种结构 ON 物料档案_基本档案.物料编号 = 计划管理_品种结构.品种编号 WHERE 计划管理_品种结构.品种编号 IS NOT NULL");
					JSUtil.OpenDialog(this, "materpublic.aspx", 680, 480, "item0401");
					break;
				case "endclick":
					Hidden1.Value = "end";
					Session.Add("materpublicselect", 
						"SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称, 物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_品种结构 ON 物料档案_基本档案.物料编号 = 计划管理_品种结构.品种编号 WHERE 计划管理_品种结构.品种编号 IS NOT NULL");
					JSUtil.OpenDialog(this, "materpublic.aspx", 680, 480, "item0401");
					break;
				case "end":
					if(Session["publicMaterID"]!=null)
					{
						TextBox2.Text = Session["publicMaterID"].ToString();
						// Cleared after use so a stale pick is not copied again on a later
						// postback.
						Session["publicMaterID"]=null;
					}
					Hidden1.Value = null;
					break;
				case "start":
					if(Session["publicMaterID"]!=null)
					{
						TextBox1.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					Hidden1.Value = null;
					break;
				// Any other value, including empty, only resets the step.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of the sender.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{				
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Both codes are trimmed; element 0 is the start and element 1 the end.
				Session.Add("materid_item0401",new string[]{TextBox1.Text.Trim(),TextBox2.Text.Trim()});
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
