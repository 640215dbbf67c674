/*
 * Edits the list of measures attached to one process step of a material's routing. The grid shows
 * them, and its first two columns are rendered as raw HTML text inputs named fff{row}{col}.
 * Session flags picked up in Page_Load decide each postback: show the rows already stored, add
 * blank rows, refill the grid after a measure ID is chosen, or validate and save. Saving either
 * inserts new rows (add mode) or deletes and re-inserts the process's rows in one transaction
 * (edit mode). Posted values are read back only through Request.Form under the fff names, so every
 * method must agree on that naming and on the column order set in techedit_f_Init.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Microsoft.Web.UI.WebControls; 
using System.Data.SqlClient; 

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_f.
	/// </summary>
	public class techedit_f : System.Web.UI.Page
	{

		/// <summary>
		/// Restored from the session on each request, so each user keeps their own count; it
		/// holds the row count from the last fEdit and bounds the loops in EditCheck and EditinF.
		/// </summary>
		private int editendrow=0;
		/// <summary>
		/// Both connections use the same connection string; GetGX uses sqlConnection2 so it can run
		/// while ADDinF and EditinF hold sqlConnection1 open, where opening sqlConnection1 a second
		/// time would throw.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); 
		private System.Data.SqlClient.SqlConnection sqlConnection2 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); 
		

		#region--定义控件变量
		/// <summary>
		/// 定义表格浏览自定义控件
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion


		#region-- 自定义函数
		/*------------------------------------------------------------
		 * 目的：显示对应工序量具编号
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private void ShowMeasure()
		{ 
			// Without both keys the grid keeps the empty binding made in techedit_f_Init.
			if (Session["EditRow"] == null || Session["MaterielNumber"] == null) return;
            // The join lists each measure attached to the process whose 工序号 equals
            // Session["EditRow"] for the current material, with its name and spec, sorted by 顺序编号;
            // the four selected column names must match the BoundColumn DataField names set up in
            // techedit_f_Init.
            System.Data.SqlClient.SqlDataAdapter myCommandf=new System.Data.SqlClient.SqlDataAdapter("select 工艺路线_工序量具.顺序编号,工艺路线_量具编号.量具编号,工艺路线_量具编号.量具名称,工艺路线_量具编号.量具规格 from 工艺路线_工艺文件,工艺路线_工序量具,工艺路线_量具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序量具.相关工序 and 工艺路线_工序量具.量具编号=工艺路线_量具编号.量具编号 and 工艺路线_工艺文件.工序号=@EditRow and 工艺路线_工艺文件.物料编号=@MaterielNumber order by 工艺路线_工序量具.顺序编号",this.sqlConnection1); 
			myCommandf.SelectCommand.Parameters.Add(new SqlParameter("@EditRow",Session["EditRow"].ToString()));
			myCommandf.SelectCommand.Parameters.Add(new SqlParameter("@MaterielNumber",Session["MaterielNumber"].ToString()));
            System.Data.DataSet myDataSetf=new System.Data.DataSet(); 
			// Fill opens and closes sqlConnection1 itself when it starts out closed, so the Close
			// below leaves it closed either way.
			myCommandf.Fill(myDataSetf); 
            System.Data.DataView myDataViewf=new System.Data.DataView(myDataSetf.Tables[0]); 
			// Refresh later casts this DataSource back to a DataView and appends blank rows after
			// the loaded ones.
			DataGridPro1.DataSource=myDataViewf;
			DataGridPro1.DataBind();
			sqlConnection1.Close();
		}

		/*------------------------------------------------------------
		 * 目的：添加表格
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private void fAdd()
		{
			// ShowNone swaps in an empty view, so the blank rows added below are the only rows
			// shown.
			ShowNone();
            System.Data.DataView myDataViewf=(System.Data.DataView)DataGridPro1.DataSource;
            // theAddEditNumber, read from session on each call, sets how many blank rows appear;
            // e.g. 5 gives rows 0 to 4 with inputs fff00/fff01 through fff40/fff41.
            for(int i=0;i<System.Convert.ToInt32(this.Session["theAddEditNumber"].ToString());i++)
            {
                myDataViewf.AddNew();
            }
            // Counted after the adds; starting from the empty view this equals theAddEditNumber.
            int insertRec=myDataViewf.Count;
			DataGridPro1.DataSource=myDataViewf;
			DataGridPro1.DataBind();
			string[] eltf=(string[])Session["ShowFields_f"];
            for(int j=0;j<insertRec;j++)
				for(int k=0;k<4;k++)
				{
					// Cell text is replaced by raw HTML; only columns 0 and 1 become inputs, while
					// 2 and 3 stay display-only and are tinted. The input name carries row then
					// column, which is how ADDinF, CheckEFG and Refresh find the value again in
					// Request.Form.
					if(k==0)   
						((TableRow)(DataGridPro1.theDataGrid.Items[j])).Cells[k].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"" + string.Format("fff{0}0",j.ToString()) +"\">";
					if(k==1)
					{   
						((TableRow)(DataGridPro1.theDataGrid.Items[j])).Cells[k].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"" + string.Format("fff{0}1",j.ToString()) +"\" title=\"双击选择量具编号\">";
						((TableRow)(DataGridPro1.theDataGrid.Items[j])).Cells[k].Attributes.Add("OnDblClick","SelectMeasureID()");
					}
					if(k==2 || k==3) ((TableRow)(DataGridPro1.theDataGrid.Items[j])).Cells[k].BackColor=Color.LightBlue;
				}
		}

		/*------------------------------------------------------------
		 * 目的：显示表格(不包含任何数据，只有表格样式)
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private void ShowNone()
		{
            // The =NULL comparison matches no row under standard SQL null handling, so Fill
            // returns an empty table that still has the four columns needed for binding and for
            // AddNew in fAdd and Refresh.
            System.Data.SqlClient.SqlDataAdapter myCommandf=new System.Data.SqlClient.SqlDataAdapter("select 工艺路线_工序量具.顺序编号,工艺路线_量具编号.量具编号,工艺路线_量具编号.量具名称,工艺路线_量具编号.量具规格 from 工艺路线_工艺文件,工艺路线_工序量具,工艺路线_量具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序量具.相关工序 and 工艺路线_工序量具.量具编号=工艺路线_量具编号.量具编号 and 工艺路线_工艺文件.工序号=NULL ",this.sqlConnection1); 
            System.Data.DataSet myDataSetf=new System.Data.DataSet(); 
			myCommandf.Fill(myDataSetf); 
            System.Data.DataView myDataViewf=new System.Data.DataView(myDataSetf.Tables[0]); 
			DataGridPro1.DataSource=myDataViewf;
			DataGridPro1.DataBind();
			sqlConnection1.Close();
		}

		/*------------------------------------------------------------
		 * 目的：获取相关工序号
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private string GetGX()
		{
			// Stays null when no row matches; ADDinF and EditinF turn null into an empty string.
			string returncode=null;
            System.Data.SqlClient.SqlCommand mycom356=new System.Data.SqlClient.SqlCommand(); 
			mycom356.Connection=this.sqlConnection2;
            // Session["gxNumber"], not EditRow or EditArg, picks the process here; if several rows
            // match, the loop keeps the last 自动编号 read.
            mycom356.CommandText="select 自动编号 from 工艺路线_工艺文件 where 物料编号=@MaterielNumber and 工序号=@gxNumber "; 	
			mycom356.Parameters.Add(new SqlParameter("@MaterielNumber",Session["MaterielNumber"].ToString()));
			mycom356.Parameters.Add(new SqlParameter("@gxNumber",Session["gxNumber"].ToString()));
			sqlConnection2.Open();
            System.Data.SqlClient.SqlDataReader mydr=mycom356.ExecuteReader();
			while(mydr.Read())
			{
				returncode=mydr[0].ToString();
			}
			mydr.Close();
			sqlConnection2.Close();
			return returncode;
		}

		/*------------------------------------------------------------
		 * 目的：将添加的表数据保存到数据库
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private bool ADDinF() 
		{
			if (Session["MaterielNumber"] == null) return false;
            System.Data.SqlClient.SqlCommand mycom222=new System.Data.SqlClient.SqlCommand(); 
			mycom222.Connection=sqlConnection1;
			sqlConnection1.Open();
            // Only as many rows as theAddEditNumber are read, matching the inputs fAdd rendered.
            for(int j=0;j<System.Convert.ToInt32(this.Session["theAddEditNumber"].ToString());j++)
            {
                if(Request.Form[string.Format(string.Format("fff{0}0", j.ToString()))]!=null)
                {
                    // A row is saved only when its order field fff{j}0 is non-blank after
                    // trimming; a row with only a measure ID filled in is skipped.
                    if(!(Request.Form[string.Format(string.Format("fff{0}0", j.ToString()))].ToString().Trim()==""))
                    {
                        mycom222.CommandText="insert into 工艺路线_工序量具(顺序编号,相关工序,量具编号)  values (@OrderNumber,@Process,@MeasureID)  ";		
                        // GetGX runs once per saved row and returns the same ID each time within a
                        // request, since the session values it reads do not change.
                        string gx=GetGX();
                        if(gx==null) gx="";
                        // The command object is reused, so the previous row's parameters must be
                        // cleared before the same names are added again.
                        mycom222.Parameters.Clear();
                        mycom222.Parameters.Add(new SqlParameter("@OrderNumber",Request.Form[string.Format(string.Format("fff{0}0", j.ToString()))].ToString().Trim()));
                        mycom222.Parameters.Add(new SqlParameter("@Process",gx));
                        mycom222.Parameters.Add(new SqlParameter("@MeasureID",Request.Form[string.Format(string.Format("fff{0}1", j.ToString()))].ToString().Trim()));
                        // No transaction is used here: when an insert fails, rows inserted earlier
                        // in this call remain, the alert carries the exception message and false
                        // is returned.
                        try
                        {
                            mycom222.ExecuteNonQuery();
                        }
                        catch (Exception oSqlException) 
                        {
                            JSUtil.Alert(this,"更新数据库出错，请重新再试！"+oSqlException.Message);
                            sqlConnection1.Close();
                            return false;
                        }
                    }
                }
            }
			sqlConnection1.Close();
			return true;
		}

		/*------------------------------------------------------------
		 * 目的：检查所编辑的表数据
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private bool CheckEFG() 
		{
			// insertmaxline stays 0, so insertcurrentrow always equals i.
			int i=-1;int insertcurrentrow=0;int currentrow=0;
			int insertRec=Convert.ToInt32(Session["theAddEditNumber"].ToString());
			int insertmaxline=0;
			// Incrementing from -1 makes i run 0 through insertRec inclusive; e.g.
			// theAddEditNumber 3 checks rows 0 to 3, and any field name that was not posted is
			// skipped.
			while((i=i+1)<=insertRec)
			{
				insertcurrentrow=insertmaxline+i;
				if(Request.Form[string.Format("fff{0}0",insertcurrentrow.ToString())]!=null)
				{    //序号
					if(Request.Form[string.Format("fff{0}0",insertcurrentrow.ToString())].ToString().Trim().Length!=0)
					{
						// Each trimmed character must be an ASCII digit; "12a" fails at z=2 and
						// the alert shows the 1-based row, insertcurrentrow+1.
						for(int z=0;z<Request.Form[string.Format("fff{0}0",insertcurrentrow.ToString())].ToString().Trim().Length;z++)
						{
							if(Request.Form[string.Format("fff{0}0",insertcurrentrow.ToString())].ToString().Trim()[z]>'9' || Request.Form[string.Format("fff{0}0",insertcurrentrow.ToString())].ToString().Trim()[z]<'0')
							{
								currentrow=insertcurrentrow+1;
								JSUtil.Alert(this,"输入的("+currentrow.ToString()+")顺序号类型有误，应在0-9之间！");
								return false;
							}
						}
						// Lengths over 4 fail after the digit check, so "12345" passes the loop
						// above and is rejected here, while "0" through "9999" pass.
						if(Request.Form[string.Format("fff{0}0",insertcurrentrow.ToString())].ToString().Trim().Length>4)
						{
							currentrow=insertcurrentrow+1;
							JSUtil.Alert(this,"顺序号(在"+currentrow.ToString()+"行)应为1-4位的一个整数！");
							return false;
						}
					}
						//量具编号
				    if(Request.Form[string.Format("fff{0}1",insertcurrentrow.ToString())]!=null)
					{
						if(Request.Form[string.Format("fff{0}1",insertcurrentrow.ToString())].ToString().Trim().Length!=0)
						{
							// GetMeasureID opens and closes sqlConnection1 itself, so this check
							// must not run while that connection is open.
							if(!GetMeasureID(Request.Form[string.Format("fff{0}1",insertcurrentrow.ToString())].ToString().Trim()))
							{
								currentrow=insertcurrentrow+1;
								JSUtil.Alert(this,"所填的("+currentrow.ToString()+"行2列)量具编号不存在！");
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/*------------------------------------------------------------
		 * 目的：检查量具编号是否存在
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private bool GetMeasureID(string strs)
		{
            System.Data.SqlClient.SqlCommand mycom1211=new System.Data.SqlClient.SqlCommand(); 
			mycom1211.Connection=this.sqlConnection1;
			// Returns true as soon as one row matches, so duplicate IDs in the table make no
			// difference.
			mycom1211.CommandText="select  量具编号  from 工艺路线_量具编号 where 量具编号=@MeasureID";
			mycom1211.Parameters.Add(new SqlParameter("@MeasureID",strs));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader mydr=mycom1211.ExecuteReader();
			if(mydr.Read())
			{
				mydr.Close();
				sqlConnection1.Close();
				return true;
			}
			mydr.Close();
			sqlConnection1.Close();
			return false;
		}

		/*------------------------------------------------------------
		 * 目的：刷新量具编号
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private void Refresh() 
		{
            // Uses the view Page_Load just bound through ShowMeasure or ShowNone, so loaded rows
            // keep their positions and theAddEditNumber blank rows follow them; e.g. 2 loaded rows
            // plus 3 new give insertRec 5.
            System.Data.DataView myDataViewf=(System.Data.DataView)DataGridPro1.DataSource;
            for(int i=0;i<System.Convert.ToInt32(this.Session["theAddEditNumber"].ToString());i++)
            {
                myDataViewf.AddNew();
            }
            int insertRec=myDataViewf.Count;
			DataGridPro1.DataSource=myDataViewf;
			DataGridPro1.DataBind();
			string[] eltf=(string[])Session["ShowFields_f"];
			int j;
			int v;
			// Rebuilds every row's inputs from the posted values so typed text survives the
			// postback; the text is HTML-encoded before it goes into the value attribute, and a
			// missing or blank field gives an empty input.
			for(j=0;j<insertRec;j++)
			{   //顺序编号
				if(Request.Form[string.Format("fff{0}0",j.ToString())]!=null)
                {
					if(Request.Form[string.Format("fff{0}0",j.ToString())].ToString().Trim().Length!=0) 
                         ((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlEncode(Request.Form[string.Format("fff{0}0",j.ToString())].ToString().Trim())+"\" name=\"" + string.Format("fff{0}0",j.ToString()) +"\">";
                    else
                        ((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"" + string.Format("fff{0}0",j.ToString()) +"\">";
                }
				else
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"" + string.Format("fff{0}0",j.ToString()) +"\">";

				// Cells 2 and 3 are refilled by lookup only when the measure field was posted;
				// GetName and GetStandard return empty text for an unknown or blank ID, and each
				// call runs its own query.
				if(Request.Form[string.Format("fff{0}1",j.ToString())]!=null)
				{
					if(Request.Form[string.Format("fff{0}1",j.ToString())].ToString().Trim().Length!=0)
                        ((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlEncode(Request.Form[string.Format("fff{0}1",j.ToString())].ToString().Trim())+"\" name=\"" + string.Format("fff{0}1",j.ToString()) +"\" title=\"双击选择量具编号\">";
                    else
                        ((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+"\" name=\"" + string.Format("fff{0}1",j.ToString()) +"\" title=\"双击选择量具编号\">";
                    ((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Attributes.Add("OnDblClick","SelectMeasureID()");
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[2].BackColor=Color.LightBlue;
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[2].Text=GetName(Request.Form[string.Format("fff{0}1",j.ToString())].ToString().Trim());
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[3].BackColor=Color.LightBlue;
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[3].Text=GetStandard(Request.Form[string.Format("fff{0}1",j.ToString())].ToString().Trim());
				}
				else
				{
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"" + string.Format("fff{0}1",j.ToString()) +"\" title=\"双击选择量具编号\">";
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Attributes.Add("OnDblClick","SelectMeasureID()");
				}
			}
			// A chosen measure arrives as Session["SelectMeasure"] with its name and spec, and the
			// query string clickedid names the input it belongs to; e.g. clickedid "fff21" matches
			// v=2 and overwrites row 2's measure ID, name and spec.
			string i_gx="";
			if(Session["SelectMeasure"]!=null && Request.QueryString["clickedid"]!=null)
			{
				for(v=0;v<insertRec;v++)
				{   
					i_gx="fff"+v.ToString()+"1";
					if(i_gx==Request.QueryString["clickedid"].ToString())
					{
						((TableRow)DataGridPro1.theDataGrid.Items[v]).Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\""+"text\" value=\""+HttpUtility.HtmlEncode(Session["SelectMeasure"].ToString().Trim())+"\" name=\"" + string.Format("fff{0}1",v.ToString()) +"\" title=\"双击选择量具编号\">";
						((TableRow)DataGridPro1.theDataGrid.Items[v]).Cells[2].Text=Session["MeasureName"].ToString().Trim();
						((TableRow)DataGridPro1.theDataGrid.Items[v]).Cells[2].BackColor=Color.LightBlue;
						((TableRow)DataGridPro1.theDataGrid.Items[v]).Cells[3].Text=Session["MeasureStandard"].ToString().Trim();
						((TableRow)DataGridPro1.theDataGrid.Items[v]).Cells[3].BackColor=Color.LightBlue;
						// Stops at the first match; Page_Load clears the three selection session
						// values afterwards.
						return;
					}
				}	
			}
		}

		/*------------------------------------------------------------
		 * 目的：编辑相应的工序的量具
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private void fEdit()
		{
			// Without EditArg and MaterielNumber the grid keeps its previous binding and
			// editendrow is not updated.
			if(Session["EditArg"]==null) return;
			if(Session["MaterielNumber"]==null) return;
            // Same join as ShowMeasure but keyed by Session["EditArg"] and without ORDER BY, so
            // rows come back in whatever order the database returns.
            System.Data.SqlClient.SqlDataAdapter myCommandf=new System.Data.SqlClient.SqlDataAdapter("select 工艺路线_工序量具.顺序编号,工艺路线_量具编号.量具编号,工艺路线_量具编号.量具名称,工艺路线_量具编号.量具规格 from 工艺路线_工艺文件,工艺路线_工序量具,工艺路线_量具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序量具.相关工序 and 工艺路线_工序量具.量具编号=工艺路线_量具编号.量具编号 and 工艺路线_工艺文件.工序号=@EditArg and  工艺路线_工艺文件.物料编号=@MaterielNumber",this.sqlConnection1); 
			myCommandf.SelectCommand.Parameters.Add(new SqlParameter("@EditArg",Session["EditArg"].ToString()));
			myCommandf.SelectCommand.Parameters.Add(new SqlParameter("@MaterielNumber",Session["MaterielNumber"].ToString()));
            System.Data.DataSet myDataSetf=new System.Data.DataSet(); 
			myCommandf.Fill(myDataSetf); 
            System.Data.DataView myDataViewf=new System.Data.DataView(myDataSetf.Tables[0]); 
			DataGridPro1.DataSource=myDataViewf;
			DataGridPro1.DataBind();
			// Saved to the field and to session because the next postback gets a new page
			// instance; Page_Load restores the value so EditCheck and EditinF walk exactly these
			// rows.
			editendrow=DataGridPro1.theDataGrid.Items.Count;
			Session["techedit_f_editendrow"]=editendrow;
			for(int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
				for(int k=0;k<4;k++)
				{
					// The bound cell text is decoded and then encoded so an entity already in it
					// is not encoded twice inside the value attribute; the input keeps the
					// fff{row}{col} name that EditCheck and EditinF read.
					if(k==0)   
                        ((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text))+"\" name=\"" + string.Format("fff{0}0",j.ToString()) +"\">";
					if(k==1)
					{   
                        ((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text))+"\" name=\"" + string.Format("fff{0}1",j.ToString()) +"\" title=\"双击选择量具编号\">";
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Attributes.Add("OnDblClick","SelectMeasureID()");
					}
					if(k==2 || k==3) ((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].BackColor=Color.LightBlue;
				}
		}

		/*------------------------------------------------------------
		 * 目的：获取量具名称
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private string GetName(string strs)
		{
			// Returns an empty string, not null, when the ID has no row; with several matches the
			// last one read wins.
			string returncode="";
            System.Data.SqlClient.SqlCommand mycom356=new System.Data.SqlClient.SqlCommand(); 
			mycom356.Connection=this.sqlConnection1;
			mycom356.CommandText="select 量具名称 from 工艺路线_量具编号 where 量具编号=@MeasureID "; 	
			mycom356.Parameters.Add(new SqlParameter("@MeasureID",strs));
			sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader mydr=mycom356.ExecuteReader();
			while(mydr.Read())
			{
				returncode=mydr[0].ToString();
			}
			mydr.Close();
			sqlConnection1.Close();
			return returncode;
		}

		/*------------------------------------------------------------
		 * 目的：获取量具规格
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private string GetStandard(string strs)
		{
			// Same lookup as GetName but for 量具规格, with the same empty-string result for an
			// unknown ID.
			string returncode="";
            System.Data.SqlClient.SqlCommand mycom356=new System.Data.SqlClient.SqlCommand(); 
			mycom356.Connection=this.sqlConnection1;
			mycom356.CommandText="select 量具规格 from 工艺路线_量具编号 where 量具编号=@MeasureID "; 	
			mycom356.Parameters.Add(new SqlParameter("@MeasureID",strs));
			sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader mydr=mycom356.ExecuteReader();
			while(mydr.Read())
			{
				returncode=mydr[0].ToString();
			}
			mydr.Close();
			sqlConnection1.Close();
			return returncode;
		}

		/*------------------------------------------------------------
		 * 目的：检查修改的数据
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private bool EditCheck() 
		{
			int currentrow=0;
			// Only the editendrow rows loaded by fEdit are checked; after EditinF commits,
			// editendrow is 0 and this loop checks nothing.
			for(int j=0;j<editendrow;j++)
			{
				if(Request.Form[string.Format("fff{0}0",j.ToString())]!=null)
				{
					// Digits only, as in CheckEFG, but there is no four-character limit here.
					if(Request.Form[string.Format("fff{0}0",j.ToString())].ToString().Trim().Length!=0)
					{
						for(int z=0;z<Request.Form[string.Format("fff{0}0",j.ToString())].ToString().Trim().Length;z++)
						{
							if(Request.Form[string.Format("fff{0}0",j.ToString())].ToString().Trim()[z]>'9' || Request.Form[string.Format("fff{0}0",j.ToString())].ToString().Trim()[z]<'0')
							{
								currentrow=j+1;
								JSUtil.Alert(this,"输入的("+currentrow.ToString()+")顺序号类型有误，应在0-9之间！");
								return false;
							}
						}
					}
					else continue;
				}
				// A posted but blank order field hits the continue above and skips this check; a
				// row whose order field was not posted at all still has its measure ID checked.
				if(Request.Form[string.Format("fff{0}1",j.ToString())]!=null)
				{
					if(Request.Form[string.Format("fff{0}1",j.ToString())].ToString().Trim().Length!=0)
					{
						if(!GetMeasureID(Request.Form[string.Format("fff{0}1",j.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"量具编号(在第"+j.ToString()+"行)不存在!");
							return false;
                          
						}
					}
				}
			}
			return true;
		}

		/*------------------------------------------------------------
		 * 目的：将编辑过的表数据添加到服务器上的数据库
		 * 参数：无
		 * 返回：无
		------------------------------------------------------------*/
		private void EditinF() 
		{
			if(Session["MaterielNumber"]==null) return;
            System.Data.SqlClient.SqlCommand mycom356=new System.Data.SqlClient.SqlCommand(); 
			mycom356.Connection=sqlConnection1;
			sqlConnection1.Open();
			// The delete and all inserts share this transaction on sqlConnection1, so either the
			// whole posted list replaces the stored one or nothing changes.
			SqlTransaction tran=sqlConnection1.BeginTransaction();
			mycom356.Transaction=tran;
			//删除操作
            mycom356.CommandText="delete 工艺路线_工序量具 where  相关工序=@Process " ;		
			// GetGX runs on sqlConnection2, outside this transaction, and a null result becomes an
			// empty string.
			string gxDelete=GetGX();
			if(gxDelete==null) gxDelete="";
			mycom356.Parameters.Add(new SqlParameter("@Process",gxDelete));
			try
			{
				mycom356.ExecuteNonQuery();            	
			}
			catch (Exception oSqlException) 
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+oSqlException.Message);
				tran.Rollback();
				sqlConnection1.Close();
				return;
			}
			//添加操作
			for(int j=0;j<editendrow;j++)
			{
				// Every stored row of the process has just been deleted, so a row whose order
				// field is blank is not written back and is removed by this save.
				if(Request.Form[string.Format(string.Format("fff{0}0", j.ToString()))]!=null)
				{
					if(!(Request.Form[string.Format(string.Format("fff{0}0", j.ToString()))].ToString().Trim()==""))
					{
						mycom356.CommandText="insert into 工艺路线_工序量具(顺序编号,相关工序,量具编号)  values (@OrderNumber,@Process,@MeasureID)  ";		
						string gx=GetGX();
						if(gx==null) gx="";
						// Clears the delete's @Process before it is added again along with the
						// insert's parameters.
						mycom356.Parameters.Clear();
						mycom356.Parameters.Add(new SqlParameter("@OrderNumber",Request.Form[string.Format(string.Format("fff{0}0", j.ToString()))].ToString().Trim()));
						mycom356.Parameters.Add(new SqlParameter("@Process",gx));
						mycom356.Parameters.Add(new SqlParameter("@MeasureID",Request.Form[string.Format(string.Format("fff{0}1", j.ToString()))].ToString().Trim()));
						try
						{
							mycom356.ExecuteNonQuery();
						}
						catch (Exception oSqlException) 
						{
							// The delete and inserts run in one transaction, so a failure here
							// rolls back and the old rows stay.
							JSUtil.Alert(this,"更新数据库出错，请重新再试！"+oSqlException.Message);
							tran.Rollback();
							sqlConnection1.Close();
							return;
						}
					}
				}	
			}
			// editendrow is reset in the field and in session after commit, so a later EditinF
			// call inserts no rows until fEdit loads rows again.
			tran.Commit();
			editendrow=0;
			Session["techedit_f_editendrow"]=0;
			sqlConnection1.Close();
		}
		#endregion--自定义函数
		

		#region--页面加载函数
		/*------------------------------------------------------------
		 * 目的：页面加载时，做一些初始化工作
		 * 参数：object sender:事件的产生者 
		 *      EventArgs e:传给页面的参数对象
		 * 返回：无
		------------------------------------------------------------*/
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Without a logged-in uid the request is redirected to the login page before any
            // session flag is read.
            if(Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            // Restores the row count saved by fEdit; the cast needs the stored value to be a boxed
            // int, as fEdit and EditinF store it.
            if(Session["techedit_f_editendrow"]!=null) editendrow=(int)Session["techedit_f_editendrow"];
      			if (Page.IsPostBack )
			{
				// Flags are checked in this order and each branch that runs returns, so when
				// several flags are set only the earliest acts; the "hello" and "okok" values must
				// match exactly.
				if(Session["savecontinue"]!=null && Session["savecontinue"].ToString()=="hello")
				{
					// Saves the posted add rows, then shows a fresh set of blank rows and calls
					// JSUtil.SubmitForm for the techedit_g form in parent frame frame_g.
					ADDinF();
					ShowNone();
					fAdd();
					JSUtil.SubmitForm(this,"parent.frames[\"frame_g\"].techedit_g");
					return;
				}
				else if(Session["editcontinue"]!=null && Session["editcontinue"].ToString()=="hello")
				{
					EditinF();
					ShowNone();
					JSUtil.SubmitForm(this,"parent.frames[\"frame_g\"].techedit_g");
					return;
				}

				// The flag is cleared after fEdit so the next postback falls through to the normal
				// binding below.
				if(Session["f_Edit"]!=null)
				{
					fEdit();
					Session["f_Edit"]=null;
					return;
				}

				// This binding must come before Refresh, which appends to whatever DataSource is
				// set here.
				if(Session["EditRow"]!=null) ShowMeasure();
                   else ShowNone(); 
				
                // Returns before the save checks, so a postback carrying a selection never saves.
                if(Session["SelectMeasure"]!=null)
                {
                    Refresh();
                    Session["SelectMeasure"]=null;
                    Session["MeasureName"]=null;
                    Session["MeasureStandard"]=null;
                    return;
                }

				if(Session["SaveExit"]!=null)
				{
                    // Without the EditinF flag the page is in add mode: CheckEFG validates the
                    // rows, and they are inserted only when savesave is "okok".
                    if(Session["EditinF"]==null) 
                    {
                        if(!CheckEFG()) return;
                        if(Session["savesave"]!=null && Session["savesave"].ToString()=="okok")
                        {
                            ADDinF();
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_g\"].techedit_g");
                            return;
                        }
                    }
                    else
                    {
                        // JSUtil.SubmitForm is called before EditCheck, so it is issued even when
                        // the check fails and the method returns.
                        Session.Add("EditinG","ok");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_g\"].techedit_g");

                        if(!EditCheck()) return;
                        // EditinF runs only after EditCheck passes, and the EditinF flag is
                        // cleared only on that path.
                        EditinF();
                        Session["EditinF"]=null;
                        return;
                    }
                }

				// Either flag renders theAddEditNumber blank rows; both are cleared so the next
				// plain postback goes back to the ShowMeasure or ShowNone binding.
				if(Session["f_Add"]!=null || Session["AddOKf"]!=null)
				{
					fAdd();
					Session["f_Add"]=null;
					Session["AddOKf"]=null;

					return;
				}
			}

			
		}
		#endregion--页面加载函数


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Load and Init before base.OnInit raises Init, so
		/// techedit_f_Init runs inside that base call on every request.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.techedit_f_Init);
		}
		#endregion

		private void techedit_f_Init(object sender, System.EventArgs e)
		{
			// Only the first request rebuilds the ShowFields_f list; postbacks reuse the copy kept
			// in session.
			if(!IsPostBack)
			{
				//显示列表
				Session.Remove("ShowFields_f");
				string[] eltf=new string[4];
				// Each name serves as both header and DataField, so it must equal a column name
				// selected by the queries; the cell indexes 0 to 3 used throughout this class
				// follow this order.
				eltf[0]="顺序编号";
				eltf[1]="量具编号";
				eltf[2]="量具名称";
				eltf[3]="量具规格";
				Session.Add("ShowFields_f",eltf);
			}
			
            DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			string[] eltf2=(string[])Session["ShowFields_f"];
			// Columns are added on every request, postbacks included, before Page_Load binds data;
			// if the session list is gone, no columns are added.
			for (int j=0;eltf2!=null && j<=(eltf2.GetUpperBound(0));j++)
			{
				BoundColumn gridCol=new BoundColumn();
				gridCol.HeaderText=eltf2[j];
				gridCol.DataField=eltf2[j];                
				DataGridPro1.theDataGrid.Columns.Add(gridCol);                    
			}

			DataGridPro1.bAllowSelection=false;
			// Gives the grid an empty DataView on every request, so any method that casts
			// DataSource back to a DataView has one to work with.
			ShowNone();
		}	
	}
}
