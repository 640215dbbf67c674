/*
 * Serves as a filter dialog where the user picks a criterion kind in rdlChoose and enters start
 * and end bounds in two text boxes. Double-clicking a box runs client script, and then a two-stage
 * state machine in Hidden1 goes to work. The first stage opens a picker page for the chosen kind.
 * A later postback copies the value that page left in session into the box. On Confirm, the kind
 * and both trimmed bounds are stored in session as a three-item array and the window closes with a
 * return value.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MpsSource
{
	public class query0401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButtonList rdlChoose;
		protected System.Web.UI.WebControls.Label lblStart;
		protected System.Web.UI.WebControls.Label lblEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		/// <summary>
		/// Holds the double-click state: "startclicked" or "endclicked", then "start" or "end",
		/// then null once a picked value has been consumed.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			txtStart.Attributes.Add("ondblclick","startclick()");
			txtEnd.Attributes.Add("ondblclick","endclick()");
			// FormatLabel runs only on the first request; later kind changes reach it through
			// rdlChoose_SelectedIndexChanged. rdlChoose needs a selected item here, because
			// SelectedItem.Text is read.
			if ( !IsPostBack )
			{
				FormatLabel();
			}
			// Runs on every request, including the first; while Hidden1 matches none of its four
			// states it does nothing.
			ActionByDblclick();
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.rdlChoose.SelectedIndexChanged += new System.EventHandler(this.rdlChoose_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		/// <summary>
		/// Sets the labels, widths and maximum lengths for each kind, for example 80 units and 9
		/// characters for the sales order number. Text matching no case leaves the labels
		/// unchanged.
		/// </summary>
		private void FormatLabel()
		{
			switch (rdlChoose.SelectedItem.Text)
			{
				case "销售订单号码":
					lblStart.Text = "起始  销售订单号码";
					lblEnd.Text = "结束  销售订单号码";
					txtStart.Width = txtEnd.Width = Unit.Parse("80");
					txtStart.MaxLength = txtEnd.MaxLength = 9;
					break;
				case "物料编号":
					lblStart.Text = "起始  物料编号";
					lblEnd.Text = "结束  物料编号";
					txtStart.Width = txtEnd.Width = Unit.Parse("150");
					txtStart.MaxLength = txtEnd.MaxLength = 20;
					break;
				case "完工日期":
					lblStart.Text = "起始  完工日期";
					lblEnd.Text = "结束  完工日期";
					txtStart.Width = txtEnd.Width = Unit.Parse("100");
					txtStart.MaxLength = txtEnd.MaxLength = 10;
					break;
			}
			// Both boxes are emptied, so a bound typed for one kind is not carried over to
			// another.
			txtStart.Text = txtEnd.Text = null;
		}

		private void ActionByDblclick()
		{
			switch (Hidden1.Value)
			{
				case "startclicked":
					// The state moves to "start" before the picker opens, so the next postback
					// takes the picked-value branch below instead of opening the dialog again.
					Hidden1.Value = "start";
					switch (rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							JSUtil.OpenDialog(this,"CommonDialog.aspx",680,480,"query0401");
							break;
						case "物料编号":
							// The material lookup query is placed in session under
							// "materpublicselect" ahead of opening the material picker.
							this.Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.计划方法 = 'MPS') ");
							JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"query0401");
							break;
						case "完工日期":
                            JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230, 215, "query0401");
							break;
					}
					break;
				case "start":
					// Clearing the state ends the handshake. Each session key is read once and
					// then nulled so a stale pick is not reused; a null key leaves the box
					// unchanged.
					Hidden1.Value = null;
					switch (rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							if (Session["SalesNoOfCommonPage"]==null) break;
							this.txtStart.Text = Session["SalesNoOfCommonPage"].ToString();
							Session["SalesNoOfCommonPage"] = null;
							break;
						case "物料编号":
							if (Session["publicMaterID"]==null) break;
							this.txtStart.Text = Session["publicMaterID"].ToString();
							Session["publicMaterID"] = null;
							break;
						case "完工日期":
							if (Session["ChooseDate"]==null) break;
							this.txtStart.Text = Session["ChooseDate"].ToString();
							Session["ChooseDate"] = null;
							break;
					}
					break;
				case "endclicked":
					Hidden1.Value = "end";
					switch (rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							JSUtil.OpenDialog(this,"CommonDialog.aspx",680,480,"query0401");
							break;
						case "物料编号":
							this.Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.计划方法 = 'MPS') ");
							JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"query0401");
							break;
						case "完工日期":
                            JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230, 215, "query0401");
							break;
					}
					break;
				case "end":
					Hidden1.Value = null;
					switch (rdlChoose.SelectedItem.Text)
					{
						case "销售订单号码":
							if (Session["SalesNoOfCommonPage"]==null) break;
							this.txtEnd.Text = Session["SalesNoOfCommonPage"].ToString();
							Session["SalesNoOfCommonPage"] = null;
							break;
						case "物料编号":
							if (Session["publicMaterID"]==null) break;
							this.txtEnd.Text = Session["publicMaterID"].ToString();
							Session["publicMaterID"] = null;
							break;
						case "完工日期":
							if (Session["ChooseDate"]==null) break;
							this.txtEnd.Text = Session["ChooseDate"].ToString();
							Session["ChooseDate"] = null;
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Checks only the completion-date kind and returns true for any other. An empty or
		/// unparsable box throws inside the try and shows the format alert. A start later than the
		/// end gives CompareTo &gt; 0 and shows the range alert; either way the result is false.
		/// </summary>
		private bool CheckInputDate()
		{
			bool found = true;
			if (rdlChoose.SelectedItem.Text.Equals("完工日期"))
			{
				try
				{
					if (DateTime.Parse(txtStart.Text).CompareTo(DateTime.Parse(txtEnd.Text))>0)
					{
						found = false;
						JSUtil.Alert(this,"日期范围错误!");
					}
				}
				catch
				{
					found = false;
					JSUtil.Alert(this,"日期格式错误!");
				}
			}
			return found;
		}

		private void rdlChoose_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FormatLabel();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Validation runs before the button is identified, so it applies to every toolbar
			// button.
			if ( !CheckInputDate() ) return;
			// Buttons are told apart by the text their ToString returns.
			switch (sender.ToString())
			{
				case "ToolbarButton - btnConfirm":
					// The array layout is [0] kind text, [1] start bound, [2] end bound.
					// window.returnValue is set to "SubmitForm" before the dialog closes.
					string[] values = new string[3];
					values[0] = rdlChoose.SelectedItem.Text;
					values[1] = txtStart.Text.Trim();
					values[2] = txtEnd.Text.Trim();
					Session.Add("choosevalue-query0401",values);
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;
			}	
		}
	}
}
