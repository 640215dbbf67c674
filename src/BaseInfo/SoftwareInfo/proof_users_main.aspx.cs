/*
 * Edits the list of 用户帐号/员工姓名 pairs kept in 系统数据_单据用户 for one 组别 and 前缀, taken from
 * Session["ArrParameter"] on the first request. The working table lives in view state as Usersdt.
 * Postbacks are driven, in priority order, by the userID input's onblur and double-click query
 * flags, a picked user in Session["ArrID_Name"], and Session["Event"]. Add_aRow and JudgeInput
 * check accounts against 基础信息_员工编号 and reject duplicates. Delete and Save write nothing to the
 * database: they hand the parameters and the selection or table to the session, then close the
 * window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Configuration;
using DataTransformService;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	///		Summary description for proof_users_main.
	/// </summary>
	public class proof_users_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// One connection per page instance, opened and closed around each query. Its connection
		/// string comes from the BrametraSqlConnectionString app setting.
		/// </summary>
		SqlConnection sqlConnection1 =new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Filled only by ShowCurrentProofUsers. users_dr is its scratch row while reading.
		/// </summary>
		DataTable users_dt = new DataTable();
		DataRow users_dr;

		/// <summary>
		/// Binds the table to the grid. When Adding is set, it turns the last grid row's first cell
		/// into a raw text input named userID whose blur and double-click post back. Adding is
		/// cleared at once, so only the bind right after an Add shows that input. Add_aRow always
		/// appends a row first, so the grid has a last item here.
		/// </summary>
		private void ShowDataGridPro(DataTable dt)
		{
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
			if((bool)ViewState["Adding"])
			{
				ViewState["Adding"] = false;

				((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[0].Text =@"<INPUT style=""FONT-SIZE: 9pt; WIDTH: 80px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff"" type=""text"" value="""" name=""userID"" onblur=""ONblur();"" ondblclick=""UserIDdbClick();"" title=""双击选择。"">";
			}
		}
		/// <summary>
		/// strParameter[0] is the group and [1] the prefix, and a null becomes an empty string. The
		/// two columns are added on each call, which works because each request builds a fresh page
		/// and so a fresh users_dt.
		/// </summary>
		private void ShowCurrentProofUsers(string[] strParameter)
		{
			SqlCommand myOldCommand=new SqlCommand();
			myOldCommand.CommandText="SELECT 用户帐号,员工姓名 FROM 系统数据_单据用户 WHERE 组别=@group  AND  前缀=@prefix";
			myOldCommand.Parameters.Add(new SqlParameter("@group",strParameter[0] ?? ""));
			myOldCommand.Parameters.Add(new SqlParameter("@prefix",strParameter[1] ?? ""));
			myOldCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader myReader= myOldCommand.ExecuteReader();
			
			users_dt.Columns.Add(new DataColumn("用户帐号",typeof(string)));
			users_dt.Columns.Add(new DataColumn("员工姓名",typeof(string)));	

			while(myReader.Read())
			{
				users_dr = users_dt.NewRow();

                users_dr[0] = myReader[0].ToString();
                users_dr[1] = myReader[1].ToString();

				users_dt.Rows.Add(users_dr);
			}
			// The table is kept in view state before binding because Add_aRow and SaveUsers_Proof
			// on later postbacks work only from this copy. FirstLoad tells the next Add_aRow that
			// the last row is not yet a posted input row.
			ViewState.Add("Usersdt",users_dt);
			myReader.Close();
			sqlConnection1.Close();

			ShowDataGridPro(users_dt);
			ViewState.Add("FirstLoad",true);

		}
		/// <summary>
		/// Works on a copy of Usersdt. Once FirstLoad is false, the last row is the input row from
		/// the previous Add, filled from the posted userID and ViewState["UserName"]. The last row
		/// is then checked: if it is empty, the method returns before Usersdt is rewritten. If the
		/// account is found and not a duplicate, the row takes the database values. If it is not
		/// found, the row is removed. A blank row is appended last. Example: rows A,B, FirstLoad
		/// true → B checked → A,B,blank. Next Add posting C → A,B,C,blank.
		/// </summary>
		private void Add_aRow()
		{
			if((bool)ViewState["Adding"])
			{
				
				DataTable myDataTable =new DataTable();
				myDataTable = ((DataTable)ViewState["Usersdt"]).Copy();			
				if(!((bool)ViewState["FirstLoad"]))
				{
					myDataTable.Rows[myDataTable.Rows.Count-1][0] = Request.Form["userID"].ToString().Trim();
					if(Request.Form["userID"].ToString().Trim() =="")
					{
                        myDataTable.Rows[myDataTable.Rows.Count - 1][1] = "";        
                    }
					else
					{
                        myDataTable.Rows[myDataTable.Rows.Count - 1][1] = (string)ViewState["UserName"];				
					}
				}
				if(myDataTable.Rows.Count >0)
				{
                    if (myDataTable.Rows[myDataTable.Rows.Count - 1][0].ToString().Trim() == "")
                    {
                        JSUtil.Alert(this, "用户帐号不可为空！");
                        myDataTable.Rows[myDataTable.Rows.Count - 1].Delete();
                        ViewState["Adding"] = false;
                        return;
                    }
                    SqlCommand myOldCommand = new SqlCommand();
                    myOldCommand.CommandText = "SELECT 用户帐号,员工姓名 FROM 基础信息_员工编号 WHERE 用户帐号=@userID";
                    myOldCommand.Parameters.Add(new SqlParameter("@userID", myDataTable.Rows[myDataTable.Rows.Count - 1][0].ToString().Trim()));
                    myOldCommand.Connection = sqlConnection1;
                    sqlConnection1.Open();
                    SqlDataReader myReader = myOldCommand.ExecuteReader();

                    if (myReader.Read())
                    {
                        // Compares against every row but the last, which is the one being checked,
                        // so a row never counts as its own duplicate.
                        for (int i = 0; i < myDataTable.Rows.Count - 1; i++)
                        {

                            if (myReader[0].ToString().Trim() == myDataTable.Rows[i][0].ToString().Trim())
                            {
                                JSUtil.Alert(this, "不能输入重复的用户帐号！");
                                myDataTable.Rows[myDataTable.Rows.Count - 1].Delete();
                                myReader.Close();
                                sqlConnection1.Close();
                                return;
                            }
                        }

                        myDataTable.Rows[myDataTable.Rows.Count - 1][0] = myReader[0].ToString().Trim();
                        myDataTable.Rows[myDataTable.Rows.Count - 1][1] = myReader[1].ToString().Trim();
                        ViewState.Add("UserName", myReader[1].ToString().Trim());
                    }
                    else
                    {
                        JSUtil.Alert(this, "此用户帐号不存在，请双击此处选择。");
                        myDataTable.Rows[myDataTable.Rows.Count - 1].Delete();
                    }
                    myReader.Close();
                    sqlConnection1.Close();
                
				}

				// The new blank row becomes the input row that ShowDataGridPro renders and that
				// the next Add or Save reads back from the form.
				DataRow myDataRow  = myDataTable.NewRow();
				myDataTable.Rows.Add(myDataRow);

				ViewState.Add("Usersdt",myDataTable);
				ShowDataGridPro(myDataTable);
				ViewState.Add("FirstLoad",false);
			}
		}

		/// <summary>
		/// Builds a comma-separated list of the 用户帐号 cell text of the selected rows, in grid order,
		/// by walking GetNextSelectedItemIndex until it returns -1. Example: rows 0 and 2 selected
		/// with u1 and u3 give "u1,u3". With no selection the session entry is removed. Either way
		/// the proof_users_top form in frame_top is submitted.
		/// </summary>
		private void DataGridEX1_OnSelectionChanged(ref DataGrid theDataGrid, bool [] arr_bSelection , int iMouseClickedRowIndex)
		{
			string strResult;
			int FirstSelection = DataGridPro1.GetFirstSelectedItemIndex();
            if (FirstSelection == -1)
            {
                Session.Remove("DataGridSelection");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].proof_users_top");
                return;			
            }

            // The column is found by header text, so it depends on the header names set in
            // proof_users_main_Init.
            int colCount = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, "用户帐号");
            strResult = ((TableRow)DataGridPro1.theDataGrid.Items[FirstSelection]).Cells[colCount].Text.Trim();

            int NextSelection = DataGridPro1.GetNextSelectedItemIndex();
            while (NextSelection != -1)
            {
                strResult = strResult + "," + ((TableRow)DataGridPro1.theDataGrid.Items[NextSelection]).Cells[colCount].Text.Trim();
                NextSelection = DataGridPro1.GetNextSelectedItemIndex();
            }

            Session.Add("DataGridSelection", strResult);
            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].proof_users_top");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Runs only on the first request that carries parameters. It seeds Adding, which
			// ShowDataGridPro and Add_aRow unbox, and copies the parameter array into view state
			// for the Event handlers on later postbacks.
			if(!IsPostBack && Session["ArrParameter"]!=null)
			{	
				ViewState.Add("Adding",false);
				ViewState.Add("ArrParaID",(string[])Session["ArrParameter"]);
				string[] strTemp	= (string[])ViewState["ArrParaID"];
				ShowCurrentProofUsers(strTemp);
			}
			
			// A blur postback from the userID input. The form action is reset so the flag is not
			// posted again, and the method returns after JudgeInput so no session event is handled
			// on this request.
			if (Request.QueryString["OnblurID"] == "true" && Request.QueryString["OndbclickID"] != "true")
			{
				JSUtil.ExecuteBlock(this,"window.document.proof_users_main.action=\"proof_users_main.aspx?OnblurID=false\";");
				JudgeInput();
				return;
			}
			else
			if (Request.QueryString["OndbclickID"] == "true")
			{
				JSUtil.ExecuteBlock(this,"window.document.proof_users_main.action=\"proof_users_main.aspx?OnblurID=false\";");
				JSUtil.ExecuteBlock(this,"window.document.proof_users_main.action=\"proof_users_main.aspx?OndbclickID=false\";");

				// A double-click postback opens the user picker instead of validating.
				SelectUser();
				return;
			}
			else
			if(Session["ArrID_Name"]!=null)
			{
				if(DataGridPro1.theDataGrid.Items.Count > 0)
				{
					for(int i=0;i<DataGridPro1.theDataGrid.Items.Count-1;i++)
					{
						if(((string[])Session["ArrID_Name"])[0] == ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim())
						{
							JSUtil.Alert(this,"不能输入重复的用户帐号！");
							((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[0].Text =@"<INPUT style=""FONT-SIZE: 9pt; WIDTH: 80px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff"" type=""text"" value="""" name=""userID"" onblur=""ONblur();"" ondblclick=""UserIDdbClick();"" title=""双击选择。"">";

							((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[1].Text ="";
							ViewState.Add("UserName","");
							Session.Remove("ArrID_Name");
							return;
						}
					}
				}
				((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[0].Text =  string.Format(@"<INPUT style=""FONT-SIZE: 9pt; WIDTH: 80px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff"" type=""text"" value=""{0}"" name=""userID"" onblur=""ONblur();"" ondblclick=""UserIDdbClick();"" title=""双击选择。"">",((string[])Session["ArrID_Name"])[0]);

				((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[1].Text = ((string[])Session["ArrID_Name"])[1];
				ViewState.Add("UserName",((string[])Session["ArrID_Name"])[1]);
				Session.Remove("ArrID_Name");
				return;
			}
			else
				if(Session["Event"]!=null)
			{

				// Each case removes Event before acting, so an event runs once. Any other value is
				// left in the session. Add sets Adding first because Add_aRow does nothing without
				// it.
				switch (Session["Event"].ToString())
				{
					case "Add": Session.Remove("Event");
						ViewState.Add("Adding",true);
						Add_aRow();
						break;
					case "ShowAll":	Session.Remove("Event");
						string[] ArrPara2	= (string[])ViewState["ArrParaID"];							
						ShowCurrentProofUsers(ArrPara2); 
						break;
					case "Delete":	Session.Remove("Event");
						string[] ArrPara	= (string[])ViewState["ArrParaID"];
						Delete_UserID(ArrPara);
						break;
					case "Save":	Session.Remove("Event");
						string[] ArrPara3	= (string[])ViewState["ArrParaID"];
						SaveUsers_Proof(ArrPara3);
						break;
					default:break;
				}
		
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.proof_users_main_Init);

		}
		#endregion

		/// <summary>
		/// Marks the third parameter item "Deleting", which needs an array of at least three items.
		/// It hands the grid selection to the session as DeleteproofparaString, sets
		/// window.returnValue to SubmitForm and closes the window.
		/// </summary>
		private void Delete_UserID(string[] arrPara)
		{
			string[] theArrayID = (string[])ViewState["ArrParaID"];
			theArrayID[2] ="Deleting";
			Session.Add("DeleteproofparameterArray",theArrayID);
			Session.Add("DeleteproofparaString",(string)Session["DataGridSelection"]);

			string strTemp = (string)Session["DeleteproofparaString"];

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		/// <summary>
		/// Copies Usersdt through the session and then settles its last row from the posted userID
		/// and the last grid row's name cell. &amp;nbsp; is the text the grid holds for an empty
		/// bound cell. If both are present, the row is rebuilt from them. If only the account is
		/// present, it is looked up, and an unknown account is alerted and sets EmptyUserID. A
		/// blank posted input just drops the row. With no input posted, the table stays unchanged.
		/// </summary>
		private void SaveUsers_Proof(string[] arrPara)
		{
			bool EmptyUserID = false;
			Session.Add("SaveProofparameter",(string[])ViewState["ArrParaID"]);
			Session.Add("SaveProof_dt",(DataTable)ViewState["Usersdt"]);

			DataTable myDataTable =new DataTable();
			myDataTable = ((DataTable)Session["SaveProof_dt"]).Copy();
			string MyUserID = myDataTable.Rows.Count>0 ? myDataTable.Rows[myDataTable.Rows.Count-1][1].ToString().Trim() : "";
			string UID = myDataTable.Rows.Count>0 ? myDataTable.Rows[0][1].ToString().Trim() : "";
			DataRow myDataRow  = myDataTable.NewRow();
			if((Request.Form["userID"] ?? "").ToString().Trim() != "" && ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[1].Text.Trim() !=@"&nbsp;" )
			{
				myDataTable.Rows[myDataTable.Rows.Count-1].Delete();
				myDataRow[0] = Request.Form["userID"].ToString().Trim();
				myDataRow[1] = ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[1].Text.Trim();
				
		
				myDataTable.Rows.Add(myDataRow);
			}
            else
                if ((Request.Form["userID"] ?? "").ToString().Trim() != "" && ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1]).Cells[1].Text.Trim() == @"&nbsp;")
                {
                    SqlCommand myOldCommand = new SqlCommand();
                    myOldCommand.CommandText = "SELECT 用户帐号,员工姓名 FROM 基础信息_员工编号 WHERE  用户帐号=@userID";
                    myOldCommand.Parameters.Add(new SqlParameter("@userID", Request.Form["userID"].ToString().Trim()));
                    myOldCommand.Connection = sqlConnection1;
                    sqlConnection1.Open();
                    SqlDataReader myReader = myOldCommand.ExecuteReader();

                    if (myReader.Read())
                    {
                        myDataTable.Rows[myDataTable.Rows.Count - 1].Delete();
                        myDataRow[0] = myReader[0].ToString().Trim();
                        myDataRow[1] = myReader[1].ToString().Trim();
                        myDataTable.Rows.Add(myDataRow);
                    }
                    else
                    {
                        JSUtil.Alert(this, "用户帐号" + HttpUtility.JavaScriptStringEncode(Request.Form["userID"].ToString().Trim()) + "不存在！");
                        EmptyUserID = true;
                        myDataTable.Rows[myDataTable.Rows.Count - 1].Delete();
                    }
                    myReader.Close();
                    sqlConnection1.Close();
                }
            else
            {
                if (Request.Form["userID"] != null)
                    myDataTable.Rows[myDataTable.Rows.Count-1].Delete();
            }
            MyUserID=myDataTable.Rows.Count>0 ? myDataTable.Rows[myDataTable.Rows.Count-1][1].ToString().Trim() : "";
			UID=myDataTable.Rows.Count>0 ? myDataTable.Rows[0][1].ToString().Trim() : "";
			
			// Cleared before the result is known, so when the account was unknown the dialog stays
			// open with neither save entry in the session.
			Session.Remove("SaveProof_dt");
			Session.Remove("SaveProofparameter");

			// Only a fully resolved table is handed on: the parameters are marked "Saving", then
			// SubmitForm is returned and the window closes.
			if(!EmptyUserID)
			{
				string[] theArrayID = (string[])ViewState["ArrParaID"];
				theArrayID[2] ="Saving";
				Session.Add("SaveProofparameter",theArrayID);
				Session.Add("SaveProof_dt",myDataTable);

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}


		}

		private void SelectUser()
		{
			JSUtil.OpenDialog(this,"select_users_dialog.aspx",380,280,"proof_users_main");
		}
		/// <summary>
		/// Validates the account typed into the input row on blur. An empty value only alerts. A
		/// found account that matches another row clears the input and the name. Otherwise the
		/// input is rewritten with the account as stored and the name cell is filled. UserName
		/// records the name, or an empty string, for Add_aRow.
		/// </summary>
		private void JudgeInput()
		{
            if (Request.Form["userID"].ToString().Trim() == "")
            {
                JSUtil.Alert(this, "用户帐号不可为空！");
                return;
            }

            SqlCommand myOldCommand = new SqlCommand();
            myOldCommand.CommandText = "SELECT 用户帐号,员工姓名 FROM 基础信息_员工编号 WHERE 用户帐号=@userID";
            myOldCommand.Parameters.Add(new SqlParameter("@userID", Request.Form["userID"].ToString().Trim()));
            myOldCommand.Connection = sqlConnection1;
            sqlConnection1.Open();
            SqlDataReader myReader = myOldCommand.ExecuteReader();

            if (myReader.Read())
            {
                if (DataGridPro1.theDataGrid.Items.Count > 0)
                {
                    for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count - 1; i++)
                    {
                        if (myReader[0].ToString().Trim() == ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim())
                        {
                            JSUtil.Alert(this, "不能输入重复的用户帐号！");
                            ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1]).Cells[0].Text = @"<INPUT style=""FONT-SIZE: 9pt; WIDTH: 80px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff"" type=""text"" value="""" name=""userID"" onblur=""ONblur();"" ondblclick=""UserIDdbClick();"" title=""双击选择。"">";
                            ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1]).Cells[1].Text = "";
                            ViewState.Add("UserName", "");
                            myReader.Close();
                            sqlConnection1.Close();
                            return;
                        }
                    }
                }

                ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1]).Cells[0].Text = @"<INPUT style=""FONT-SIZE: 9pt; WIDTH: 80px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff"" type=""text"" value=""" + myReader[0].ToString().Trim() + @""" name=""userID"" onblur=""ONblur();"" ondblclick=""UserIDdbClick();"" title=""双击选择。"">";
                ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1]).Cells[1].Text = myReader[1].ToString().Trim();
                ViewState.Add("UserName", myReader[1].ToString().Trim());
            }
            else
            {
                JSUtil.Alert(this, "此用户帐号不存在，请双击此处选择。");
                ViewState.Add("UserName", "");

            }
            myReader.Close();
            sqlConnection1.Close();
		
		}

		/// <summary>
		/// Runs on every request, so the selection handler and the two bound columns are rebuilt
		/// each time. The column order 用户帐号 then 员工姓名 is what the Cells[0] and Cells[1] accesses
		/// elsewhere rely on. The session cleanup and grid alignment happen only on the first
		/// request.
		/// </summary>
		private void proof_users_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridEX1_OnSelectionChanged);
            string[] arrColName = { "用户帐号", "员工姓名" };
			if (!IsPostBack)
			{
				System.Web.HttpContext.Current.Session.Remove("DataGridSelection");
				System.Web.HttpContext.Current.Session.Remove("AllFields");
				System.Web.HttpContext.Current.Session.Remove("ShowFields");
				System.Web.HttpContext.Current.Session.Remove("KeyField");
				System.Web.HttpContext.Current.Session.Remove("OrderField");
				System.Web.HttpContext.Current.Session.Remove("NoOrderFields");

				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			for (int i=0; i<2; i++)
			{
				BoundColumn myGridcol;
				myGridcol = new BoundColumn();
				myGridcol.HeaderText = arrColName[i];
				myGridcol.DataField  = arrColName[i];
				DataGridPro1.theDataGrid.Columns.Add( myGridcol );
			}
		}
	}
}
