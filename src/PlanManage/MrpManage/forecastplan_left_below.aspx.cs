/*
 * Shows a horizontal month grid with last year's usage and this year's planned quantity for one
 * material, summed from the forecast table. Every load first binds a header row and twelve zeroed
 * month rows. When the session holds a two-item string array of material ID and configuration, the
 * page copies it into the hidden field and view state, removes the session entry so it is used
 * once, and fills the grid. A row counts only if BlurCompare accepts its configuration, and its
 * quantity is added into the text box for its month.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.PlanManage.MrpManage
{
	/// <summary>
	/// forecastplan_left_below 的摘要说明。
	/// </summary>
	public class forecastplan_left_below : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DataList DataList1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenValue;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			InitDataList();
			if(Session["mrpforecastplan_leftup_Set"] != null)
			{
				// The hidden field holds "ID,configuration"; for example, ID "A1" and
				// configuration "X" give "A1,X". CreatTable's date alert puts this text at the
				// start of its message.
				hiddenValue.Value=((string[])Session["mrpforecastplan_leftup_Set"])[0].Trim()+","+((string[])Session["mrpforecastplan_leftup_Set"])[1].Trim();
				this.ViewState.Add("mrpForecastID",((string[])Session["mrpforecastplan_leftup_Set"])[0].Trim());
				this.ViewState.Add("mrpForecastConfect",((string[])Session["mrpforecastplan_leftup_Set"])[1].Trim());
				// Because InitDataList runs first on every load, a later load without a new
				// session entry shows all zeros again.
				Session.Remove("mrpforecastplan_leftup_Set");
				CreatTable();
			}
		}

		#region Web 窗体设计器生成的代码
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
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion

		private void InitDataList()
		{
			DataTable dt=new DataTable();
			dt.Columns.Add("Month",Type.GetType("System.String"));
			dt.Columns.Add("Past",Type.GetType("System.String"));
			dt.Columns.Add("Now",Type.GetType("System.String"));

			// Row 0 is the header, so month m lands at DataList1.Controls[m]. CreatTable relies on
			// this month-as-index layout.
			dt.Rows.Add(new object[]{"月份","去年用量","计划量"});
			for(int i=1;i<=12;i++)
			{
				DataRow dr=dt.NewRow();
				dr["Month"]=i.ToString();
				// The "0" strings let CreatTable parse the current text with Convert.ToDecimal
				// before it adds to it.
				dr["Past"]="0";
				dr["Now"]="0";
				dt.Rows.Add(dr);
			}
			DataList1.RepeatDirection=RepeatDirection.Horizontal;
			DataList1.DataSource=dt;
			DataList1.DataBind();
		}
		
		/// <summary>
		/// 填充表格
		/// </summary>
		private void CreatTable()
		{
			int mark=0;
			decimal pastValue=0;
			decimal nowValue=0;
			if(this.ViewState["mrpForecastID"]==null)
			{
				JSUtil.Alert(this,"没有得到物料编号,请重新输入");
				return;
			}
			
			theSqlConnection.Open();
            // Only the material ID is passed as a parameter. The lower year bound is last year's
            // number, inserted into the SQL as text.
            String sql=" SELECT  产品配制, 需求数量, 需求日期 FROM 计划管理_MRP预测  Where 物料编号= @mrpForecastID and 需求日期 >= '"+(System.DateTime.Today.Year-1)+"'";
			SqlCommand theSqlSelectCommand=new SqlCommand(sql,theSqlConnection);
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@mrpForecastID",this.ViewState["mrpForecastID"].ToString().Trim()));
			SqlDataReader dr = theSqlSelectCommand.ExecuteReader();
			while(dr.Read())
			{
				//若是配置件则比较是否是属于相应的配置件中
				if(BlurCompare(this.ViewState["mrpForecastConfect"].ToString(),dr["产品配制"].ToString())==true)
				{
					//去年的需求量相加
					if(DateTime.Parse(dr["需求日期"].ToString()).Year == (System.DateTime.Today.Year-1))
					{
						// The month, 1 to 12, selects the DataList item directly, so the header at
						// item 0 is never written.
						mark=DateTime.Parse(dr["需求日期"].ToString()).Month;
						// This keeps a running total: the box's current text plus this row's 需求数量.
						// For example, 5 already shown and a row of 3 gives 8.
						pastValue=Convert.ToDecimal(((TextBox)DataList1.Controls[mark].FindControl("txtPast")).Text);
						((TextBox)DataList1.Controls[mark].FindControl("txtPast")).Text=Convert.ToString(Convert.ToDecimal(dr["需求数量"])+pastValue);
						
					}
					else if(DateTime.Parse(dr["需求日期"].ToString()).Year == (System.DateTime.Today.Year))
					{
						mark=DateTime.Parse(dr["需求日期"].ToString()).Month;
						nowValue=Convert.ToDecimal(((TextBox)DataList1.Controls[mark].FindControl("txtNow")).Text);
						((TextBox)DataList1.Controls[mark].FindControl("txtNow")).Text=Convert.ToString(Convert.ToDecimal(dr["需求数量"])+nowValue);
					}
					else
					{
						// A row from any other year, such as next year, stops the loop at that
						// row. Totals from earlier rows stay on screen.
						JSUtil.Alert(this,hiddenValue.Value.ToString()+"[计划管理_MRP预测]的[需求日期]异常");
						return;
					}
			
				}
			}
		}
		/// <summary>
		/// 判断条件中以逗号分隔的每一项是否都包含在数据中
		/// </summary>
		/// <param name="strSource">需要比较的条件</param>
		/// <param name="strObject">数据</param>
		/// <returns>数据为空或包含条件的每一项时返回true</returns>
		private bool BlurCompare(string strSource, string strObject)
		{
				// A blank configuration on the data row matches any condition.
				if(strObject.Trim() == "")
				{
					return true;
				}
				// A blank condition matches only rows whose configuration is also blank, and those
				// rows already returned true above.
				if(strSource.Trim() == "")
				{
					return false;
				}
			
			// Every comma-separated item of the condition must appear among the row's trimmed
			// items, in any order. For example, condition "A,B" against "B,C,A" gives true, and
			// against "A,C" gives false.
			System.Collections.ArrayList Arrayls=new System.Collections.ArrayList();
			string[] ss=strSource.Split(',');
			string[] ss1=strObject.Split(',');
			
			foreach(string s in ss1)
			{
				Arrayls.Add(s.Trim());
			
			}
			
			foreach(string s in ss)
			{	
				if(!Arrayls.Contains(s.Trim()))
				{
					return false;
				}
			}
			return true;
		}

	}
}
