/*
 * Checks whether any posted grid input box holds text, and logs a newly added order line by
 * finding its sub-table id from the order number and the material of the last view-state row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace brametra.SalesOrder.Order
{
	public partial class create_below : System.Web.UI.Page
	{
        /// <summary>
        /// 
        /// 判断是否有记录
        /// 
        /// </summary>
        private bool HasData()
{
            bool  boo;
			int i;
			boo=false;
			// Fields are named text0 upward, one per grid column; any non-blank one makes the
			// result true.
			for(i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(this.Request.Form["text"+i.ToString()]!=null)
				{
					if(this.Request.Form["text"+i.ToString()].ToString().Trim()!="")
					{
						boo=true;
					}
				}
			}
			return boo;
		}
		
		/// <summary>
		/// ///创建订单时写日志
		/// </summary>
		private void AddRowLog()
		{
			// Without both view-state entries, nothing is logged.
			if(this.ViewState["dtOrder"]==null||this.ViewState["strSelectBelow"]==null)
			{
				return;
			}
			DataTable ds=(DataTable)this.ViewState["dtOrder"];
			int i=ds.Rows.Count-1;
			SqlCommand sqlcomm=new SqlCommand();
			sqlcomm.Connection=sqlConnection1;
			// Closing first keeps Open from failing on a connection left open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlcomm.CommandText="select  自动编号  from  销售订单_订单子表   where  销售订单号=@orderNo and  物料编号=@materialNo";
			sqlcomm.Parameters.Add(new SqlParameter("@orderNo",this.ViewState["strSelectBelow"].ToString()));
			sqlcomm.Parameters.Add(new SqlParameter("@materialNo",ds.Rows[i]["物料编号"].ToString()));
			SqlDataReader sdr=sqlcomm.ExecuteReader();
			// Only the first matching id is logged; no match writes nothing.
			if(sdr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,272,sdr[0].ToString(),"增加报价记录项成功！");
			}
			sdr.Close();
			sqlConnection1.Close();
		}
	}
}
