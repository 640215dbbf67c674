/*
 * Lets a user add one opening-stock record for a material and batch, within the depot, year and
 * month chosen elsewhere in the session. The first request runs the session's filter to list
 * existing records and keeps a single blank row, stored in ViewState as RowMatter. The grid's last
 * item edits that row through raw INPUT fields named name0 to name6. Each postback copies the
 * posted values into the row, checks the material against its control record and redraws the
 * inputs. When Session["Event"] is AddSave, the row is written in one transaction to both the
 * quantity table and the opening table.
 */
namespace brametra.inventory.other
{
	using System;
	using System.Data;
	using System.Data.SqlClient ;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;

	/// <summary>
	///		begin_add1 的摘要说明。
	/// </summary>
	public class begin_add1 : System.Web.UI.Page
	{
		/// <summary>
		/// One connection shared by WhetherNumber and AddSave; each of them opens and closes it
		/// within a single call.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection (System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled in begin_add1_Init, first with column names for the grid and then with SQL select
		/// expressions for ShowAll.
		/// </summary>
		protected string[] strShowFields;
		/// <summary>
		/// The single entry row, always reloaded from ViewState["RowMatter"]; because it is the
		/// same object ViewState holds, edits made to it carry over to the next request.
		/// </summary>
		protected DataTable DT;
		/// <summary>
		/// Set by DataGridPro_Table when a numeric input can't be parsed; AddSave refuses to save
		/// while it is true in the same request.
		/// </summary>
		protected bool bBadValue=false;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if (!Page.IsPostBack)
			{
				// Builds the entry row; Session["strSqlWhere"] must already be set when this page
				// is first opened.
				ShowAll(Session["strSqlWhere"].ToString());
				// The filter and the keys are copied into ViewState so later postbacks keep using
				// the values the page was opened with.
				ViewState["strSqlWhere"]=Session["strSqlWhere"];
				ViewState["strDepot"]=Session["strDepot"];
				ViewState["Year"]=Session["Year"];
				ViewState["Month"]=Session["Month"];
				// Cleared so a value left from an earlier dialog isn't applied to this new entry.
				Session["MatterNumber"]=null;
				DataGridPro_Text();
			}
			else
			{
				// Order matters: posted inputs go into the row first, then the material is
				// validated against that row, then the inputs are redrawn from the possibly
				// corrected row.
				DataGridPro_Table();
				WhetherNumber();
				DataGridPro_Text();
			}
				
			 
			// HiddenCommon equal to name0 asks for the material-number chooser; this matches the
			// name that cell 0 passes to DataGridPro_OnDblClick.
			if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].ToString()=="name0")
			{
			 	JSUtil.OpenDialog (this,"../../ProductData/item/item_right_edit_number_choose_dialog.htm", 680,500,"begin_add");
			}
			else if(Session["MatterNumber"]!=null)
			{
				// A number placed in Session["MatterNumber"] replaces the typed one, is validated
				// and redrawn, and is then cleared so it applies only once.
				DT.Rows[0]["物料编号"]=Session["MatterNumber"].ToString();
				WhetherNumber();
				DataGridPro_Text();
				Session["MatterNumber"]=null;
			}

			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "AddSave":
						// Cleared before saving so the same save isn't repeated on a later
						// postback.
						Session["Event"]=null;
						if(AddSave()!=0)
						{
							// On failure the top frame's begin_top form is posted with
							// AddSaveMiss; on success the main frame goes back to begin_main.aspx.
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].begin_top");
						}
						else
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"begin_main.aspx\"" );
						break;							
				}
			}
			// Empties the hidden command fields in the browser so a command isn't replayed on the
			// next post.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// Copies the posted inputs into the entry row by column index: 0 and 1 as text, the rest
		/// as float. Read-only inputs are posted too, so all seven are read. Example: name2 =
		/// "12.5" stores 12.5, an empty value stores DBNull, and "abc" stores DBNull, alerts and
		/// sets bBadValue.
		/// </summary>
		private void DataGridPro_Table()
		{
			DT=(DataTable)ViewState["RowMatter"];
			for(int n=0;n<DataGridPro1.theDataGrid.Columns.Count;n++)
			{
				string theCellName="name"+n.ToString();
				if(n<2)
					DT.Rows[0][n]=Request[theCellName].ToString();
				else
				{
					if(Request[theCellName].ToString()!="")
					{
						try
						{
							float theFloatCellValue=Convert.ToSingle(Request[theCellName].ToString());
							DT.Rows[0][n]=theFloatCellValue ;
						}
						catch{
							DT.Rows[0][n]=System.DBNull.Value;
							JSUtil.Alert(this,"你输入的数据类型无效，请检查后再操作！");
							bBadValue=true;
						}

					}
					else
						DT.Rows[0][n]=System.DBNull.Value;
				}
			}
		}

		/// <summary>
		/// Clears any earlier parameters and adds the five key values, with Year and Month passed
		/// as strings from ViewState. Queries that name fewer of them still receive all five.
		/// </summary>
		private void SetKeyParameters(SqlCommand theCommand)
		{
			theCommand.Parameters.Clear();
			theCommand.Parameters.Add(new SqlParameter("@MatterNumber",DT.Rows[0]["物料编号"].ToString()));
			theCommand.Parameters.Add(new SqlParameter("@BatchNumber",DT.Rows[0]["批号"].ToString()));
			theCommand.Parameters.Add(new SqlParameter("@Depot",ViewState["strDepot"].ToString()));
			theCommand.Parameters.Add(new SqlParameter("@Year",ViewState["Year"].ToString()));
			theCommand.Parameters.Add(new SqlParameter("@Month",ViewState["Month"].ToString()));
		}

		/// <summary>
		/// Maps null and the empty string to DBNull. DBNull.Value also gives an empty string, so it
		/// stays DBNull; any other value passes through unchanged.
		/// </summary>
		private object NullIfEmpty(object theValue)
		{
			if(theValue==null || theValue.ToString()=="")
				return System.DBNull.Value;
			return theValue;
		}
		
		/// <summary>
		/// Checks the entered material number and changes the row in place: an unknown number is
		/// cleared, and the batch field switches between the ********** marker and blank according
		/// to the material's batch flag. It also records in ViewState whether the auxiliary
		/// quantity applies. Does nothing when the number is empty.
		/// </summary>
		private void WhetherNumber()
		{
			DT=(DataTable)ViewState["RowMatter"];
			SqlCommand theCommand=new SqlCommand();           
			theCommand.Connection=sqlConnection1;
			theCommand.CommandText="";	
			if(DT.Rows[0]["物料编号"].ToString()!="")
			{   
				sqlConnection1.Open();

				theCommand.CommandText=theCommand.CommandText+
					"Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号=@MatterNumber";
				theCommand.Parameters.Add(new SqlParameter("@MatterNumber",DT.Rows[0]["物料编号"].ToString()));
				SqlDataReader theDataSetStudent=theCommand.ExecuteReader();
				if(theDataSetStudent.Read())
				{
					if(theDataSetStudent["批次管理"].ToString().ToLower()=="true")
					{
						// The marker means no batch; for a batch-managed material it is cleared so
						// that a real batch number must be typed.
						if(DT.Rows[0]["批号"].ToString()=="**********")
						{
							DT.Rows[0]["批号"]="";
						}
					}
					else
					{
						// Non-batch materials get the marker, which DataGridPro_Text shows
						// read-only and which AddSave accepts as a non-empty batch.
						DT.Rows[0]["批号"]="**********";
					}
					if(theDataSetStudent["辅助量控制"].ToString().ToLower()=="true")
					{
						// Stored as 是 or 否; DataGridPro_Text and AddSave compare only with 是, so a
						// missing value behaves like 否.
						ViewState["辅助量控制"]="是";
					}
					else
					{
						ViewState["辅助量控制"]="否";
					}

				}
				else
				{
					DT.Rows[0]["物料编号"]="";
					JSUtil.Alert(this,"此物料编号不存在,请重新输入!");
					sqlConnection1.Close();
					return;
				}
				theDataSetStudent.Close();
				// Counts opening records with the same key whose material has no rows in
				// 仓储库存_业务子表; exactly one match is treated as a duplicate.
				theCommand.CommandText="Select count(*)  from 仓储库存_期初设置  where (物料编号=@MatterNumber and 批次编号=@BatchNumber and 仓库编号=@Depot and 年=@Year and 月=@Month) and  (仓储库存_期初设置.物料编号 not in (select 物料编号 from 仓储库存_业务子表)) ";
				SetKeyParameters(theCommand);
				int myint= (int)theCommand.ExecuteScalar( );
				if(myint==1)
				{
				  // For a non-batch material the number itself is cleared; otherwise only the
				  // batch is cleared, so the user can enter another one.
				  if(DT.Rows[0]["批号"].ToString()=="**********")
				  {
					  DT.Rows[0]["物料编号"]="";
					  JSUtil.Alert(this,"资料重复!");
					  sqlConnection1.Close();
					  return;
				  }
				  else
				  {
					  DT.Rows[0]["批号"]="";

					  JSUtil.Alert(this,"资料重复!");
					  sqlConnection1.Close();
					  return;
				  }
				}
				sqlConnection1.Close();
			}		
		}

		/// <summary>
		/// Rewrites every cell of the grid's last item, which ShowAll made the blank entry row, as
		/// an HTML input named nameN that holds the HTML-encoded row value. Columns 0 to 4 are
		/// editable. Column 1 becomes read-only when it holds the marker, column 3 when the
		/// auxiliary quantity is not enabled, and columns 5 and 6 always are. Example: with 辅助量控制 =
		/// 否, cell 3 is first drawn editable and then overwritten as read-only.
		/// </summary>
		private void DataGridPro_Text()
		{
			string theFieldName="";
			int nRow=DataGridPro1.theDataGrid.Items.Count-1;
			DT=(DataTable)ViewState["RowMatter"];
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				theFieldName="name" + i.ToString();
				//编码列
				if(i==0)
				{
					DataGridPro1.theDataGrid.Items[nRow].Cells[i].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; BACKGROUND-COLOR: gainsboro; WIDTH: 120px; HEIGHT: 15px\" value=\"{1}\"  type=\"text\"  Onblur=\"return  DataGridPro_Onblur('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",theFieldName,HttpUtility.HtmlEncode(DT.Rows[0][i].ToString()),theFieldName,theFieldName);
				}

				if(i==1)
				{
					if(DT.Rows[0]["批号"].ToString()!="**********")
						DataGridPro1.theDataGrid.Items[nRow].Cells[i].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; BACKGROUND-COLOR: gainsboro; WIDTH: 120px; HEIGHT: 15px\" value=\"{1}\"  type=\"text\"  Onblur=\"return  DataGridPro_Onblur('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",theFieldName,HttpUtility.HtmlEncode(DT.Rows[0][i].ToString()),theFieldName,theFieldName);
					else
						DataGridPro1.theDataGrid.Items[nRow].Cells[i].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 120px; HEIGHT: 15px\" value=\"{1}\" readOnly  type=\"text\"  Onblur=\"return  DataGridPro_Onblur('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",theFieldName,HttpUtility.HtmlEncode(DT.Rows[0][i].ToString()),theFieldName,theFieldName);
				}

				//SKU属性值
				if(i<5 && i>1)
				{	
					DataGridPro1.theDataGrid.Items[nRow].Cells[i].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; BACKGROUND-COLOR: gainsboro; WIDTH: 80px; HEIGHT: 15px\" value=\"{1}\"  type=\"text\"  Onblur=\"return  DataGridPro_Onblur('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",theFieldName,HttpUtility.HtmlEncode(DT.Rows[0][i].ToString()),theFieldName,theFieldName);
				}


				if(ViewState["辅助量控制"]!=null && ViewState["辅助量控制"].ToString()=="是")
				{
				}
				else
				{
					if(i==3)
					{
						DataGridPro1.theDataGrid.Items[nRow].Cells[i].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 80px; HEIGHT: 15px\"  value=\"{1}\"   readOnly type=\"text\">",theFieldName,HttpUtility.HtmlEncode(DT.Rows[0][i].ToString()));
					}
				} 

				if (i>4)
				{
					DataGridPro1.theDataGrid.Items[nRow].Cells[i].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 80px; HEIGHT: 15px\"  value=\"{1}\"   readOnly type=\"text\">",theFieldName,HttpUtility.HtmlEncode(DT.Rows[0][i].ToString()));
				} 
			 }
			//行增加属性
			DataGridPro1.theDataGrid.Items[nRow].Cells[0].Attributes.Add("OnDblClick","return  DataGridPro_OnDblClick(\"name0\");");
		}

	
		/// <summary>
		/// Validates and saves the entry row, returning 0 on success and -1 on any refusal or
		/// error. Both existence counts run before the transaction starts. The quantity upsert, the
		/// pr_invStockTotals call and the opening insert run inside it, and a failure in either
		/// step rolls everything back.
		/// </summary>
		private int AddSave()
		{
			DT=(DataTable)ViewState["RowMatter"];
			// bBadValue is only set by this request's DataGridPro_Table, which ran earlier in
			// Page_Load.
			if(bBadValue)
				return -1;
			if(DT.Rows[0]["物料编号"].ToString()=="")
			{
				JSUtil.Alert(this,"物料编号不能为空！");
				return  -1;
			}
			if(DT.Rows[0]["批号"].ToString()=="")
			{
				JSUtil.Alert(this,"批号不能为空，批号必须输入！");
				return  -1;
			}
			if(ViewState["辅助量控制"]!=null && ViewState["辅助量控制"].ToString()=="是")
			{
				if(DT.Rows[0]["辅助数量"].ToString()=="")
				{
					JSUtil.Alert(this,"辅助数量必须输入！");
					return  -1;
				}
			} 
			SqlCommand theCommand=new SqlCommand();           
			theCommand.Connection=sqlConnection1;

			sqlConnection1.Open();
			theCommand.CommandText="Select count(*)  from 仓储库存_期初设置  where 物料编号=@MatterNumber and 批次编号=@BatchNumber and 仓库编号=@Depot and 年=@Year and 月=@Month ";
			SetKeyParameters(theCommand);
			int myint= (int)theCommand.ExecuteScalar( );
			// Unlike WhetherNumber, this check ignores 仓储库存_业务子表, so any existing opening record
			// for the key blocks the save.
			if(myint>0)
			{
				JSUtil.Alert(this,"已有仓库保管员对此物料做了业务，在此不能再进行操作！");
				sqlConnection1.Close();
				return  -1;
			}

			theCommand.CommandText="select count(*) from 仓储库存_物料数量 where 物料编号=@MatterNumber and 批次编号=@BatchNumber and 仓库编号=@Depot";
			// Reuses the key parameters still on the command; Year and Month are sent but not used
			// by this query.
			int myint1= (int)theCommand.ExecuteScalar( );
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			theCommand.Transaction = tran;


			// Exactly one existing quantity row is updated; any other count, including zero, leads
			// to an insert.
			if(myint1==1)
			{
				theCommand.CommandText="update   仓储库存_物料数量 set 现有数量=@Quantity,辅助数量=@AuxQuantity where 物料编号=@MatterNumber and 批次编号=@BatchNumber and 仓库编号=@Depot";
				theCommand.Parameters.Add(new SqlParameter("@Quantity",NullIfEmpty(DT.Rows[0]["期初数量"])));
				theCommand.Parameters.Add(new SqlParameter("@AuxQuantity",NullIfEmpty(DT.Rows[0]["辅助数量"])));
			}
			else
			{
				theCommand.CommandText="insert into 仓储库存_物料数量(现有数量,辅助数量, 物料编号,批次编号, 仓库编号)values(@Quantity,@AuxQuantity,@MatterNumber,@BatchNumber,@Depot)";
				theCommand.Parameters.Add(new SqlParameter("@Quantity",NullIfEmpty(DT.Rows[0]["期初数量"])));
				theCommand.Parameters.Add(new SqlParameter("@AuxQuantity",NullIfEmpty(DT.Rows[0]["辅助数量"])));
			}

			try
			{
				theCommand.ExecuteNonQuery();
				// Runs with the parameters already on the command, after the quantity row has been
				// written.
				theCommand.CommandText="exec pr_invStockTotals @MatterNumber,@Depot";
				theCommand.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"对仓储库存_物料数量表操作出错，出错原因为："+ e.Message.ToString());
				tran.Rollback();
				sqlConnection1.Close();
				return -1;
			}

			theCommand.CommandText="insert into 仓储库存_期初设置(物料编号,批次编号,仓库编号,年,月,期初数量,期初金额) values(@MatterNumber,@BatchNumber,@Depot,@Year,@Month,@BeginQuantity,@BeginAmount)";
			// SetKeyParameters clears the quantity parameters before the insert's own are added.
			SetKeyParameters(theCommand);
			theCommand.Parameters.Add(new SqlParameter("@BeginQuantity",NullIfEmpty(DT.Rows[0]["期初数量"])));
			theCommand.Parameters.Add(new SqlParameter("@BeginAmount",NullIfEmpty(DT.Rows[0]["期初金额"])));
			try
			{
				theCommand.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"插入仓储库存_期初设置表出错，出错原因为："+ e.Message.ToString());
				tran.Rollback();
				sqlConnection1.Close();
				return -1;
			}
			tran.Commit();
			sqlConnection1.Close();
			return 0;                  					
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Runs the join of the quantity and opening tables with the caller's filter, appends a
		/// blank row and binds the grid, so the grid shows the existing records plus one empty row
		/// at the bottom. It then removes the other rows from the table. Example: 3 records plus
		/// the blank give 4 grid items; three RemoveAt(0) calls leave the blank as the only row,
		/// and the fourth item edits it.
		/// </summary>
		private void ShowAll(string strSqlWhere)
		{
			string theSqlCode="Select  " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				theSqlCode=theSqlCode + "," +strShowFields[i];
			}
            theSqlCode = theSqlCode + " from 仓储库存_物料数量,仓储库存_期初设置  where (仓储库存_物料数量.物料编号=仓储库存_期初设置.物料编号 and 仓储库存_物料数量.批次编号=仓储库存_期初设置.批次编号 and 仓储库存_物料数量.仓库编号=仓储库存_期初设置.仓库编号 ) ";
            // Records whose material appears in 仓储库存_业务子表 are left out of the list.
            theSqlCode = theSqlCode + " and (" + strSqlWhere + ")  and  (仓储库存_期初设置.物料编号 not in (select 物料编号 from 仓储库存_业务子表))";
			DBZenberia theDBZenberia=new DBZenberia();
			theDBZenberia.ExecuteSelectCommand(theSqlCode,"仓储库存_物料数量与仓储库存_期初设置");
			DT=theDBZenberia.theDataSet.Tables["仓储库存_物料数量与仓储库存_期初设置"];
			DT.Rows.Add(DT.NewRow());
			ShowDataGrid(DT);
			while(DT.Rows.Count>1)
			{
				DT.Rows.RemoveAt(0);
			}
			// A new row starts with the no-batch marker, so its batch input stays read-only until
			// WhetherNumber finds a batch-managed material.
			DT.Rows[0]["批号"]="**********";
			ViewState["RowMatter"]=DT;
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.begin_add1_Init);
			this.PreRender += new System.EventHandler(this.begin_add1_PreRender);

		}
		#endregion	
		#region  输出SQL
	
		/// <summary>
		/// Runs on every request before Page_Load, so the seven bound columns exist before ShowAll
		/// binds data or the other methods index cells 0 to 6.
		/// </summary>
		private void begin_add1_Init(object sender, System.EventArgs e)//页面初始化
		{
			DataGridPro1.bAllowSelection=false;//不能选择
			DataGridPro1.PageSize=10000;//每页最大条数
			if(!this.Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
				Session["Selection"]=null;
			}
				//下面的是一个关键，写数据用sql读数据显示用
			strShowFields=new string[7];
			strShowFields[0]="物料编号";
			strShowFields[1]="批号";
			strShowFields[2]="期初数量";
			strShowFields[3]="辅助数量";
			strShowFields[4]="期初金额";
			strShowFields[5]="现有数量";
			strShowFields[6]="辅助量";
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)//绑定列
			{
				BoundColumn theBoundColumn=new BoundColumn();
				theBoundColumn.HeaderText=strShowFields[i];
				theBoundColumn.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
			}

			// The same slots now hold select expressions whose result names match the DataFields
			// above: 批次编号 is aliased to 批号, and 辅助数量 is read twice, the second time as 辅助量.
			strShowFields[0]="仓储库存_期初设置.物料编号";
			strShowFields[1]="仓储库存_期初设置.批次编号 as 批号";
			strShowFields[2]="仓储库存_期初设置.期初数量";
			strShowFields[3]="仓储库存_物料数量.辅助数量";
			strShowFields[4]="仓储库存_期初设置.期初金额";
			strShowFields[5]="仓储库存_物料数量.现有数量";
			strShowFields[6]="仓储库存_物料数量.辅助数量 as  辅助量";
		}

		/// <summary>
		/// Echoes the posted hidden values back as hidden fields so the client script finds them on
		/// every render; the script from Page_Load then empties them in the browser.
		/// </summary>
		private void begin_add1_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);

		}
	
	

		#endregion
	}
}
