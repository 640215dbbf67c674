/*
 * Shows the editable line grid of the son2 frame set. A DataTable handed in through Session is
 * bound to DataGridPro1, and in edit mode grid columns 1–3 are re-rendered as text inputs named
 * "Name{row}Row{col}". Between posts the table lives in ViewState. Commands arrive in
 * Session["Event"], which the toolbar frame writes before submitting this page's form. Each
 * command rebuilds the table from the posted inputs or a cell name, then calls DataGridShow and
 * then edit_DataGrid; that order matters because binding recreates the grid items. Session["Flag"]
 * tells the header page when editing starts and ends.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_main_B_son2_b 的摘要说明。
	/// </summary>
	public class editrole_main_B_son2_b : System.Web.UI.Page
	{
		/// <summary>
		/// Posted back holding the name of a cell input, such as "Name2Row3". Insert_into_TextBox
		/// and btnCutrow use it to find their target row.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Working copy of the lines. Each handler reloads it from ViewState["DTable"] because page
		/// fields do not survive between requests.
		/// </summary>
		protected System.Data.DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否登录
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// A db=true request writes the query's txtdb value into the cell named by Hidden1.
			// Both scripts rewrite the form action, and the second leaves db=false so the next
			// ordinary post is not handled the same way.
			if (Request.QueryString["db"] == "true")
			{
				Insert_into_TextBox(Request.QueryString["txtdb"],this.Hidden1.Value.ToString());
				JSUtil.ExecuteBlock(this, "window.document.editrole_main_B_son2_b.action='editrole_main_B_son2_b.aspx?bl=false';");
				JSUtil.ExecuteBlock(this, "window.document.editrole_main_B_son2_b.action='editrole_main_B_son2_b.aspx?db=false';");
			}

			// numberofButton arrives only on the first load. It is moved into ViewState so later
			// posts still know which button's table is being edited, and it is removed from
			// Session so those posts fall through to the event branch.
			if (Session["numberofButton"] != null) 
			{
				string [] numberofButton = (string [])Session["numberofButton"];
				this.ViewState.Add("numberofButton",numberofButton);
				Session.Remove("numberofButton");

				// A table saved earlier under "newDTable" + element 0 + "6" takes precedence over
				// the DTable_Button hand-off, so reopening shows the saved values, already in edit
				// mode.
				if(Session["newDTable"+numberofButton[0].ToString()+"6"] != null)
				{
					this.ViewState["Editing"]="ON";
					DTable = (DataTable)Session["newDTable"+numberofButton[0].ToString()+"6"];
					this.ViewState["DTable"] =((DataTable)Session["newDTable"+numberofButton[0].ToString()+"6"]);
					DataGridShow(DTable);
					edit_DataGrid(DTable);
				}
				else
				{
					DataGrid_Init(numberofButton);
				}
			}
			else
			{
				// Each command is removed from Session at once so a reload does not repeat it.
				// Every command except btnExit is ignored unless edit mode is ON.
				if (Session["Event"] != null)
				{
					switch(Session["Event"].ToString())
					{
						case "btnAddrow":
							Session.Remove("Event");
							if(this.ViewState["Editing"] != null && this.ViewState["Editing"].ToString()=="ON")
							{
								btnAddrow();
							}
							break;
						case "btnCutrow":
							Session.Remove("Event");
							if(this.ViewState["Editing"] != null && this.ViewState["Editing"].ToString()=="ON")
							{
								btnCutrow(this.Hidden1.Value);
								this.Hidden1.Value = "";
							}
							break;
						case "btnYes":
							Session.Remove("Event");
							if(this.ViewState["Editing"] != null && this.ViewState["Editing"].ToString()=="ON")
							{
								Save_Table();

							}
							break;
						case "btnExit":
							Session.Remove("Event");
							Session.Add("Flag","Edit_end");
							this.ViewState.Remove("Editing");
							// Dropping the saved copy means the next open starts again from the
							// DTable_Button hand-off.
							if(Session["newDTable"+((string [])this.ViewState["numberofButton"])[0].ToString()+"6"] != null)
								Session.Remove("newDTable"+((string [])this.ViewState["numberofButton"])[0].ToString()+"6");
							this.ViewState.Remove("numberofButton");
							JSUtil.CloseWindow(this);
							break;
						default:
							break;
					}
				}
			}



		}

		/// <summary>
		/// Matching depends only on the row number and suffix in cellName: "Name2Row3" selects row
		/// 2's 备注. The grid is rebound and the method returns at the first match. A name that
		/// matches nothing changes nothing.
		/// </summary>
		private void Insert_into_TextBox(string cellValue,string cellName)
		{
			DTable = (DataTable)this.ViewState["DTable"];
			for(int GInt_for1=0;GInt_for1<DTable.Rows.Count;GInt_for1++)
			{
				for(int GInt_for2=0;GInt_for2<DTable.Columns.Count;GInt_for2++)
				{
					if(("Name"+GInt_for1.ToString()+"Row1")==cellName)
					{
						DTable.Rows[GInt_for1]["行序"] =cellValue;
						DataGridShow(DTable);
						edit_DataGrid(DTable);
						return ;
					}
					else if(("Name"+GInt_for1.ToString()+"Row2")==cellName)
					{
						DTable.Rows[GInt_for1]["标题"] =cellValue;
						DataGridShow(DTable);
						edit_DataGrid(DTable);
						return ;
					}
					else if(("Name"+GInt_for1.ToString()+"Row3")==cellName)
					{
						DTable.Rows[GInt_for1]["备注"] =cellValue;
						DataGridShow(DTable);
						edit_DataGrid(DTable);
						return ;
					}
				}
			}
		}

		private void Save_Table()
		{
			// Only a button whose element 1 is "6" saves. For any other button the window stays
			// open and Session is left untouched.
			if(((string [])this.ViewState["numberofButton"])[1].ToString()=="6")
			{
				DTable= (DataTable)this.ViewState["DTable"];
				// Values are read from the posted inputs, one per grid item, so item indexes must
				// still line up with the table rows.
				for(int GInt_i=0;GInt_i<this.DataGridPro1.theDataGrid.Items.Count;GInt_i++)
				{
					DTable.Rows[GInt_i]["行序"] = Request.Form["Name"+GInt_i.ToString()+"Row1"].ToString();
					DTable.Rows[GInt_i]["标题"] = Request.Form["Name"+GInt_i.ToString()+"Row2"].ToString();
					DTable.Rows[GInt_i]["备注"] = Request.Form["Name"+GInt_i.ToString()+"Row3"].ToString();
				}
				// This key is the one Page_Load checks first, so the next open of this button
				// shows these values.
				Session.Add("newDTable"+((string [])this.ViewState["numberofButton"])[0].ToString()+"6",(DataTable)DTable);
				JSUtil.CloseWindow(this);	
			}
		}

		/// <summary>
		/// Must run after DataGridShow, because DataBind recreates the items. Only grid columns 1–3
		/// become inputs, filled from DTable at the same column index, so the table's column order
		/// must match the grid's. Column 0 keeps its bound text, and values are HTML-encoded into
		/// the value attribute.
		/// </summary>
		private void edit_DataGrid(DataTable DTable)
		{
			string TextName="";
			int RowCount=DataGridPro1.theDataGrid.Items.Count;
			int ColCount=DataGridPro1.theDataGrid.Columns.Count;
			for(int GInt_i=0;GInt_i<RowCount;GInt_i++)
				for(int GInt_j=0;GInt_j<ColCount;GInt_j++)
					if(GInt_j==1||GInt_j==2||GInt_j==3)
					{
						TextName="Name" + GInt_i.ToString() + "Row" + GInt_j.ToString();
						DataGridPro1.theDataGrid.Items[GInt_i].Cells[GInt_j].Style.Add("TEXT-ALIGN", "center");
						DataGridPro1.theDataGrid.Items[GInt_i].Cells[GInt_j].BackColor = System.Drawing.Color.LightBlue ;
						if(DTable.Rows[GInt_i][GInt_j].ToString()!=null)
							DataGridPro1.theDataGrid.Items[GInt_i].Cells[GInt_j].Text = System.String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\" onchange=\"Chang('{2}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >",
																																							   TextName,HttpUtility.HtmlEncode(DTable.Rows[GInt_i][GInt_j].ToString()),
																																							   TextName,TextName);
						else
							DataGridPro1.theDataGrid.Items[GInt_i].Cells[GInt_j].Text = String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\" onchange=\"Chang('{2}',this)\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",
																																						TextName,0,TextName,TextName);
					}
		}

		/// <summary>
		/// A table with fewer than two rows is left alone, so the last row can never be cut. The
		/// row is found by the same Name{row}Row{col} scheme that Insert_into_TextBox uses.
		/// </summary>
		private void btnCutrow(string cellName)
		{
			DTable= (DataTable)this.ViewState["DTable"];
			if(DTable.Rows.Count <2)
				return;
			for(int GInt_for2=0;GInt_for2<DTable.Rows.Count;GInt_for2++)
			{
				string rowOrderCellName="Name"+GInt_for2.ToString()+"Row1";
				string titleCellName="Name"+GInt_for2.ToString()+"Row2";
				string remarkCellName="Name"+GInt_for2.ToString()+"Row3";
				if(rowOrderCellName==cellName||titleCellName==cellName||remarkCellName==cellName)
				{
					DTable.Rows.RemoveAt(GInt_for2);
					DataGridShow(DTable);
					edit_DataGrid(DTable);
				}
			}
		}

		private void btnAddrow()
		{			
			DTable= (DataTable)this.ViewState["DTable"];
			if(DTable!=null)
			{
				// Posted edits are copied back first, or the rebind would lose them. A blank 行序
				// gets its one-based position, so row 0 becomes 1.
				for(int GInt_for1=0;GInt_for1<DataGridPro1.theDataGrid.Items.Count;GInt_for1++)
				{
					if(Request.Form["Name"+GInt_for1.ToString()+"Row1"].ToString()=="")
						DTable.Rows[GInt_for1]["行序"] =GInt_for1+1;
					else
						DTable.Rows[GInt_for1]["行序"] =Request.Form["Name"+GInt_for1.ToString()+"Row1"].ToString();
					DTable.Rows[GInt_for1]["标题"] = Request.Form["Name"+GInt_for1.ToString()+"Row2"].ToString();
					DTable.Rows[GInt_for1]["备注"] = Request.Form["Name"+GInt_for1.ToString()+"Row3"].ToString();
				}
			}

			ViewState.Add("old_rows", DTable.Rows.Count);
			// The new row's column 0 gets its zero-based index. With three rows already present,
			// the added fourth row gets 3, which matches the 行号 numbering in DataGrid_Init.
			DTable.Rows.Add(DTable.NewRow());
			int strRowCount = DTable.Rows.Count;
			DTable.Rows[strRowCount - 1][0] = strRowCount - 1;
			DataGridShow(DTable);
			edit_DataGrid(DTable);
		}

		private void DataGrid_Init(string [] numberofButton)
		{
			// The DTable_Button hand-off is read once, moved into ViewState and removed from
			// Session.
			if(Session["DTable_Button"+numberofButton[0]+"" +numberofButton[1]+""]!=null)
			{
				DTable =(DataTable)Session["DTable_Button"+numberofButton[0]+""+numberofButton[1]+""];
				this.ViewState.Add("DTable",(DataTable)DTable);
				Session.Remove("DTable_Button"+numberofButton[0]+""+numberofButton[1]+"");
			}

			// 行号 is renumbered 0, 1, 2, … in row order.
			for(int GInt_for0=0;GInt_for0<DTable.Rows.Count;GInt_for0++)
				DTable.Rows[GInt_for0]["行号"]=GInt_for0.ToString();
			DataGridShow(DTable);
			// When element 5 is "ON", the page enters edit mode. The Flag tells the header page to
			// unlock its field, and submitting that frame's form makes it read the Flag.
			if(numberofButton[5].ToString()=="ON")
			{
				this.ViewState.Add("Editing","ON");
				edit_DataGrid(DTable);
				Session.Add("Flag","Edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son2_m'].editrole_main_B_son2_m");
			}

		}

		private void DataGridShow(DataTable DT) 
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		override protected void OnInit(EventArgs e) 
		{
			// InitializeComponent runs before base.OnInit so the Init handler is attached before
			// the Init event is raised.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent() 
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editrole_main_B_son2_b_Init);
			
		}

		/// <summary>
		/// Adds the four bound columns on every request, during Init and before any binding. Their
		/// order fixes the indexes edit_DataGrid relies on: 0 行号, 1 行序, 2 标题, 3 备注.
		/// </summary>
		private void editrole_main_B_son2_b_Init(object sender, System.EventArgs e)
		{
			BoundColumn boundColumn;
			string[] strArray={"行号","行序","标题","备注"};
			foreach (string s in strArray)
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = s;
				boundColumn.DataField = s;
				if (s == "行号")
				{
					boundColumn.HeaderStyle.CssClass="MustFillItem";
				}
				
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}			
		}

		
	}
}
