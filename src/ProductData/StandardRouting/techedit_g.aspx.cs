/*
 * Manages the list of dies attached to one process step of a material's routing, driven by session
 * flags set elsewhere. Init builds four bound columns and binds a zero-row result so the grid
 * always has a schema. Page_Load then runs one action per postback, chosen by flags such as
 * savecontinue, editcontinue, g_Edit, SelectDie and SaveExit. Editable cells are raw HTML inputs
 * named ggg{row}{column}, so posted values are read from Request.Form by row index. Writes go
 * through sqlConnection1, while GetGX uses sqlConnection2 so it can run while sqlConnection1 is
 * open.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing; 
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls; 

using System.Text.RegularExpressions;   //正则表达式格式判断
using brametra.CustomControl;
namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit 的摘要说明。
	/// </summary>
	public  class techedit_g : System.Web.UI.Page
	{
		/// <summary>
		/// Columns come from techedit_g_Init, and cells of its theDataGrid items are rewritten
		/// after each bind.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1; 

		// 显示模具编号信息
		private void ShowDie()
		{
			
			// Both keys must be in session; otherwise the grid keeps whatever ShowNone bound
			// during Init.
			if( (Session["EditRow"] == null) || (Session["MaterielNumber"] == null) )
				return;
			else
			{
				// Joins process file, process-die link and die master on the process auto number
				// and die ID, filtered by process number and material. Rows are sorted by sequence
				// number so they show in saved order.
				string sqlSelectCmd = "select 工艺路线_工序模具.顺序编号,工艺路线_模具编号.模具编号,工艺路线_模具编号.模具名称,工艺路线_模具编号.模具规格 from 工艺路线_工艺文件,工艺路线_工序模具,工艺路线_模具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序模具.相关工序 and 工艺路线_工序模具.模具编号=工艺路线_模具编号.模具编号 and 工艺路线_工艺文件.工序号=@EditRow and 工艺路线_工艺文件.物料编号=@MaterielNumber order by 工艺路线_工序模具.顺序编号"; 
				System.Data.SqlClient.SqlDataAdapter sqldataadapter=new System.Data.SqlClient.SqlDataAdapter(sqlSelectCmd, sqlConnection1);
				sqldataadapter.SelectCommand.Parameters.Add(new SqlParameter("@EditRow", Session["EditRow"].ToString()));
				sqldataadapter.SelectCommand.Parameters.Add(new SqlParameter("@MaterielNumber", Session["MaterielNumber"].ToString()));
				System.Data.DataSet ds=new System.Data.DataSet();
				// Fill opens and closes sqlConnection1 itself when it is closed. The result
				// columns are unqualified names that match the DataField values set in
				// techedit_g_Init.
				sqldataadapter.Fill(ds);
				DataView stdView=new DataView(ds.Tables[0]);
				DataGridPro1.DataSource=stdView;
				this.DataGridPro1.DataBind();
			}
			sqlConnection1.Close();
		}

		//当为新增记录时，如果工序编号为空，显示的弹出对话框界面
		private void ShowNone()
		{
			// Comparing with NULL using = matches no row under standard SQL null semantics, so
			// this returns the four display columns with zero rows; gAdd appends blank rows to
			// that schema.
			string sqlSelectCmd = "select 工艺路线_工序模具.顺序编号,工艺路线_模具编号.模具编号,工艺路线_模具编号.模具名称,工艺路线_模具编号.模具规格 from 工艺路线_工艺文件,工艺路线_工序模具,工艺路线_模具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序模具.相关工序 and 工艺路线_工序模具.模具编号=工艺路线_模具编号.模具编号 and 工艺路线_工艺文件.工序号=NULL" ;
			System.Data.SqlClient.SqlDataAdapter sqldataadapter=new System.Data.SqlClient.SqlDataAdapter(sqlSelectCmd, sqlConnection1);
			System.Data.DataSet ds=new System.Data.DataSet();
			sqldataadapter.Fill(ds);
			DataView stdView=new DataView(ds.Tables[0]);
			DataGridPro1.DataSource=stdView;
			DataGridPro1.DataBind();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 增加空行
		/// </summary>
		private void gAdd()
		{
			// Starts from the zero-row result, so rows already shown are discarded and the grid
			// holds only the new blank rows.
			ShowNone();  
			DataView stdView =(DataView)DataGridPro1.DataSource ; 
			// Session theAddEditNumber sets how many blank rows are offered; with 3, rows 0 to 2
			// get inputs ggg00 through ggg21.
			for(int i=0; i<Convert.ToInt32(Session["theAddEditNumber"].ToString()); i=i+1 )
				stdView.AddNew();
			int count=stdView.Count; 
			DataGridPro1.DataSource=stdView;
			DataGridPro1.DataBind();
			string[] ShowFields=(string[])Session["ShowFields_g"]; 

			for(int j=0;j<count; j=j+1)
			{
				for(int k=0;k<4;k=k+1)
				{ 
					if(k==0)
					{   
						// Names encode row then column, e.g. row 2 gives ggg20 for the sequence
						// number and ggg21 for the die ID. ADDinG, CheckEFG and Refresh read the
						// post by these exact names.
						string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"ggg"+j.ToString()+"0\">" ;
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=a1;  
					}
					// Double-clicking the die cell calls the client function SelectDieID. The
					// chosen die comes back through Session SelectDie and the clickedid query
					// value handled in Refresh.
					if(k==1)
					{  string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"ggg"+j.ToString()+"1"+"\" "+"title=\"双击选择模具编号\""+">" ; 
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=a1;        
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Attributes.Add("OnDblClick","SelectDieID()");
					}
					// Name and specification are display-only: they are shaded, and Refresh fills
					// them from the die master once a die is known.
					if(k==2 || k==3)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].BackColor = Color.LightBlue; 
					}
				}
			} 
		}


		// 取得相关工序
        private string GetGX()
        {		
            // Stays null when no process matches; callers pass an empty string instead.
            string r0=null; 
			// Finds the auto number of the process identified by material and Session gxNumber.
			// With several matches the loop keeps the last row read.
			string sqlSelectCmd="select 自动编号 from 工艺路线_工艺文件 where 物料编号=@MaterielNumber and 工序号=@gxNumber "; 
			SqlCommand SqlCommand=new SqlCommand();
			// Uses sqlConnection2 because ADDinG and EditinG call this while sqlConnection1 is
			// open, and opening an already open SqlConnection throws.
			SqlCommand.Connection=sqlConnection2;
			SqlCommand.CommandText=sqlSelectCmd;
			SqlCommand.Parameters.Add(new SqlParameter("@MaterielNumber",Session["MaterielNumber"].ToString()));
			SqlCommand.Parameters.Add(new SqlParameter("@gxNumber",Session["gxNumber"].ToString()));
			sqlConnection2.Open();
			SqlDataReader SqlDataReader=SqlCommand.ExecuteReader();
			while(SqlDataReader.Read())
                r0=SqlDataReader[0].ToString();
			SqlDataReader.Close();
			sqlConnection2.Close();
			return r0;
		}

		// 将内容增加到数据库
		private bool ADDinG()
		{
            // Without a material nothing is inserted and false is returned.
            if (Session["MaterielNumber"] == null)
                return false; 
            SqlCommand SqlCommand=new SqlCommand();
            SqlCommand.Connection=sqlConnection1;
            // Stays open across all inserts and is closed on both the success and the failure
            // path.
            sqlConnection1.Open();
            for(int i=0;i<Convert.ToInt32(Session["theAddEditNumber"].ToString());i=i+1)
            { 
                // A row whose sequence-number input is missing or blank is skipped, so unused
                // blank rows add nothing.
                if((Request.Form["ggg"+i.ToString()+"0"]==null)||(Request.Form["ggg"+i.ToString()+"0"].ToString().Trim()==""))
                    continue;
                else
                {
                    string sqlInsertCmd="insert into 工艺路线_工序模具(顺序编号,相关工序,模具编号)  "+
								        " values (@OrderNumber,@RelatedProcess,@DieID)  "; 
                    SqlCommand.CommandText=sqlInsertCmd; 
                    // One command object serves every row, so the previous row's parameters are
                    // cleared first.
                    SqlCommand.Parameters.Clear();
                    SqlCommand.Parameters.Add(new SqlParameter("@OrderNumber",Request.Form["ggg"+i.ToString()+"0"].ToString().Trim()));
                    // Resolved again for each row; each call opens and closes sqlConnection2.
                    string gx=GetGX();
                    SqlCommand.Parameters.Add(new SqlParameter("@RelatedProcess",gx==null ? "" : gx));
                    SqlCommand.Parameters.Add(new SqlParameter("@DieID",Request.Form["ggg"+i.ToString()+"1"].ToString().Trim()));
                    // Inserts run without a transaction, so rows inserted before a failing row
                    // remain when false is returned.
                    try
                    { 
                        SqlCommand.ExecuteNonQuery();} 
                    catch(Exception ee)
                    {
                        JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message );
                        sqlConnection1.Close();
                        return false;
                    } 
                }
            }
            sqlConnection1.Close();
            return true;
		}

		//检查要增加的内容
		private bool CheckEFG()
		{
            // i starts at -1 and is pre-incremented in the loop test, so indexes 0 through
            // theAddEditNumber inclusive are checked. With 3, rows ggg0x to ggg3x are examined,
            // and fields that were not posted are skipped.
            int i=-1;
            int j=0,k=0,x=0,y=0,iXX=0;
            y=Convert.ToInt32(Session["theAddEditNumber"].ToString());
            x=0;
			while((iXX=i=i+1)<=y)
			{    
				// x stays 0, so j always equals i.
				j=x + i;
				if(Request.Form["ggg"+j.ToString()+"0"]!= null)
				{					
					if ( Request.Form["ggg"+j.ToString()+"0"].ToString().Trim() != "")
					{	     
						// Only ASCII digits pass: "12a" fails at 'a', and the message shows the
						// 1-based row j+1.
						char[] a=Request.Form["ggg"+j.ToString()+"0"].ToString().Trim().ToCharArray();
						for(int ii=0;ii<a.Length;ii=ii+1)
						{
							if( (a[ii])>'9' || (a[ii])<'0' )
							{
                                k=j+1;
								JSUtil.Alert(this,"输入的("+k.ToString()+")顺序号类型有误，应在0-9之间！");
								return false;
							}
						}   
						// An all-digit value longer than four characters, such as "12345", is
						// rejected. An empty value skips both checks.
						if(Request.Form["ggg"+j.ToString()+"0"].ToString().Trim().Length >4)
						{
                            k=j+1;
							JSUtil.Alert(this,"顺序号(在"+k.ToString()+"行)应为1-4位的一个整数！");
							return false;	
						} 
					}

					// The die ID is checked whenever it was posted and is non-blank, even if the
					// sequence number on that row is empty.
					if(Request.Form["ggg"+j.ToString()+"1"]!= null)
					{
						if ( Request.Form["ggg"+j.ToString()+"1"].ToString().Trim() != "" && !GetDieID(Request.Form["ggg"+j.ToString()+"1"].ToString().Trim()))
						{	      
                            k=j+1;
                            JSUtil.Alert(this,"所填的("+k.ToString()+"行2列)模具编号不存在！");
							return false;
						} 
					}
				}
			}
			return true; 
		}
   
		// 查看是否有此模具编号
		private bool GetDieID(string strs)
		{   
			// Tests existence only: the result is true when any die master row has this ID. It
			// opens and closes sqlConnection1, so it must not be called while that connection is
			// open.
			string sqlSelectCmd="select  模具编号  from 工艺路线_模具编号 where 模具编号=@DieID"; 
			SqlCommand SqlCommand=new SqlCommand();
			SqlCommand.Connection=sqlConnection1;
			SqlCommand.CommandText=sqlSelectCmd;
			SqlCommand.Parameters.Add(new SqlParameter("@DieID",strs));
			sqlConnection1.Open();
			SqlDataReader SqlDataReader=SqlCommand.ExecuteReader(); 
			if(SqlDataReader.Read())
			{
				SqlDataReader.Close();
				sqlConnection1.Close();
				return true;
			}
			else
			{
				SqlDataReader.Close();
				sqlConnection1.Close();
				return false;
			}
		}
   
		//将 请求内容   返回  
		private void Refresh()
		{     
			// Extends the view bound earlier in this request by ShowDie or ShowNone, so existing
			// rows come first and theAddEditNumber blank rows follow.
			DataView stdView =(DataView)DataGridPro1.DataSource ; 
			for(int i=0; i<Convert.ToInt32(Session["theAddEditNumber"].ToString()); i=i+1 )
				stdView.AddNew();
			int count=stdView.Count; 
			DataGridPro1.DataSource=stdView;
			DataGridPro1.DataBind();
			string[] ShowFields=(string[])Session["ShowFields_g"]; 

			int j;
			// Every row, including rows loaded from the database, gets its inputs rebuilt from the
			// posted form, so typed values survive the postback. Posted text is HTML-encoded into
			// the value attribute, and rows with nothing posted get an empty input.
			for(j=0;j<count; j=j+1)
			{
				//将顺序号 返回
				if(Request.Form["ggg"+j.ToString()+"0"]!= null)
				{
					if ( Request.Form["ggg"+j.ToString()+"0"].ToString().Trim() != "")
					{	      
						string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlEncode(Request.Form["ggg"+j.ToString()+"0"].ToString().Trim())+"\"   name=\"ggg"+j.ToString()+"0"+"\""+">" ;
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Text=a1;   
					} 
					else
					{
						string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" "+" name=\"ggg"+j.ToString()+"0"+"\""+">" ;
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Text=a1;   
					}
				}  
				else
				{
					string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" "+" name=\"ggg"+j.ToString()+"0"+"\""+">" ;
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Text=a1;   
				}
				//将模具编号返回
                if(Request.Form["ggg"+j.ToString()+"1"]!= null)
				{
					// When a die ID was posted, name and specification are looked up again from
					// the die master; a blank or unknown ID yields empty text.
					if ( Request.Form["ggg"+j.ToString()+"1"].ToString().Trim() != "")
					{	      
						string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlEncode(Request.Form["ggg"+j.ToString()+"1"].ToString().Trim())+"\" "+" name=\"ggg"+j.ToString()+"1"+"\" "+"title=\"双击选择模具编号\""+">" ;
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Text=a1;    
					} 
					else
					{
						string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" "+" name=\"ggg"+j.ToString()+"1"+"\" "+"title=\"双击选择模具编号\""+">" ;
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Text=a1;
					}
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Attributes.Add("OnDblClick","SelectDieID()");
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[2].BackColor = Color.LightBlue;  
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[2].Text=HttpUtility.HtmlEncode(GetName(Request.Form["ggg"+j.ToString()+"1"].ToString().Trim())) ;
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[3].BackColor = Color.LightBlue; 
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[3].Text=HttpUtility.HtmlEncode(GetStandard(Request.Form["ggg"+j.ToString()+"1"].ToString().Trim())) ;
				}  
				else
				{
					string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" "+" name=\"ggg"+j.ToString()+"1"+"\" "+"title=\"双击选择模具编号\""+">" ;
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Text=a1;  
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[1].Attributes.Add("OnDblClick","SelectDieID()");
				}
            }
            
			// After a pick in the dialog, the row whose die input name equals the clickedid query
			// value (ggg21 means row 2) takes Session SelectDie, DieName and DieStandard. Other
			// rows keep their posted values.
			int qqq=0;
            string ddd="";
			if(Session["SelectDie"] != null)
			{
				if(Request.QueryString["clickedid"]!= null)
				{
					for(qqq=0;qqq<count;qqq=qqq+1)
					{ 
						ddd="ggg"+qqq.ToString()+"1";
						if(ddd==Request.QueryString["clickedid"].ToString())
						{    
							string aa1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlEncode(Session["SelectDie"].ToString().Trim())+"\" "+" name=\"ggg"+qqq.ToString()+"1"+"\" "+"title=\"双击选择模具编号\""+">" ;
							((TableRow)DataGridPro1.theDataGrid.Items[qqq]).Cells[1].Text=aa1;              
							((TableRow)DataGridPro1.theDataGrid.Items[qqq]).Cells[2].Text=HttpUtility.HtmlEncode(Session["DieName"].ToString().Trim());
							((TableRow)DataGridPro1.theDataGrid.Items[qqq]).Cells[2].BackColor = Color.LightBlue; 
							((TableRow)DataGridPro1.theDataGrid.Items[qqq]).Cells[3].Text=HttpUtility.HtmlEncode(Session["DieStandard"].ToString().Trim()); 
							((TableRow)DataGridPro1.theDataGrid.Items[qqq]).Cells[3].BackColor = Color.LightBlue; 
							// Input names are unique per row, so at most one row can match.
							break;
						}
					}
				} 
			} 
		}

		// 填写编辑框
		private void gEdit()
		{
			// Loads the saved dies of the process named by Session EditArg. Without EditArg or
			// MaterielNumber the grid stays as bound before.
			if(Session["EditArg"] == null)
				return;
			else
			{
				if(Session["MaterielNumber"] == null)
					return;
				else
				{
					string sqlSelectCmd="select 工艺路线_工序模具.顺序编号,工艺路线_模具编号.模具编号,工艺路线_模具编号.模具名称,工艺路线_模具编号.模具规格 from 工艺路线_工艺文件,工艺路线_工序模具,工艺路线_模具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序模具.相关工序 and 工艺路线_工序模具.模具编号=工艺路线_模具编号.模具编号 and 工艺路线_工艺文件.工序号=@EditArg and  工艺路线_工艺文件.物料编号=@MaterielNumber"; 
					System.Data.SqlClient.SqlDataAdapter sqldataadapter=new System.Data.SqlClient.SqlDataAdapter(sqlSelectCmd, sqlConnection1);
					sqldataadapter.SelectCommand.Parameters.Add(new SqlParameter("@EditArg", Session["EditArg"].ToString()));
					sqldataadapter.SelectCommand.Parameters.Add(new SqlParameter("@MaterielNumber", Session["MaterielNumber"].ToString()));
					System.Data.DataSet ds=new System.Data.DataSet();
					sqldataadapter.Fill(ds);
					DataView stdView=new DataView(ds.Tables[0]);
					DataGridPro1.DataSource=stdView;
					this.DataGridPro1.DataBind();

					// The loaded row count is stored so that, on the next postback, EditCheck and
					// EditinG read exactly these rows.
					Session["techedit_g_editendrow"]=DataGridPro1.theDataGrid.Items.Count; 
					for(int j=0;j<DataGridPro1.theDataGrid.Items.Count; j=j+1)
					{
						for(int k=0;k<4;k=k+1)
						{ 
							if(k==0)
							{
								string aa=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text;
								// An empty bound cell reads back as the &nbsp; placeholder, which
								// becomes an empty input value; other text is HTML-encoded into
								// the attribute.
								string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+(aa=="&nbsp;" ? "" : HttpUtility.HtmlEncode(aa))+"\" name=\"ggg"+j.ToString()+"0"+"\""+">" ;
								((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=a1;  
							}
							if(k==1)
							{
								string aa=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text;
								string a1="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+(aa=="&nbsp;" ? "" : HttpUtility.HtmlEncode(aa))+"\" name=\"ggg"+j.ToString()+"1"+"\" "+"title=\"双击选择模具编号\""+">" ;
								((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Text=a1;    
								((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].Attributes.Add("OnDblClick","SelectDieID()");
							}
							if(k==2 || k==3)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[k].BackColor = Color.LightBlue;  
							}
						}
					} 
				}
       
			}
		}
  
		// 修改项目正确性检查
		private bool EditCheck()
		{
            int i=0;
            // Row count comes from the last gEdit; when none is recorded nothing is checked and
            // true is returned.
            int rows=Session["techedit_g_editendrow"]==null ? 0 : Convert.ToInt32(Session["techedit_g_editendrow"]);
            for(int j=0; j<rows ;j=j+1)
			{	 
				if(Request.Form["ggg"+j.ToString()+"0"]!= null)
				{
					// A posted but blank sequence number skips the row, including its die check,
					// matching EditinG, which drops such rows.
					if ( Request.Form["ggg"+j.ToString()+"0"].ToString().Trim() != "")
					{	     
						char[] a=Request.Form["ggg"+j.ToString()+"0"].ToString().Trim().ToCharArray();
						for(int jj=0;jj<a.Length;jj=jj+1)
						{
							// Same digits-only rule as CheckEFG; the four-character limit is
							// applied only there.
							if( (a[jj])>'9' || (a[jj])<'0' )
							{           
                                i=j+1;
								JSUtil.Alert(this,"输入的("+i.ToString()+")顺序号类型有误，应在0-9之间！"); 
								return false;
							}
						} 
					} 
					else
						continue;
                }

				// A non-blank die ID missing from the die master stops the check and reports the
				// 1-based row.
				if(Request.Form["ggg"+j.ToString()+"1"]!= null && Request.Form["ggg"+j.ToString()+"1"].ToString().Trim()!= "" && !GetDieID(Request.Form["ggg"+j.ToString()+"1"].ToString().Trim()))
				{ 
					JSUtil.Alert(this,"模具编号(在第"+(j+1).ToString()+"行)不存在!");
					return false;
				} 

			}
			return true;
		}
     
		// 读求模具名称
		private string GetName(string strs)
		{   
			// Empty when the die ID is not found; with several matches the last row read wins.
			string r0="";	
			string sqlSelectCmd="select 模具名称 from 工艺路线_模具编号 where 模具编号=@DieID ";
			SqlCommand SqlCommand=new SqlCommand();
			SqlCommand.Connection=sqlConnection1;
			SqlCommand.CommandText=sqlSelectCmd;
			SqlCommand.Parameters.Add(new SqlParameter("@DieID",strs));
			sqlConnection1.Open();
			SqlDataReader SqlDataReader=SqlCommand.ExecuteReader(); 
			while(SqlDataReader.Read())
			{
                r0=SqlDataReader[0].ToString();
			}
			SqlDataReader.Close();
			sqlConnection1.Close();
			return r0;
		}
     
		// 读求模具规格
		private string GetStandard(string strs)
		{         
			// Same lookup as GetName, but it returns the specification column.
			string r0="";	
			string sqlSelectCmd="select 模具规格 from 工艺路线_模具编号 where 模具编号=@DieID ";
			SqlCommand SqlCommand=new SqlCommand();
			SqlCommand.Connection=sqlConnection1;
			SqlCommand.CommandText=sqlSelectCmd;
			SqlCommand.Parameters.Add(new SqlParameter("@DieID",strs));
			sqlConnection1.Open();
			SqlDataReader SqlDataReader=SqlCommand.ExecuteReader(); 
			while(SqlDataReader.Read())
			{
                r0=SqlDataReader[0].ToString();
			}
			SqlDataReader.Close();
			sqlConnection1.Close();
			return r0;
		}
     
		// 将修改内容更新到数据库
		private void EditinG()
		{    
			// Replaces the whole die list of the process: its link rows are deleted, then each
			// posted row with a sequence number is inserted, all in one transaction.
			if(Session["MaterielNumber"] == null)
				return; 
 
			SqlCommand SqlCommand=new SqlCommand();
			SqlCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			string sqlUpdateCmd= "delete 工艺路线_工序模具 where  相关工序=@RelatedProcess ";  
			SqlCommand.CommandText=sqlUpdateCmd; 
			// Resolved before the transaction starts. GetGX runs on sqlConnection2, so it is
			// outside the transaction.
			string gx0=GetGX();
			SqlCommand.Parameters.Add(new SqlParameter("@RelatedProcess",gx0==null ? "" : gx0));
			// The command keeps this transaction for the later inserts, so a failing insert also
			// rolls back the delete and the old list remains.
			SqlTransaction tran=sqlConnection1.BeginTransaction();
			SqlCommand.Transaction=tran;
			try
			{ 
				SqlCommand.ExecuteNonQuery();} 
			catch(Exception ee)
			{ 
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message); 
				tran.Rollback();
				sqlConnection1.Close();
				return;
			} 
			// Only the first techedit_g_editendrow rows, as counted by gEdit, are read from the
			// form.
			int rows=Session["techedit_g_editendrow"]==null ? 0 : Convert.ToInt32(Session["techedit_g_editendrow"]);
			for(int ee=0;ee<rows;ee=ee+1)
			{ 
				if(Request.Form["ggg"+ee.ToString()+"0"]==null || Request.Form["ggg"+ee.ToString()+"0"].ToString().Trim()=="")
					continue;
				else
				{  
					sqlUpdateCmd="insert into 工艺路线_工序模具(顺序编号,相关工序,模具编号)  "+
						" values (@OrderNumber,@RelatedProcess,@DieID)  ";  
					SqlCommand.CommandText=sqlUpdateCmd; 
					SqlCommand.Parameters.Clear();
					SqlCommand.Parameters.Add(new SqlParameter("@OrderNumber",Request.Form["ggg"+ee.ToString()+"0"].ToString().Trim()));
					string gx=GetGX();
					SqlCommand.Parameters.Add(new SqlParameter("@RelatedProcess",gx==null ? "" : gx));
					SqlCommand.Parameters.Add(new SqlParameter("@DieID",Request.Form["ggg"+ee.ToString()+"1"].ToString().Trim()));
					try
					{   
						SqlCommand.ExecuteNonQuery();} 
					catch(Exception ee1)
					{
						JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee1.Message); 
						tran.Rollback();
						sqlConnection1.Close();
						return;
					}
				} 
			}
			tran.Commit();
			// Reset after commit, so EditCheck and EditinG read no rows until gEdit records a new
			// count.
			Session["techedit_g_editendrow"]=0; 
			sqlConnection1.Close(); 
		}
		#region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // base.OnInit raises the Init event, so InitializeComponent must run first or
            // techedit_g_Init would not be subscribed in time.
            base.OnInit(e);
        }
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.techedit_g_Init); 
		}
		#endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Both connections use the same configured string; sqlConnection1 serves every read and
        /// write except GetGX, which alone uses sqlConnection2.
        /// </summary>
        System.Data.SqlClient.SqlConnection sqlConnection1 =
            new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        System.Data.SqlClient.SqlConnection sqlConnection2 =
            new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        #endregion


		/// <summary>
		/// Only postbacks do work; other requests just show what Init bound. Each flag below is
		/// cleared once handled, so it acts on a single postback.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
    
			if(Session["uid"] == null||Session["uid"].ToString()=="")
			{
				// Requests without a logged-in uid are sent to the login page, and Response.End
				// stops the rest of the page.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			else
			{
				if(IsPostBack)
				{   
					if(Session["savecontinue"] != null && Session["savecontinue"].ToString()=="hello")
					{ 
						// Save-and-continue inserts the posted rows and shows fresh blank rows. It
						// then submits form techedit_d in the parent window's frame_d.
						ADDinG();
 	 
						ShowNone();
						gAdd();
						Session["savecontinue"]=null;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d"); 
					} 
					else if(Session["editcontinue"] != null && Session["editcontinue"].ToString()=="hello")
					{ 
						// Edit-and-continue rewrites the process's die list, then shows an empty
						// grid.
						EditinG();
						
						ShowNone();
						Session["editcontinue"]=null;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d"); 
					} 
					else if(Session["g_Edit"] != null )
					{ 
						gEdit();
						Session["g_Edit"]=null; 
					}
					else
					{
						// The default path rebinds the current list so Refresh and gAdd have a
						// view to extend.
						if(Session["EditRow"] != null)
						{
							ShowDie();   
						}
						else
						{
							ShowNone(); 
						}
						//处理 选中模具编号后的 放回结果
						if(Session["SelectDie"] != null)
						{
							// A die chosen in the dialog is merged into the rows and the one-shot
							// selection values are cleared; nothing is saved or added on this
							// postback.
							Refresh();
							Session["SelectDie"]=null;
							Session["DieName"]=null;
							Session["DieStandard"]=null;
							return;
						}

						else if(Session["SaveExit"] != null )
						{
							// Without EditinG, the rows are new: CheckEFG validates them, and they
							// are inserted only when savesave is okok. Otherwise they are edits,
							// checked by EditCheck and written by EditinG.
							if(Session["EditinG"] == null)
							{
								if(!CheckEFG())
									return; 
								else
								{
									if(Session["savesave"] != null && Session["savesave"].ToString()=="okok")
									{
										ADDinG(); 
										JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d");
										return;
									}
								}
							} 
							else
							{
								// SaveExit is cleared and the frame form submitted before
								// validation, so both happen even when EditCheck fails.
								Session["SaveExit"]=null;
								JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d");
								if(!EditCheck())
									return;
								else
								{ 
									EditinG();
									Session["EditinG"]=null; 
									return;
								}
							}

						}
						  //新添加了 工序信息的处理
						if(Session["g_Add"] != null || Session["AddOKg"] != null)
						{
							// Replaces the grid with theAddEditNumber blank rows when either add
							// flag is set, then clears both flags.
							gAdd();
							Session["g_Add"]=null;
							Session["AddOKg"]=null;
						}
					}  
				}
			}
		}

		/// <summary>
		/// Runs on every request, postbacks included, adding the bound columns in code each time
		/// from the array saved in session on the first request.
		/// </summary>
		private void techedit_g_Init(object sender, System.EventArgs e)
		{
          
			//Creates the columns
			BoundColumn objBoundColumn;				

			// Flags the ShowFields variable in order to create the columns only once.
			if(!IsPostBack){ 
				Session.Remove("ShowFields_g");
				// Each name is both header and DataField, so it must equal a column name returned
				// by the SELECTs.
				string[] y={"顺序编号","模具编号","模具名称","模具规格"};
				Session.Add("ShowFields_g",y); 
			} 

			// Sets to Client side grid alignment.
			DataGridPro1.Align = DataGridPro.GridAlign.Full;

			//Creates dynamic columns; 
			string[] ShowFields=(string[])Session["ShowFields_g"];
			// Creates four columns, indexes 0 to 3, which the cell loops elsewhere address by k.
			for (int i=0;i <= ShowFields.GetUpperBound(0); i++)
			{
				objBoundColumn = new BoundColumn();
				objBoundColumn.HeaderText=ShowFields[i];
				objBoundColumn.DataField=ShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(objBoundColumn);
			} 
          
			DataGridPro1.bAllowSelection = false;  
			// Binds the zero-row result so every request, including non-postbacks where Load does
			// nothing, starts with a bound grid.
			ShowNone();  
		}
	}
}
