/*
 * Prints an MPS report for a part range from rows first copied into 计划管理_逾期订单. The part pickers
 * use Hidden1 to drive a two-postback exchange with the materpublic dialog, as on printnew01. On
 * print, SelectData calls pr_printold_mps with the range and one Y/N flag per chkType item.
 * FillData then replaces the contents of 计划管理_逾期订单 with the returned rows in one transaction. Only
 * after that is CrystalReport1.rpt loaded, with the range applied to its 物料编号范围 parameter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// printold01 的摘要说明。
	/// </summary>
	public class printold01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.CheckBoxList chkType;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
            txtStartPart.Attributes.Add("ondblclick", "txtStartPart_ondblclick()");
            txtEndPart.Attributes.Add("ondblclick", "txtEndPart_ondblclick()");
            // Load fires before postback control events, so a pending pick is settled before any
            // toolbar handler runs.
            Action();
		}

		#region OnInit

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Action()
		{
			switch (Hidden1.Value) 
			{
				case "StartPartClicked":
					Hidden1.Value = "StartPart"; 
					// Same lookup query as printnew01: parts with 计划方法 'MPS', 库存 'R' and a 使用状态
					// other than '4'.
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"printold01");
					return;
				case "StartPart":	
					Hidden1.Value = null ;
                    if (Session["publicMaterID"] != null)
                    {
                        txtStartPart.Text=Session["publicMaterID"].ToString();
                        Session["publicMaterID"]=null;
                    }
                    return;
				case "EndPartClicked":
					Hidden1.Value = "EndPart"; 
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"printold01");
					return;
				case "EndPart":	
					Hidden1.Value = null ;
                    if (Session["publicMaterID"] != null)
                    {
                        txtEndPart.Text=Session["publicMaterID"].ToString();
                        Session["publicMaterID"]=null;
                    }
					return;		
			}
		}
        
		/// <summary>
		/// Returns 0 when the procedure gives no rows (after alerting the user) or when saving
		/// fails. Otherwise it returns 1 from FillData, never the row count.
		/// </summary>
		private int SelectData()
		{
			int DataCount=0;
			string[] Cho=new string[chkType.Items.Count];
			for(int i=0;i<chkType.Items.Count;i++)
			{
				// Each checkbox becomes "Y" if selected and "N" if not, in list order. For
				// example, with items 1 and 3 of six checked, Cho is Y,N,Y,N,N,N.
				Cho[i]= chkType.Items[i].Selected?"Y":"N";
			}
			DataTable myds=new DataTable();
			SqlDataAdapter myda=new SqlDataAdapter();
			SqlConnection myconn=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand mycomm=new SqlCommand (null,myconn);
			mycomm.CommandText ="[pr_printold_mps]";
			mycomm.CommandType=CommandType.StoredProcedure;
			mycomm.Parameters.Add("@startpart",SqlDbType.NVarChar,20);
			mycomm.Parameters.Add("@endpart",SqlDbType.NVarChar,20);
			mycomm.Parameters.Add("@Y1",SqlDbType.NVarChar,20);
			mycomm.Parameters.Add("@Y2",SqlDbType.NVarChar,1);
			mycomm.Parameters.Add("@Y3",SqlDbType.NVarChar,1);
			mycomm.Parameters.Add("@Y4",SqlDbType.NVarChar,1);
			mycomm.Parameters.Add("@Y5",SqlDbType.NVarChar,1);
			mycomm.Parameters.Add("@Y6",SqlDbType.NVarChar,1);
			
			mycomm.Parameters["@startpart"].Value =txtStartPart.Text;
			mycomm.Parameters["@endpart"].Value =txtEndPart.Text;
			// Reads Cho[0] through Cho[5], so chkType must hold at least six items or this throws
			// IndexOutOfRangeException. Items past the sixth are not sent.
			mycomm.Parameters["@Y1"].Value =Cho[0];
			mycomm.Parameters["@Y2"].Value =Cho[1];
			mycomm.Parameters["@Y3"].Value =Cho[2];
			mycomm.Parameters["@Y4"].Value =Cho[3];
			mycomm.Parameters["@Y5"].Value =Cho[4];
			mycomm.Parameters["@Y6"].Value =Cho[5];

			// The connection is never opened here. Fill opens it and closes it again afterwards,
			// so the Close call finds it already closed.
			myda.SelectCommand =mycomm;myda.Fill(myds);
			myconn.Close() ;//关闭连接   

			DataCount=myds.Rows.Count;
			if (DataCount<=0)
			{
				JSUtil.Alert(this,"无可查询资料!");
				return DataCount;
			}
			DataCount=FillData(myds);
			return DataCount;
			
		}
		/// <summary>
		/// Rebuilds 计划管理_逾期订单 from Table inside one transaction: it deletes every existing row,
		/// then inserts each source row with its part name looked up. Returns 1 after commit, or 0
		/// after rolling back and alerting the exception text.
		/// </summary>
		private int FillData(DataTable Table)
		{
			SqlConnection conn =new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
            SqlCommand commandInsert = new SqlCommand(null, conn);
			conn.Open();

            SqlTransaction tran = conn.BeginTransaction();
			// Both commands share the connection with an open local transaction, so each is given
			// tran before it runs; SqlClient rejects a command on that connection without it.
			SqlCommand cmdSel=new SqlCommand(null,conn);//通过物料编号取得物料名称
			cmdSel.Parameters.Add("@part",SqlDbType.NVarChar,20);
			cmdSel.CommandText="Select 物料名称 from 物料档案_基本档案 WHERE 物料编号=@part";
			commandInsert.Transaction = tran;
			cmdSel.Transaction = tran;
			try
			{
				// Clears the whole table, not just the chosen range, so the report only sees rows
				// from the latest print.
				commandInsert.CommandText ="DELETE FROM 计划管理_逾期订单";
		        commandInsert.ExecuteNonQuery();
				commandInsert.Parameters.Add("@part",SqlDbType.NVarChar,20);
				commandInsert.Parameters.Add("@description",SqlDbType.NVarChar,40);
				commandInsert.Parameters.Add("@type",SqlDbType.NVarChar,1);
				commandInsert.Parameters.Add("@no",SqlDbType.NVarChar,9);
				commandInsert.Parameters.Add("@seq",SqlDbType.Int);
				commandInsert.Parameters.Add("@date",SqlDbType.DateTime);
				commandInsert.Parameters.Add("@qty",SqlDbType.Decimal);
				commandInsert.Parameters.Add("@resqty",SqlDbType.Decimal);


				commandInsert.CommandText="INSERT INTO 计划管理_逾期订单 (物料编号, 物料名称, 令单形态, 令单号码, 行号, 令单日期, 令单原量, 令单余量) VALUES (@part,@description, @type, @no,@seq, @date,@qty, @resqty)";	
				foreach (DataRow thisrow in Table.Rows)
				{
					// The cast needs 物料编号 to be a string. A DBNull here throws, and the whole load
					// rolls back.
					cmdSel.Parameters["@part"].Value =(string)thisrow["物料编号"];
					SqlDataReader dr=cmdSel.ExecuteReader();
					if (dr.Read())
					{
						commandInsert.Parameters["@description"].Value=dr["物料名称"].ToString();
					}
					else
					{
						// A part missing from 物料档案_基本档案 is still inserted, with a null 物料名称.
						commandInsert.Parameters["@description"].Value=System.DBNull.Value;
					}
					// The reader is closed before the insert command runs on the same connection.
					dr.Close();

					commandInsert.Parameters["@part"].Value =thisrow["物料编号"];
					commandInsert.Parameters["@type"].Value =thisrow["令单形态"];
					commandInsert.Parameters["@no"].Value =thisrow["令单号码"];
					commandInsert.Parameters["@seq"].Value =thisrow["行号"];
					// The source column 供需日期 fills the 令单日期 column.
					commandInsert.Parameters["@date"].Value =thisrow["供需日期"];
					commandInsert.Parameters["@qty"].Value =thisrow["令单原量"];
					commandInsert.Parameters["@resqty"].Value =thisrow["令单余量"];
                    commandInsert.ExecuteNonQuery( );
				}
				tran.Commit();			
			}
			catch(Exception e)
			{
                // Rollback sits in its own try, so a failure there cannot hide the original
                // exception, which is still reported below.
                try
                {
                    tran.Rollback();
                }
                catch
                { }
                conn.Close();
                JSUtil.Alert(this, "保存数据不成功\n" + e.ToString());
                return 0;
			}
            conn.Close();
			return 1;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch (sender.ToString ())
			{
				case "ToolbarButton - btnPrint":
					// Stops before loading the report when SelectData found no rows or the save
					// failed; both cases have already alerted the user.
					if (SelectData()==0) return;
					ReportDocument myReportDocument =new ReportDocument();
					myReportDocument.Load( Server.MapPath(Request.ApplicationPath+"/PlanManage/MpsPrint/CrystalReport1.rpt")); 

					ParameterValues myParValues=new ParameterValues();
					ParameterRangeValue myParRangeValue=new ParameterRangeValue();
					// The typed bounds go into one range value for the report's 物料编号范围 parameter,
					// rather than into the selection formula.
					myParRangeValue.StartValue=txtStartPart.Text;
					myParRangeValue.EndValue=txtEndPart.Text;
					myParValues.Add(myParRangeValue);
					myReportDocument.DataDefinition.ParameterFields["物料编号范围"].ApplyCurrentValues(myParValues);

					
					Session["reportSource"]=myReportDocument;
					Response.Redirect(UIUtil.GetCommonPagePath(this.Request) + "/Print/Default.htm");
					break;
				case "ToolbarButton - btnHelp":
                    if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsPrint\\printold.htm"))
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/PlanManage/MpsPrint/printold.htm", 250);
                    else if (DBUtil.IsHelpExists("PlanManage/MpsPrint/printold.aspx") == true)
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsPrint/printold.aspx", 250);
                    else
                        JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
                    break;
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
			}
		}

        
	}
}
