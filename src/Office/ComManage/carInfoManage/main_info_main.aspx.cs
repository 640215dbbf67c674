/*
 * Shows one registered vehicle's details, read by 车辆序号 from 协同办公_车辆登记表, in a set of HTML elements
 * and an image. The 车辆序号 is handed over once through Session["RowInfo"], which Page_Load removes
 * before calling tableInit. tableInit copies the columns of the first returned row into the
 * elements' InnerText and the image Src; when no row comes back it shows an alert and sets
 * nothing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.Office.ComManage.carInfoManage
{
	/// <summary>
	/// main_info_main 的摘要说明。
	/// </summary>
	public partial class main_info_main : System.Web.UI.Page
	{
		/// <summary>
		/// Its Src is set to the stored 车辆图片 value exactly as stored.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlImage image;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CarName;
		protected System.Web.UI.HtmlControls.HtmlGenericControl NowState;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CarNum;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CarType;
		protected System.Web.UI.HtmlControls.HtmlGenericControl address;
		protected System.Web.UI.HtmlControls.HtmlGenericControl SendPart;
		protected System.Web.UI.HtmlControls.HtmlGenericControl FactoryNum;
		protected System.Web.UI.HtmlControls.HtmlGenericControl EngineNum;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CarShelfNum;
		protected System.Web.UI.HtmlControls.HtmlGenericControl TotalQuality;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CheckQuality;
		protected System.Web.UI.HtmlControls.HtmlGenericControl backCustom;
		protected System.Web.UI.HtmlControls.HtmlGenericControl forCustom;
		protected System.Web.UI.HtmlControls.HtmlGenericControl LonginTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl SendTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl PurchaseFee;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CarHost;
		protected System.Web.UI.HtmlControls.HtmlGenericControl UsedOilPerHKM;

		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 车辆序号，在main_info_details中接收
			if (Session["RowInfo"] != null)
			{
			// The session value is cast to string, so it must have been stored as a string.
			string strCarNum =(string)Session["RowInfo"];

				// Removed before the lookup, so a later request without a new RowInfo performs no
				// lookup.
				Session.Remove("RowInfo");
			tableInit(strCarNum);
			}

		}
		private void tableInit(string sss) 
		{
			System.Data.DataTable dt;
			string sqlString =  " select 车辆名称,    号牌号码,     车辆状态,    车辆类型,  ";
			sqlString+=" 厂牌型号 ,    发动机号,    车驾号,       总质量,      核定载质量,  前排载人,  ";
			sqlString+=  "  发证机关,    发证日期,    登记日期,     开始使用日期,百公里油耗,  ";
			sqlString+=  " 购车费用,     核定载客,    车辆图片,     车主名称,    车主住址,    备注  ";
			sqlString+=  " from         协同办公_车辆登记表  ";
			// sss goes unquoted into the WHERE clause, so it must be numeric 车辆序号 text; for
			// example, "7" gives where 车辆序号= 7.
			sqlString  +=" where 车辆序号= " + sss + "  "  ;


			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(sqlString,"车辆登记表");
			dt = (DataTable)db.theDataSet.Tables["车辆登记表"];
			
            // A missing table or zero rows stops the method before any element is written.
            if (dt == null || dt.Rows.Count == 0)
            {
                JSUtil.Alert(this,"无记录可添！");
                return;
            }
			

            // Only row 0 is used. The mapping follows the code rather than the field names: for
            // example, backCustom shows 核定载客 and forCustom shows 前排载人.
            CarName.InnerText = dt.Rows[0]["车辆名称"].ToString();
			CarNum.InnerText = dt.Rows[0]["号牌号码"].ToString();
			NowState.InnerText = dt.Rows[0]["车辆状态"].ToString();
			CarType.InnerText = dt.Rows[0]["车辆类型"].ToString();
			CarHost.InnerText = dt.Rows[0]["车主名称"].ToString();
			address.InnerText = dt.Rows[0]["车主住址"].ToString();
			
			SendPart.InnerText = dt.Rows[0]["发证机关"].ToString();
			FactoryNum.InnerText = dt.Rows[0]["厂牌型号"].ToString();
			EngineNum.InnerText = dt.Rows[0]["发动机号"].ToString();
			CarShelfNum.InnerText = dt.Rows[0]["车驾号"].ToString();
			TotalQuality.InnerText = dt.Rows[0]["总质量"].ToString();
			CheckQuality.InnerText = dt.Rows[0]["核定载质量"].ToString();
			backCustom.InnerText = dt.Rows[0]["核定载客"].ToString();
			forCustom.InnerText = dt.Rows[0]["前排载人"].ToString(); 
			LonginTime.InnerText = dt.Rows[0]["登记日期"].ToString();
			SendTime.InnerText = dt.Rows[0]["发证日期"].ToString();
			
		

			PurchaseFee.InnerText = dt.Rows[0]["购车费用"].ToString();
			UsedOilPerHKM.InnerText = dt.Rows[0]["百公里油耗"].ToString();


			image.Src = dt.Rows[0]["车辆图片"].ToString();
	 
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
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
