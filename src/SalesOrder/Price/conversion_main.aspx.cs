/*
 * Turns a quotation into a sales order. Each request checks the signed-in user, reads the user's
 * default order prefix and builds the next order number from a stored counter. It then does one of
 * three things: fills a text box from a session value left by a picker, runs the conversion, or
 * validates what was typed. A conversion first goes through InsData, which checks the quotation,
 * warehouse and order number and stores them in page fields; Conversion then copies the quotation
 * header and lines into the order tables. Every query here runs on one shared connection, and
 * inserts draw on a shared parameter list that AddInsertValue fills and the insert methods bind
 * and empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// conversion_main 的摘要说明。
	/// </summary>
	public class conversion_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtQuoteID;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtSaleOrderID;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.Label Label4;
		/// <summary>
		/// Set by InsData from the form and read later in the same request by Conversion and
		/// UpdateQuoteID; they start null on every request, and a null strStockID makes Conversion
		/// return -1.
		/// </summary>
		protected string strQuoteID =null;
		protected string strSaleOrderID = null;
		protected string strStockID =null;
        /// <summary>
        /// Shared by every database method; each closes it before opening, so a call works whether
        /// the previous method left it open or closed, and closes it again when done.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected string strFields = null;
        protected string strValues = null;
        private System.Collections.ArrayList insertValues = new System.Collections.ArrayList();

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


		
		/// <summary>
		/// Writes the counter after the one held in ViewState back to the numbering row for this
		/// prefix, so the next generated number moves on; with 15 in ViewState the row becomes 16.
		/// Does nothing unless GetSaleOrderIDByPrefix stored both values. The ViewState counter is
		/// not changed here, and a failed update only shows an alert.
		/// </summary>
		private void AddCurrentID()//更新单据编号
		{
			if((this.ViewState["iCurrentID"]==null)||(this.ViewState["strPrefix"]==null))
			{
				return ;		
			}
            SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;

			sqlConnection1.Close();
			sqlConnection1.Open() ;
			int iCurrentID = (int)this.ViewState["iCurrentID"];
			iCurrentID++;
			Command.CommandText = string.Format(" update  系统数据_单据编号  set  当前编号={0}  where  组别='ORD' and  前缀=@strPrefix", iCurrentID) ;
			Command.Parameters.Add(new SqlParameter("@strPrefix", this.ViewState["strPrefix"].ToString()));
			try
			{
				Command.ExecuteNonQuery();
			}
			catch(Exception ex)
			{				
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message) ;
				sqlConnection1.Close();
				return;
			}

			sqlConnection1.Close();
		}

		
		/// <summary>
		/// True when an order header with this number exists and its stored number is not blank;
		/// GetSaleOrderIDByPrefix uses it to skip numbers already taken.
		/// </summary>
		private bool RepeatSaleOrderID(string strSaleOrderID)
		{
			bool Repeat=false;

			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			
			sqlConnection1.Close();
			sqlConnection1.Open();
			Command.CommandText="select  销售订单号   from  销售订单_订单主表   where    销售订单号=@strSaleOrderID";
			Command.Parameters.Add(new SqlParameter("@strSaleOrderID", strSaleOrderID));
			SqlDataReader dr = Command.ExecuteReader();

			if(dr.Read() && dr[0].ToString().Trim()!="")
			{
				Repeat=true;
			}
			dr.Close();
			sqlConnection1.Close();

			return Repeat;
		}


		/// <summary>
		/// Reads the 'ORD' prefix assigned to the signed-in user and writes it into txtPrefix; with
		/// no row it returns null and the box shows empty. Because Page_Load calls it on every
		/// request, a prefix typed in the box is replaced before the rest of Page_Load reads it,
		/// unless a session value from a picker is applied afterwards.
		/// </summary>
		private string GetPrefix()
		{
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			string strPrefix=null;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText="select   前缀   from   系统数据_单据用户   where   组别='ORD'  and   用户帐号=@uid";
			Command.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));
			SqlDataReader dr = Command.ExecuteReader();
			
			if(dr.Read() && dr[0].ToString()!=null)
			{           
				strPrefix=dr[0].ToString().Trim(); 
			}
			dr.Close();
			sqlConnection1.Close();
			txtPrefix.Text=strPrefix;

			return strPrefix;
		}


		/// <summary>
		/// Builds the next order number for a prefix from its 'ORD' counter row: the prefix, zero
		/// padding, then the counter, 9 characters in all when they fit. Example: prefix "SO" and
		/// counter 15 give 9-2-2 = 5 zeros, so "SO0000015". A longer prefix or counter makes the
		/// padding count negative, so no zeros are added and the result is longer than 9.
		/// </summary>
		private void GetSaleOrderIDByPrefix(string strPrefix)
		{
			bool check=false;
			int iCurrentID=-1;
			string temp="";
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText="select  当前编号  from  系统数据_单据编号  where  组别='ORD' and  前缀=@strPrefix";
			Command.Parameters.Add(new SqlParameter("@strPrefix", strPrefix));
			SqlDataReader dr = Command.ExecuteReader();
			// No row, or a blank counter, leaves check false, so the method ends with the prefix
			// alert and txtSaleOrderID unchanged.
			if(dr.Read())
			{
				if(dr[0].ToString().Trim()!="")
				{ 
					check=true;
					// A counter value that is not an integer makes int.Parse throw here.
					iCurrentID=int.Parse(dr[0].ToString().Trim());
					this.ViewState.Add("strPrefix",strPrefix);
					this.ViewState.Add("iCurrentID",iCurrentID);
				}
				temp=strPrefix;
				int temp1=9-strPrefix.Length-iCurrentID.ToString().Length;
				for(int i=0;i<temp1;i++)
				{
					temp=temp+"0";
				}
				temp=temp+iCurrentID.ToString();
			}
			dr.Close();
			sqlConnection1.Close();
			if(check==false)
			{
				JSUtil.Alert(this,"您输入的预设前缀有误！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtPrefix.focus();") ;
				return;
			}
			
			// When the built number is already taken, the stored counter is advanced and the
			// method calls itself to read the new counter, repeating until a free number is found;
			// each taken number costs one update and one more call level.
			if(RepeatSaleOrderID(temp))
			{
				AddCurrentID();
				GetSaleOrderIDByPrefix(strPrefix);
				return;
			}
			txtSaleOrderID.Text=temp;//编号
		}


		/// <summary>
		/// True when the quotation exists with status 3; once UpdateQuoteID moves a quotation to
		/// status 4 after conversion, it no longer passes.
		/// </summary>
		private bool InspectQuoteID(string strQuoteID)
		{
			bool check=false;
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText="select   报价单号   from   销售订单_报价主表   where   状态=3   and   报价单号 =@strQuoteID";
			Command.Parameters.Add(new SqlParameter("@strQuoteID", strQuoteID));
			SqlDataReader dr=Command.ExecuteReader();
			if(dr.Read() && dr.ToString().Trim()!="")
			{
				check=true;
			}
			dr.Close();			
			sqlConnection1.Close();				
			return check;
		}

		/// <summary>
		/// Same lookup as InspectQuoteID without the status filter, so any existing quotation
		/// passes; InsData uses it for the remembered quotation.
		/// </summary>
		private bool InsQuoteID(string strQuoteID)
		{
			bool check=false;
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText="select   报价单号   from   销售订单_报价主表   where   报价单号 =@strQuoteID";
			Command.Parameters.Add(new SqlParameter("@strQuoteID", strQuoteID));
			SqlDataReader dr=Command.ExecuteReader();
			if(dr.Read() && dr.ToString().Trim()!="")
			{
				check=true;
			}
			dr.Close();			
			sqlConnection1.Close();				
			return check;
		}
		


		/// <summary>
		/// True when an order header with this number exists; used to reject a typed order number
		/// that is already in use.
		/// </summary>
		private bool InsRepeatSaleOrderID(string strSaleOrderID)
		{
			bool check=false;
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText="select   销售订单号   from   销售订单_订单主表   where   销售订单号 =@strSaleOrderID";
			Command.Parameters.Add(new SqlParameter("@strSaleOrderID", strSaleOrderID));
			SqlDataReader dr=Command.ExecuteReader();
			if(dr.Read() && dr.ToString().Trim()!="")
			{
				check=true;
			}
			dr.Close();			
			sqlConnection1.Close();				
			return check;
		}



		/// <summary>
		/// True when the warehouse number exists in the warehouse table.
		/// </summary>
		private bool InspectDepot(string strDepot)
		{
			bool check=false;
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText="select   仓库编号    from    仓储库存_仓库编号   where   仓库编号 =@strDepot";
			Command.Parameters.Add(new SqlParameter("@strDepot", strDepot));
			SqlDataReader dr=Command.ExecuteReader();
			if(dr.Read() && dr.ToString().Trim()!="")
			{
				check=true;
			}
			dr.Close();			
			sqlConnection1.Close();				
			return check;
		}



		
		/// <summary>
		/// Sets the quotation's status to 4, which takes it out of InspectQuoteID's status-3 check;
		/// a failure shows an alert but is not reported to the caller.
		/// </summary>
		private void UpdateQuoteID(string strQuoteID)
		{
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText="update  销售订单_报价主表  set  状态=4     where  报价单号=@strQuoteID";
			Command.Parameters.Add(new SqlParameter("@strQuoteID", strQuoteID));
			try
			{
				Command.ExecuteNonQuery();
			}
			catch(Exception ex)
			{				
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message) ;
				sqlConnection1.Close();
				return;
			}

			sqlConnection1.Close();
		}


		/// <summary>
		/// Accepts only ASCII digits and letters; any other character, such as the '-' in "SO-12",
		/// makes it false. An empty string returns true, so callers test for empty first.
		/// </summary>
		private bool InspectSaleOrderID(string strTemp)
		{
			bool valid = true;
			for(int i = 0; i < strTemp.Length; i++)
			{
				if(strTemp[i] < '0' || strTemp[i] > '9')
				{
					if(strTemp[i] < 'a' || strTemp[i] > 'z')
					{
						if(strTemp[i] < 'A' || strTemp[i] > 'Z')
						{
							valid = false;
						}
					}
				}
			}
			return valid;
		}


		/// <summary>
		/// Looks up the automatic id of the order just inserted and writes a log entry for it with
		/// code 285, the current user and the client address; nothing is logged if the order is not
		/// found.
		/// </summary>
		private void AddLog(string strSaleOrderID)
		{			
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText="select  自动编号  from  销售订单_订单主表   where  销售订单号=@strSaleOrderID ";
			Command.Parameters.Add(new SqlParameter("@strSaleOrderID", strSaleOrderID));
			SqlDataReader dr = Command.ExecuteReader();

			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,dr[0].ToString(),"增加报价记录项成功！");
			}
			dr.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Returns the quotation header rows as filled by the adapter; an unknown number gives an
		/// empty table, which Conversion treats as failure.
		/// </summary>
		private DataTable GetDataByQuoteID(string strQuoteID)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			DataSet ds =new DataSet();
			SqlDataAdapter mysda= new SqlDataAdapter();
			mysda.SelectCommand=cmd;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			cmd.CommandText="select  *  from   销售订单_报价主表   where  报价单号=@strQuoteID";
			cmd.Parameters.Add(new SqlParameter("@strQuoteID", strQuoteID));
			mysda.Fill(ds);
			sqlConnection1.Close();

			return ds.Tables[0];
		}



		/// <summary>
		/// Returns every line of the quotation, one row per line, with all columns.
		/// </summary>
		private DataTable GetDataByQuoteID_Child(string strQuoteID)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			DataSet ds =new DataSet();
			SqlDataAdapter mysda= new SqlDataAdapter();
			mysda.SelectCommand=cmd;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			cmd.CommandText="select  *  from   销售订单_报价子表   where  报价单号=@strQuoteID";
			cmd.Parameters.Add(new SqlParameter("@strQuoteID", strQuoteID));
			mysda.Fill(ds);
			sqlConnection1.Close();

			return ds.Tables[0];
		}


		private int InsertToMain(string strFields,string strValues)
		{
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText=string.Format(" insert into  销售订单_订单主表({0}) values({1})",strFields,strValues);
			for(int k=0;k<insertValues.Count;k++)
			{
				Command.Parameters.Add(new SqlParameter("@p"+k, insertValues[k]));
			}
			insertValues.Clear();
			try
			{
				Command.ExecuteNonQuery() ;
			}
			catch(Exception ex)
			{				
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message) ;
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();
			return 0;
		}


		/// <summary>
		/// Same as InsertToMain but for the order line table; each call inserts one line.
		/// </summary>
		private int InsertToChild(string strFields,string strValues)
		{
			SqlCommand Command= new SqlCommand();
			Command.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			Command.CommandText=string.Format(" insert into  销售订单_订单子表({0}) values({1})",strFields,strValues);
			for(int k=0;k<insertValues.Count;k++)
			{
				Command.Parameters.Add(new SqlParameter("@p"+k, insertValues[k]));
			}
			insertValues.Clear();
			try
			{
				Command.ExecuteNonQuery() ;
			}
			catch(Exception ex)
			{				
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message) ;
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();
			return 0;
		}


		private string AddInsertValue(object value)
		{
			string name="@p"+insertValues.Count;
			insertValues.Add(value);
			return name;
		}

		/// <summary>
		/// Copies the quotation header and lines into a new sales order, returning -1 if either
		/// part is missing, no warehouse was set, or the header or a line insert fails.
		/// </summary>
		private int Conversion(string strQuoteID,string strSaleOrderID)
		{
			//获取报价主表数据
			DataTable Main =GetDataByQuoteID(strQuoteID);
			if(Main==null || Main.Rows.Count==0)
			{
				return -1;
			}

			//获取报价子表数据
			DataTable Child=GetDataByQuoteID_Child(strQuoteID);
			if(Child==null || Child.Rows.Count==0)
			{
				return -1;
			}
			
			//预出仓库
			if(strStockID==null)
			{
				return -1;
			}

			// Empty lists make placeholder numbering start at @p0 for the header.
			strFields=null;
			strValues=null;
			insertValues.Clear();
			// Copies only the listed header columns and skips all others, including the automatic
			// id.
			for(int j=0;j<Main.Columns.Count;j++)
			{
				if(Main.Columns[j].Caption.ToString()=="自动编号")
				{
					continue;
				}
				// The quotation number is assigned, not appended, so it starts both lists; the
				// header table needs this column ahead of the other copied columns.
				if(Main.Columns[j].Caption.ToString()=="报价单号")
				{
					strFields=Main.Columns[j].Caption.ToString().Trim();
					strValues=AddInsertValue(Main.Rows[0][j].ToString().Trim());
					continue;
				}
				if(Main.Columns[j].Caption.ToString()=="汇率")
				{
					strFields=strFields+","+Main.Columns[j].Caption.ToString().Trim();
                    // The rate is passed as the raw cell value, while the text columns are passed
                    // as trimmed strings.
                    strValues = strValues + "," + AddInsertValue(Main.Rows[0][j]);
					continue;
				}
				if(Main.Columns[j].Caption.ToString()=="客户编号")
				{
					strFields=strFields+","+Main.Columns[j].Caption.ToString().Trim();
					strValues=strValues +","+AddInsertValue(Main.Rows[0][j].ToString().Trim());
					continue;
				}

				if(Main.Columns[j].Caption.ToString()=="部门编号")
				{
					strFields=strFields+","+Main.Columns[j].Caption.ToString().Trim();
					strValues=strValues +","+AddInsertValue(Main.Rows[0][j].ToString().Trim());
					continue;
				}

				if(Main.Columns[j].Caption.ToString()=="货币名称")
				{
					strFields=strFields+","+Main.Columns[j].Caption.ToString().Trim();
					strValues=strValues+","+AddInsertValue(Main.Rows[0][j].ToString().Trim());
					continue;
				}
				if(Main.Columns[j].Caption.ToString()=="销售员")
				{
					strFields=strFields+","+Main.Columns[j].Caption.ToString().Trim();
					strValues=strValues+","+AddInsertValue(Main.Rows[0][j].ToString().Trim());
					continue;
				}
			}

			// Dates are stored as short date strings in the server's culture format.
			strFields=strFields+",单据日期";
			strValues=strValues+","+AddInsertValue(System.DateTime.Now.ToShortDateString().Trim());

			strFields=strFields+",创建日期";
			strValues=strValues+","+AddInsertValue(System.DateTime.Now.ToShortDateString().Trim());

			strFields=strFields+",创建人";
			strValues=strValues+","+AddInsertValue(Session["uid"].ToString());

			strFields=strFields+",预出仓库";
			strValues=strValues+","+AddInsertValue(strStockID);

			strFields=strFields+",销售订单号";
			strValues=strValues+","+AddInsertValue(strSaleOrderID);

			//预出日期：报价单的有效日期，未填时为单据日期
			strFields=strFields+",预出日期";
			// The delivery date falls back to today's short date when the quotation's valid date
			// is null.
			strValues=strValues+","+AddInsertValue(Main.Rows[0]["有效日期"]==DBNull.Value?(object)System.DateTime.Now.ToShortDateString():Main.Rows[0]["有效日期"]);

			//新订单的状态（同销售订单录入），待销售订单审核
			strFields=strFields+",状态";
			strValues=strValues+","+AddInsertValue("NA");


			//往销售订单主档中添加数据
			if(InsertToMain(strFields,strValues)!=-1)
			{
				AddLog(strSaleOrderID);
			}
			else
			{
				return -1;
			}

			
			// Each line is inserted by its own statement with no transaction, so a failure part
			// way leaves the header and earlier lines in the tables and returns -1.
			for(int i=0;i<Child.Rows.Count;i++)
			{
				strFields=null;
				strValues=null;
		
				// Every line starts with the order number, warehouse, creation date and user; the
				// previous insert emptied the parameter list, so numbering restarts at @p0.
				strFields="销售订单号";
				strValues=AddInsertValue(strSaleOrderID);

				strFields=strFields+",预出仓库";
				strValues=strValues+","+AddInsertValue(strStockID);
			
				strFields=strFields+",创建日期";
				strValues=strValues+","+AddInsertValue(System.DateTime.Now.ToShortDateString().Trim());

				strFields=strFields+",创建人";
				strValues=strValues+","+AddInsertValue(Session["uid"].ToString());
												

				for(int j=0;j<Child.Columns.Count;j++)
				{
					if(Child.Columns[j].Caption.ToString()=="自动编号")
					{
						continue;
					}

					if(Child.Columns[j].Caption.ToString()=="行号")
					{
						strFields=strFields+","+Child.Columns[j].Caption.ToString();
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}

					if(Child.Columns[j].Caption.ToString()=="物料编号")
					{
						strFields=strFields+","+Child.Columns[j].Caption.ToString();
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j].ToString().Trim());
						continue;
					}

					// Four columns are renamed for the order table: 报价数量, 单位, 报价单价 and 报价金额 go
					// into 数量, 销售单位, 单价 and 金额, while the others keep their names.
					if(Child.Columns[j].Caption.ToString()=="报价数量")
					{
						strFields=strFields+",数量";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}

					if(Child.Columns[j].Caption.ToString()=="单位")
					{
						strFields=strFields+",销售单位";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j].ToString().Trim());
						continue;
					}

					if(Child.Columns[j].Caption.ToString()=="报价单价")
					{
						strFields=strFields+",单价";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}

					if(Child.Columns[j].Caption.ToString()=="报价金额")
					{
						strFields=strFields+",金额 ";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}


					if(Child.Columns[j].Caption.ToString()=="税率")
					{
						strFields=strFields+",税率";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}

					if(Child.Columns[j].Caption.ToString()=="产品配制")
					{
						strFields=strFields+",产品配制";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j].ToString().Trim());
						continue;
					}


					if(Child.Columns[j].Caption.ToString()=="含税单价")
					{
						strFields=strFields+",含税单价";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}


					if(Child.Columns[j].Caption.ToString()=="税额")
					{
						strFields=strFields+",税额";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}

					if(Child.Columns[j].Caption.ToString()=="价税合计")
					{
						strFields=strFields+",价税合计";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}


					if(Child.Columns[j].Caption.ToString()=="折扣率")
					{
						strFields=strFields+",折扣率";
						strValues=strValues+","+AddInsertValue(Child.Rows[i][j]);
						continue;
					}
				}

				//往销售订单子档中添加记录
				if(InsertToChild(strFields,strValues)==-1)
				{
					return -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Validates the form for a conversion and, on success, stores the quotation, warehouse and
		/// order number in strQuoteID, strStockID and strSaleOrderID for Conversion. Each failure
		/// shows an alert, usually focuses the box, and returns -1.
		/// </summary>
		private int InsData()
		{
			// Unticking the checkbox forgets the remembered quotation, so the repeat path below
			// stays open only while the box is ticked.
			if(this.CheckBox1.Checked==false && this.ViewState["RepeatQuoteID"]!=null)
			{
				this.ViewState.Remove("RepeatQuoteID");
			}

			//检查输入
			//报价单号不能为空
			if(txtQuoteID.Text.Trim()=="")
			{
				JSUtil.Alert(this,"报价单号不能为空！") ;
				return -1;
			}
			//报价单号正确与否
			if(InspectQuoteID(txtQuoteID.Text.ToString().Trim())==false)
			{
				// With 保留报价单号 ticked, only the remembered quotation itself may be converted again
				// once it fails the status check; any other typed number is refused.
				if( this.ViewState["RepeatQuoteID"]!=null && this.ViewState["RepeatQuoteID"].ToString()==txtQuoteID.Text.ToString().Trim() && InsQuoteID(txtQuoteID.Text.ToString().Trim()))
				{
					strQuoteID=txtQuoteID.Text.ToString().Trim();
				}
				else
				{
					JSUtil.Alert(this,"您输入的报价单号有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtQuoteID.focus();") ;
					return -1;
				}
			}
			else
			{
				strQuoteID=txtQuoteID.Text.ToString().Trim();
			}


			//预出仓库不能为空
			if(txtDepot.Text.Trim()=="")
			{
				JSUtil.Alert(this,"预出仓库不能为空！") ;
				return -1;
			}
			//预出仓库正确与否
			if(InspectDepot(txtDepot.Text.ToString().Trim())==false)
			{
				JSUtil.Alert(this,"您输入的预出仓库有误！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtDepot.focus();") ;
				return -1;
			}
			else
			{
				strStockID=txtDepot.Text.ToString().Trim();
			}


			//销售订单号不能为空
			if(txtSaleOrderID.Text.Trim()=="")
			{
				JSUtil.Alert(this,"销售订单号不能为空！") ;
				JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();") ;
				return -1;
			}
			// A disabled order box holds a number generated from the prefix, so only a typed
			// number is checked for length, characters and reuse.
			if(txtSaleOrderID.Enabled==true)
			{
				// Example: "SO0000015" has 9 characters and passes; a tenth character is refused.
				if(txtSaleOrderID.Text.ToString().Trim().Length>9)
				{
					JSUtil.Alert(this,"您输入的销售订单号位数过大！(不大于9位)") ;
					JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();") ;
					return -1;
				}

				//销售订单号正确与否
				if(InspectSaleOrderID(txtSaleOrderID.Text.ToString().Trim())==false)
				{
					JSUtil.Alert(this,"您输入的销售订单号有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();") ;
					return -1;
				}

				//检查重复
				if(InsRepeatSaleOrderID(txtSaleOrderID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的销售订单号已经被使用,请重新输入！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();") ;
					return -1;
				}
				strSaleOrderID=txtSaleOrderID.Text.ToString().Trim();
			}
			else
			{
				strSaleOrderID=txtSaleOrderID.Text.ToString().Trim();
			}
			// Remembering the quotation once every check passes lets the same number through on a
			// later request, after its status has changed.
			if(this.CheckBox1.Checked==true)
			{
				this.ViewState.Add("RepeatQuoteID",strQuoteID);
			}
			return 0;
		}

		/// <summary>
		/// Runs on every request: a login check, then the prefix and next order number, then at
		/// most one of the branches below, taken in the order written.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( (Session["uid"]==null)||(Session["uid"].ToString()=="") )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End() ;
			}

			

			//获取预设前缀
			string prefix =GetPrefix();
			// With no user prefix, the order number box keeps its posted value.
			if(prefix!=null)
			{
				GetSaleOrderIDByPrefix(prefix);
			}
			
			// The client script handlers are attached only on the first request.
			if(!this.IsPostBack)
			{
				txtPrefix.Attributes.Add("Ondblclick","dblClick1()");
				txtPrefix.Attributes.Add("Onblur","Blur()");
				txtPrefix.Attributes.Add("onkeydown","txt_Onclick(this)");

				txtQuoteID.Attributes.Add("Ondblclick","dblClick()");
				txtQuoteID.Attributes.Add("Onblur","Blur()");

				txtDepot.Attributes.Add("Ondblclick","dblClick2()");
				txtDepot.Attributes.Add("Onblur","Blur()");

				txtSaleOrderID.Attributes.Add("Onblur","Blur()");
			}
			// Values left in the session by the picker pages each fill one box and are then
			// removed so they apply once; only the first one present is used in a request.
			if(Session["strPrefixID"]!=null)
			{
				this.txtPrefix.Text=Session["strPrefixID"].ToString();
				JSUtil.ExecuteStartup(this, "window.document.all.txtPrefix.focus();") ;
				Session.Remove("strPrefixID");
			}
			else if(Session["strQuoteID_Conversion"]!=null)
			{
				txtQuoteID.Text=Session["strQuoteID_Conversion"].ToString();
				JSUtil.ExecuteStartup(this, "window.document.all.txtQuoteID.focus();") ;
				Session.Remove("strQuoteID_Conversion");
			}				
			else if(Session["strStockID"]!=null)
			{
				txtDepot.Text=Session["strStockID"].ToString();
				JSUtil.ExecuteStartup(this, "window.document.all.txtDepot.focus();") ;
				Session.Remove("strStockID");
			}
			else if(Session["strConversion"]!=null)
			{
				//清除session变量
				Session.Remove("strConversion");

				// InsData must run first because it sets the fields Conversion reads; the && skips
				// the conversion when validation fails.
				if((InsData()!=-1) && (Conversion(strQuoteID,strSaleOrderID)!=-1))
				{
					// Only an auto-numbered order advances the counter; a typed number does not
					// use it.
					if(txtSaleOrderID.Enabled==false)
					{
						AddCurrentID();
					}
					// The quotation is marked status 4 only after the order header and all its
					// lines were written.
					UpdateQuoteID(strQuoteID);
					JSUtil.Alert(this,"报价单结转成功！");
				}
			}
			else
			{
				//检查报价单正确与否
				if(txtQuoteID.Text.Trim()!="")
				{
					// Without a conversion request, the typed values are checked as the user edits
					// them, and the first problem ends the request.
					if(InspectQuoteID(txtQuoteID.Text.ToString().Trim())==false)
					{
						JSUtil.Alert(this,"您输入的报价单号有误！");
						JSUtil.ExecuteStartup(this, "window.document.all.txtQuoteID.focus();") ;
						return;
					}
				}

				if(this.txtSaleOrderID.Enabled==true)
				{
					if(txtSaleOrderID.Text.Trim()!="")
					{
						if(txtSaleOrderID.Text.ToString().Trim().Length>9)
						{
							JSUtil.Alert(this,"您输入的销售订单号位数过大！(不大于9位)") ;
							JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();") ;
							return;
						}

						//检查销售订单正确与否
						if(InspectSaleOrderID(txtSaleOrderID.Text.ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的销售订单号有误！");
							JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();") ;
							return;
						}

						//检查重复
						if(InsRepeatSaleOrderID(txtSaleOrderID.Text.ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的销售订单号已经被使用,请重新输入！");
							JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();") ;
							return;
						}

					}
				}
				//预设前缀是自动获取的
				if(txtPrefix.Text.Trim()!="")
				{
					// A prefix switches to a generated order number and locks the box; with no
					// prefix, a previously generated number is cleared and the box is unlocked for
					// typing.
					GetSaleOrderIDByPrefix(txtPrefix.Text.Trim().ToString());
					this.txtSaleOrderID.Enabled=false;
				}
				else if(txtPrefix.Text.Trim()=="")
				{
					if(txtSaleOrderID.Enabled==false)
					{
						txtSaleOrderID.Text="";
					}
					this.txtSaleOrderID.Enabled=true;
				}

				//检查预出仓库正确与否
				if(txtDepot.Text.Trim()!="")
				{
					if(InspectDepot(txtDepot.Text.ToString().Trim())==false)
					{
						JSUtil.Alert(this,"您输入的预出仓库有误！");
						JSUtil.ExecuteStartup(this, "window.document.all.txtDepot.focus();") ;
						return;
					}
				}
			}
		}
	}
}
