/*
 * Dialog page that collects a start and end bound for one of three range kinds picked in rdlChoose
 * (sales order number, material number, completion date) and hands them back through Session.
 * Hidden1 drives a two-step postback cycle. A value of "startclicked" or "endclicked" opens a
 * picker dialog and moves Hidden1 to "start" or "end". On the next postback the picked value is
 * copied from Session into the matching text box. FormatLabel resizes the inputs whenever the kind
 * changes, and Confirm validates dates, stores the three values and closes the window.
 */
using System;

namespace brametra.PlanManage.MpsCount
{
	public class querydemand0401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButtonList rdlChoose;
		protected System.Web.UI.WebControls.Label lblStart;
		protected System.Web.UI.WebControls.Label lblEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.txtStart.Attributes.Add("ondblclick","startclick()");
			this.txtEnd.Attributes.Add("ondblclick","endclick()");

			// Only the first request formats here; later kind changes call FormatLabel from
			// rdlChoose_SelectedIndexChanged, and calling it on every postback would wipe both
			// text boxes, because FormatLabel clears them.
			if(!IsPostBack)
				FormatLabel();

			// Runs on every request, so the Hidden1 state advances one step per postback.
			ActionByDblclick();
		}
		/// <summary>
		/// Matches on the selected item's display text, so the case strings must equal the list
		/// item texts exactly; an unmatched text leaves the labels and sizes as they were but still
		/// clears both boxes. The MaxLength values 9 and 20 match the NVarChar sizes used for
		/// order-number and material-number bounds in queryplan02.
		/// </summary>
		private void FormatLabel()
		{
			switch(this.rdlChoose.SelectedItem.Text)
			{
				case "销售订单号码":
					lblStart.Text = "起始  销售订单号码";
					lblEnd.Text = "结束  销售订单号码";
					txtStart.Width = txtEnd.Width = 80;
					txtStart.MaxLength = txtEnd.MaxLength = 9;
					break;
				case "物料编号":
					lblStart.Text = "起始  物料编号";
					lblEnd.Text = "结束  物料编号";
					txtStart.Width = txtEnd.Width = 150;
					txtStart.MaxLength = txtEnd.MaxLength = 20;
					break;
				case "完工日期":
					lblStart.Text = "起始  完工日期";
					lblEnd.Text = "结束  完工日期";
					txtStart.Width = txtEnd.Width = 100;
					txtStart.MaxLength = txtEnd.MaxLength = 10;
					break;
			}
			// Clearing both bounds keeps a range typed for one kind from being submitted under
			// another.
			txtStart.Text = txtEnd.Text = null;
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
			this.rdlChoose.SelectedIndexChanged += new System.EventHandler(this.rdlChoose_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// When Hidden1 posts back as "startclicked" or "endclicked", the picker for the current
		/// kind is opened; when it is "start" or "end", the result is read from Session. Any other
		/// value, including empty, does nothing.
		/// </summary>
		private void ActionByDblclick()
		{		
			switch(this.Hidden1.Value)
			{
				case "startclicked":
					// Switching to "start" before the dialog opens makes the next postback read
					// the picked value instead of opening the dialog again.
					this.Hidden1.Value = "start";
					switch(this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							JSUtil.OpenDialog(this,"publicdialog.aspx",680,480,"querydemand0401");
							break;
						case "物料编号":
							// Puts the material-list SELECT into Session under materpublicselect
							// before opening the material picker; it is limited to materials whose
							// 库存 is 'R' and whose 计划方法 is MPS.
							Session["materpublicselect"]="SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.计划方法 = 'MPS') ";  
							JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"querydemand0401");
							break;
						case "完工日期":
							JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215,"querydemand0401");
							break;
					}
					break;
				case "start":
					// Reset first, so later postbacks fall through this switch untouched.
					this.Hidden1.Value = null;

					switch(this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							// Each Session key is cleared after use, so a stale pick is not copied
							// in on a later postback; if the key is absent the box keeps its
							// current text.
							if ( Session["OrderNo-MpsCountPublicDialog01"] != null )
							{
								this.txtStart.Text = Session["OrderNo-MpsCountPublicDialog01"].ToString();
								Session["OrderNo-MpsCountPublicDialog01"] = null;
							}
							break;
						case "物料编号":
							if( Session["publicMaterID"] != null )
							{
								this.txtStart.Text = Session["publicMaterID"].ToString();
								Session["publicMaterID"] = null;
							}
							break;
						case "完工日期":
							if ( Session["ChooseDate"] != null )
							{
								this.txtStart.Text = Session["ChooseDate"].ToString();
								Session["ChooseDate"] = null;
							}
							break;
					}
					break;
				// Mirrors the start branches but leads to txtEnd being filled on the following
				// postback.
				case "endclicked":
					this.Hidden1.Value = "end";
					switch(this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							JSUtil.OpenDialog(this,"publicdialog.aspx",680,480,"querydemand0401");
							break;
						case "物料编号":
							Session["materpublicselect"]="SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.计划方法 = 'MPS') ";  
							JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"querydemand0401");
							break;
						case "完工日期":
							JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215,"querydemand0401");
							break;
					}
					break;
				case "end":
					this.Hidden1.Value = null;
					switch(this.rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							if ( Session["OrderNo-MpsCountPublicDialog01"] != null )
							{
								this.txtEnd.Text = Session["OrderNo-MpsCountPublicDialog01"].ToString();
								Session["OrderNo-MpsCountPublicDialog01"] = null;
							}
							break;
						case "物料编号":
							if( Session["publicMaterID"] != null )
							{
								this.txtEnd.Text = Session["publicMaterID"].ToString();
								Session["publicMaterID"] = null;
							}
							break;
						case "完工日期":
							if ( Session["ChooseDate"] != null )
							{
								this.txtEnd.Text = Session["ChooseDate"].ToString();
								Session["ChooseDate"] = null;
							}
							break;						
					}
					break;
			}
		}

		/// <summary>
		/// Only the completion-date kind is checked; the other kinds always pass. Each bound must
		/// parse with DateTime.Parse, so an empty or malformed box gives an alert and false. A
		/// start later than the end makes CompareTo return a value above 0 and fails; equal bounds
		/// give 0 and pass.
		/// </summary>
		private bool CheckInputDate()
		{
			bool bDateOK =true;
			if (this.rdlChoose.SelectedItem.Text.Equals("完工日期"))
			{
				try
				{
					System.DateTime.Parse(txtStart.Text);
				}
				catch
				{
					JSUtil.Alert(this,"日期格式错误!");
					return false;
				}
				try
				{
					System.DateTime.Parse(txtEnd.Text);
				}
				catch
				{
					JSUtil.Alert(this,"日期格式错误!");
					return false;
				}

				if ( System.DateTime.Parse(txtStart.Text).CompareTo(System.DateTime.Parse(txtEnd.Text)) >0)
				{
					bDateOK = false;
					JSUtil.Alert(this,"日期范围错误!");
				}
			}
			return bDateOK;
		}


		private void rdlChoose_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FormatLabel();
		}

		/// <summary>
		/// Buttons are told apart by sender.ToString(), so the case strings must match that text,
		/// including the button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				case "ToolbarButton - btnConfirm":
				{					
					// The array layout is kind, trimmed start, trimmed end, stored under
					// choosevalue-MpsCountPublicDialog01; an invalid date range breaks out and
					// leaves the dialog open.
					string[] lsRet = new String[3];					
					if (!CheckInputDate())
						break;
					lsRet[0] = rdlChoose.SelectedItem.Text;
					lsRet[1] = txtStart.Text.Trim();
					lsRet[2] = txtEnd.Text.Trim();					
					Session.Add("choosevalue-MpsCountPublicDialog01",lsRet);
					// Sets window.returnValue to "SubmitForm" before closing, so the opening page
					// can read it.
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
					break;
				}
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
