/*
 * Shows one vehicle-use registration read-only. Page_Load passes the RowNum query value to
 * tableInit. tableInit joins the application, vehicle-use, use-detail and registration-detail
 * tables for that application number and copies the first row's fields into the page's HTML
 * elements as text.
 */
namespace brametra.Office.ComManage.carInfoManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		useCarRegister_main 的摘要说明。
	/// </summary>
	public class useCarRegister_main : System.Web.UI.Page
	{
	
		/// <summary>
		/// Display targets filled by tableInit, each with one column of the first matching row.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlGenericControl Registe;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Register;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CarUser;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CallNum;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CarEvent;
		protected System.Web.UI.HtmlControls.HtmlGenericControl RoadUsed;
		protected System.Web.UI.HtmlControls.HtmlGenericControl beginTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl EndTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl PersonNum;
		protected System.Web.UI.HtmlControls.HtmlGenericControl House;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Request.QueryString["RowNum"]!=null)
			{
				// Without RowNum the page renders with every field empty.
				string rowInf=Request.QueryString["RowNum"].ToString();
				tableInit(rowInf);
			}


		}
		/// <summary>
		/// Takes the application number as text. Input such as "abc" fails TryParse and only shows
		/// an alert. Only the parsed long, never the raw text, is placed in the SQL.
		/// </summary>
		private void tableInit(string  sss)
		{
			string strSql;
			System.Data.DataTable myTable;
			long rowNum;
			if (!long.TryParse(sss, out rowNum))
			{
				JSUtil.Alert(this, "无记录可添！");
				return;
			}
			strSql = " select 协同办公_用车登记明细表.登记序号 ,协同办公_事务申请.申请序号, " +
				"       协同办公_事务申请.申请人 ,   协同办公_事务申请.填报人 , 协同办公_事务申请.申请事由,  " +
				"       协同办公_用车申请.用车路径 , 协同办公_用车申请.起始时间 ,协同办公_用车申请.截止时间 ,  " +
				"       协同办公_用车申请.乘车人数,  协同办公_用车申请.是否住宿   " +
				"       from 协同办公_用车申请 ,协同办公_用车登记明细表 ,协同办公_事务申请 ,协同办公_用车申请明细表  " +
				"       where 协同办公_事务申请.申请序号= 协同办公_用车申请.申请序号  " +
				"        and 协同办公_用车申请明细表.申请序号 = 协同办公_事务申请.申请序号  " +
				"         and 协同办公_用车申请明细表.明细编号 = 协同办公_用车登记明细表.明细编号  "+
				"        and 协同办公_事务申请.申请序号="+rowNum+"        "; 
			DBZenberia dbZb= new DBZenberia();
			// Results land in the DataSet table named 车辆登记表 and are read back from there.
			dbZb.ExecuteSelectCommand(strSql,"车辆登记表");
			myTable = dbZb.theDataSet.Tables["车辆登记表"];

			// No match, such as an application with no registration detail, shows the same alert
			// as unparsable input.
			if(myTable==null || myTable.Rows.Count==0)
			{
				JSUtil.Alert(this, "无记录可添！");
				return;
			}
			// Only the first row is shown, even if the application has several registration
			// details.
			this.Registe.InnerText=myTable.Rows[0]["登记序号"].ToString();
			this.Register.InnerText=myTable.Rows[0]["填报人"].ToString();
			this.CarUser.InnerText=myTable.Rows[0]["申请人"].ToString();
			this.CallNum.InnerText =myTable.Rows[0]["申请序号"].ToString();
			this.CarEvent.InnerText=myTable.Rows[0]["申请事由"].ToString();
			this.RoadUsed.InnerText=myTable.Rows[0]["用车路径"].ToString();
			this.beginTime.InnerText=myTable.Rows[0]["起始时间"].ToString();
			this.EndTime.InnerText=myTable.Rows[0]["截止时间"].ToString();
			this.PersonNum.InnerText=myTable.Rows[0]["乘车人数"].ToString();
			// 是否住宿 holds Y for yes, and any other value, including empty, is shown as 否.
			if (myTable.Rows[0]["是否住宿"].ToString()=="Y")
			{
				this.House.InnerText="是";
			}
			else
			{
				this.House.InnerText="否";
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
	}
}
