/*
 * Collects a start and end value for one column chosen in RadioButtonList1 (预测单号, 完工日期 or 物料编号)
 * and returns them as a range filter. Hidden1 drives a two-step exchange on postback. 'Start' or
 * 'End' opens the matching picker dialog and advances to 'StartValue' or 'EndValue'. The next
 * postback copies the picker's Session result into the text box. OK stores the filter in
 * Session["ForeNo_query0401"] for query02 and closes the window.
 */
namespace brametra.PlanManage.MrpSource
{
	#region 系统引用名称空间声明,自动增加,建议不要修改这里 Using NameSpaces

	using System;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	#endregion

	/// <summary>
	/// Query0401 的摘要说明。
	/// 计划管理：MRP计算——>取参数——>选择预测销售单号1
	/// </summary>
	public class query0401 : System.Web.UI.Page
	{

		#region 用户代码 User Codes

		#endregion


		#region 系统生成代码 Web Form Designer Definitions 请不要手动修改此区域内的代码 do not modify codes below

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label lblS;
		protected System.Web.UI.WebControls.Label lblE;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.txtStart.Attributes.Add("ondblclick","DblClickStart();");
			this.txtEnd.Attributes.Add("ondblclick","DblClickEnd();");
			// RadioButtonList1 must have a selected item on every request, because its text is
			// read here without a null check; both labels echo the chosen column.
			this.lblS.Text = this.lblE.Text = this.RadioButtonList1.SelectedItem.Text;
			this.lblE.ForeColor= Color.Blue;
			switch(this.Hidden1.Value)
			{
				case "Start"://监听双击事件
					this.Hidden1.Value = "StartValue";
					switch(this.RadioButtonList1.SelectedItem.Text)
					{
						case "预测单号"://弹出预测单号
							// Puts the status condition in Session under RowFilterQueryString
							// before opening ForecastSalesNo.aspx; it uses the same 状态 values that
							// query02 and query03 list.
							Session.Add("RowFilterQueryString","状态 IN ('09','N')");
							JSUtil.OpenDialog(this,"ForecastSalesNo.aspx",500,330,"query0401");
							break;
						case "完工日期"://弹出日期选择器
							JSUtil.OpenDialog(this,"date.aspx",230,215,"query0401");
							break;
						case "物料编号"://弹出物料编号
							JSUtil.OpenDialog(this,"mater.aspx",680,480,"query0401");
							break;
					}
					break;
				case "StartValue"://监听子窗体返回的值
					this.Hidden1.Value = null;
					// Only the first non-null of the three Session keys is taken, in the order
					// forecast number, date, material number. Each key is cleared once read, so an
					// old pick is not reused.
					if(Session["ForecastNo_input"]!=null)//如果读取到文本框则赋值.
					{
						this.txtStart.Text = Session["ForecastNo_input"].ToString();
						Session["ForecastNo_input"] = null;
					}
					else if (Session["ChooseDate"]!=null)//如果读到日期选择器值则赋值
					{
						this.txtStart.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;
					}
					else if (Session["ChooseMaterNo"]!=null)//如果读到物料编号值则赋值
					{
						this.txtStart.Text = Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"] = null;
					}
					break;
				case "End"://监听双击事件
					this.Hidden1.Value = "EndValue";
					switch(this.RadioButtonList1.SelectedItem.Text)
					{
						case "预测单号"://弹出预测单号
							Session.Add("RowFilterQueryString","状态 IN ('09','N')");
							JSUtil.OpenDialog(this,"ForecastSalesNo.aspx",500,330,"query0401");
							break;
						case "完工日期"://弹出日期选择器
							JSUtil.OpenDialog(this,"date.aspx",230,215,"query0401");
							break;
						case "物料编号"://弹出物料编号
							JSUtil.OpenDialog(this,"mater.aspx",680,480,"query0401");
							break;
					}
					break;
				case "EndValue"://监听子窗体返回的值
					this.Hidden1.Value = null;
					if(Session["ForecastNo_input"]!=null)//如果读取到文本框则赋值.
					{
						this.txtEnd.Text = Session["ForecastNo_input"].ToString();
						Session["ForecastNo_input"] = null;
					}
					else if (Session["ChooseDate"]!=null)//如果读到日期选择器值则赋值
					{
						this.txtEnd.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;
					}
					else if (Session["ChooseMaterNo"]!=null)//如果读到物料编号值则赋值
					{
						this.txtEnd.Text = Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"] = null;
					}
					break;
				// Any value other than the four named steps resets Hidden1, so the exchange
				// restarts from nothing.
				default:
					this.Hidden1.Value = null;
					break;
			}
		}

		protected override void OnInit(EventArgs e)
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
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Switching columns clears both boxes and sizes them for the new column: 9 characters
			// for 预测单号, 10 for a yyyy-mm-dd 完工日期, 20 for 物料编号.
			this.txtStart.Text = this.txtEnd.Text = null;
			switch(this.RadioButtonList1.SelectedItem.Text)
			{
				case "预测单号"://调整大小
					this.txtStart.Width = this.txtEnd.Width = 80;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 9;
					break;
				case"完工日期"://调整大小
					this.txtStart.Width = this.txtEnd.Width = 100;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 10;
					break;
				case "物料编号"://调整大小
					this.txtStart.Width = this.txtEnd.Width = 150;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 20;
					break;
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
				//查询按钮
			else if (sender.ToString() == "ToolbarButton - btnOk")
			{
				string[] strId = {"",""};
				strId[0] = this.txtStart.Text.Trim(); //预测单号
				// An empty end copies the start, so a single value becomes an exact match: start
				// F001 with no end gives 预测单号 >='F001' AND 预测单号 <= 'F001'.
				if (this.txtEnd.Text.Trim() == "")
				{
					strId[1] = strId[0]; 
				}
				else
				{
					strId[1] = this.txtEnd.Text.Trim(); 
				}
				// Only 完工日期 values are checked, and only for whether they parse as dates; their
				// text is passed on unchanged.
				if (strId[0] != "" && this.RadioButtonList1.SelectedItem.Text.Equals("完工日期"))
				{
					try
					{
						DateTime.Parse(strId[0]);
					}
					catch
					{
						JSUtil.Alert(this,"输入日期格式不正确");
						return;
					}
				}
				if (strId[1] != "" && this.RadioButtonList1.SelectedItem.Text.Equals("完工日期"))
				{
					try
					{
						DateTime.Parse(strId[1]);
					}
					catch
					{
						JSUtil.Alert(this,"输入日期格式不正确");
						return;
					}
				}

				// An empty start date becomes 1900-1-1, giving the range a lower bound, so
				// entering only an end date selects every 完工日期 up to it.
				if(this.RadioButtonList1.SelectedItem.Text=="完工日期" && strId[0]=="")
				{
					strId[0] = "1900-1-1";
				}
				string ColumnName = this.RadioButtonList1.SelectedItem.Text;
				// The column name goes into the filter unquoted, so only the three known names are
				// accepted; any other selection returns with the dialog still open.
				if (ColumnName != "预测单号" && ColumnName != "完工日期" && ColumnName != "物料编号")
				{
					return;
				}
				// Single quotes in the values are doubled so each value stays inside its quoted
				// literal. The result is appended to SQL text by query02 and used as a DataView
				// filter by query03.
				string RowFilter= string.Format("{0} >='{1}' AND {2} <= '{3}'",ColumnName,strId[0].Replace("'","''"),ColumnName,strId[1].Replace("'","''"));
				Session.Add("ForeNo_query0401",RowFilter);
				// SubmitForm is set as the dialog's returnValue before the window closes.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}
	}
	}
