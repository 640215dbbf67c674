/*
 * Dialog for entering a start and end material code, either typed or picked through
 * ../MrpSource/mater.aspx. Hidden1 carries the step. startClick or endClick opens the picker and
 * leaves start or end. The next postback copies Session ChooseMaterNo into the matching box.
 * Confirm puts the two codes, untrimmed, in Session idarray_itemtime0401, which itemtime02 reads
 * to query its range.
 */
namespace brametra.PlanManage.MpsParameter 
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		itemtime0401 的摘要说明。
	/// </summary>
	public class itemtime0401 : System.Web.UI.Page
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
			txtStart.BackColor=txtEnd.BackColor=System.Drawing.Color.White;
			txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			txtEnd.Attributes.Add("ondblclick","txtDblClick2();");

			//物料档案窗口显示/关闭的控制
			string flag=Hidden1.Value;
			// Any other value, including empty, just resets Hidden1.
			switch(flag)
			{
				case "startClick"://物料档案窗口显示
					Hidden1.Value="start";
					JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"itemtime0401");
					break;

				case "endClick"://物料档案窗口显示
					Hidden1.Value="end";
					JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"itemtime0401");
					break;

				case "start"://物料档案窗口关闭
					Hidden1.Value=null;
					if(Session["ChooseMaterNo"]!=null)
					{
						txtStart.Text = Session["ChooseMaterNo"].ToString();
					}
					// Cleared even when it was empty so a later pick starts fresh.
					Session["ChooseMaterNo"]=null;
					break;

				case "end"://物料档案窗口关闭
					Hidden1.Value=null;
					if(Session["ChooseMaterNo"]!=null)
					{
						txtEnd.Text = Session["ChooseMaterNo"].ToString();
					}
					Session["ChooseMaterNo"]=null;
					break;

				default:
					Hidden1.Value=null;
					break;
			}

			
		}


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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick_1);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick_1(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{				
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Element 0 is the start and element 1 the end; itemtime02 indexes them that way.
				Session.Add("idarray_itemtime0401",new string[]{txtStart.Text,txtEnd.Text});
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
