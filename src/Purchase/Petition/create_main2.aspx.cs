/*
 * Shows and edits the detail rows of a purchase requisition in a DataGridPro grid, a page inside a
 * frameset whose other frames send it commands through Session keys. Every editable cell is
 * rewritten as raw HTML input markup named yyy{row}{column}, and each postback reads those inputs
 * back from Request.Form to rebuild the grid, validate a single field or insert rows. Page_Load
 * dispatches on Session["Event"], and ViewState holds the add/edit mode, the selected row index
 * and the row-number counter used during binding. All database helpers share one connection field,
 * and each opens and closes it around its own query. create_main2_Init must build the nine bound
 * columns before any binding, because every other method addresses cells by index 0 to 8.
 */
namespace brametra.Purchase.Petition
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra;
	using System.Data.Sql;


	/// <summary>
	///		Main2 的摘要说明。
	/// </summary>
	public class create_main2 : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control declared in the page markup. Its columns are not in the markup:
		/// create_main2_Init adds them on every request.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection shared by every helper. Each helper opens it and closes it again before
		/// returning, so no helper may be called while another holds it open: SqlConnection.Open
		/// throws if the connection is already open.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		/// <summary>
		/// Binds the grid to detail rows whose order-number column is NULL, joined to the material
		/// master for the name. Page_Load and other frames use it as the reset view.
		/// </summary>
		private void ShowNone()
		{
			SqlDataReader strs;
			SqlCommand cmd;


			cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;

			// The select list order and aliases match the nine DataField names set in
			// create_main2_Init. The inner join drops any detail row whose material code has no
			// master row.
			cmd.CommandText="select 行号,采购进货_请购子表.物料编号,物料名称,单位,请购数量,需求日期,原因码,状态,备注 from 采购进货_请购子表,物料档案_基本档案 where 物料档案_基本档案.物料编号=采购进货_请购子表.物料编号 and 请购单号 IS NULL";

			this.sqlConnection1.Open();
			// The grid binds straight from the open reader, so the reader and the connection may
			// only be closed after DataBind has consumed it.
			strs = cmd.ExecuteReader();
			DataGridPro1.DataSource = strs;
			DataGridPro1.DataBind();
			strs.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// Same query as ShowNone, but limited to one order number passed as a parameter and sorted
		/// by row number ascending. Used to show a saved order read-only.
		/// </summary>
		private void ShowChild(string strs1)
		{
			SqlDataReader strs;
			SqlCommand cmd;


			cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;

			cmd.CommandText="select 行号,采购进货_请购子表.物料编号,物料名称,单位,请购数量,需求日期,原因码,状态,备注 from 采购进货_请购子表,物料档案_基本档案 where 物料档案_基本档案.物料编号=采购进货_请购子表.物料编号 and 请购单号=@stocknum order by 行号 ASC ";
			cmd.Parameters.AddWithValue("@stocknum",strs1);

			this.sqlConnection1.Open();
			strs = cmd.ExecuteReader();
			DataGridPro1.DataSource = strs;
			DataGridPro1.DataBind();
			strs.Close();
			this.sqlConnection1.Close();
		}


		/// <summary>
		/// Existence test only. Returns true when the trimmed code matches a row in the material
		/// master. Blur validation in DblClickorBlur uses it before it fetches the name and unit.
		/// </summary>
		private bool HaveMateriel(string thestrs)
		{
			bool bo=false;
            SqlCommand cmd = new SqlCommand();
			cmd.Connection=this.sqlConnection1;

			cmd.CommandText="select 物料编号 from 物料档案_基本档案 where 物料编号=@id ";
			cmd.Parameters.AddWithValue("@id",thestrs.Trim());

			this.sqlConnection1.Open();
			SqlDataReader strs = cmd.ExecuteReader();
			
			if(strs.Read())
			{
				bo=true;
			}
			strs.Close();
			this.sqlConnection1.Close();

			return(bo);
		}

		
		/// <summary>
		/// Builds the extra column names and SQL literal values that SaveChild appends to its
		/// INSERT. Both strings grow in step and each piece starts with a comma. Example: ratio
		/// "2", empty buyer and no control row give field1 ",采购库存比,采购员" and value1 ",'2',NULL".
		/// </summary>
		private void GetMaterielArchivesInfo(string thestrs,ref string field1,ref string value1)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			// A single @id parameter serves all three queries, because only CommandText changes
			// between the executions.
			cmd.Parameters.AddWithValue("@id",thestrs.Trim());

			this.sqlConnection1.Open();

    		// When no row is found, neither a name nor a value is appended, so the INSERT leaves
    		// this column out entirely.
    		cmd.CommandText="select 采购库存比 from 物料档案_数量档案 where 物料编号=@id ";
			SqlDataReader r=cmd.ExecuteReader();
			if(r.Read())
			{
				field1+=",采购库存比";
				if(r[0].ToString()!="")
				{
					// Single quotes are doubled so the value stays inside its SQL string literal.
					// This is needed because these values are spliced into the command text rather
					// than passed as parameters.
					value1+=",'"+r[0].ToString().Replace("'","''")+"'";
				}
				else
				{
					value1+=",NULL";
				}
			}
    		r.Close();

			cmd.CommandText="select 采购员 from 物料档案_基本档案 where 物料编号=@id ";
			r=cmd.ExecuteReader();
			if(r.Read())
			{
				field1+=",采购员";
				if(r[0].ToString()!="")
				{
					value1+=",'"+r[0].ToString().Replace("'","''")+"'";
				}
				else
				{
					value1+=",NULL";
				}
			}
    		r.Close();
			
			// The three supplier columns come from one row, and each one gets its own quoted value
			// or NULL.
			cmd.CommandText="select 第一供应商,第二供应商,第三供应商 from 物料档案_控制档案 where 物料编号=@id ";
			r=cmd.ExecuteReader();
			if(r.Read())
			{
				field1+=",第一供应商";
				if(r[0].ToString()!="")
				{
					value1+=",'"+r[0].ToString().Replace("'","''")+"'";
				}
				else
				{
					value1+=",NULL";
				}


				field1+=",第二供应商";
				if(r[1].ToString()!="")
				{
					value1+=",'"+r[1].ToString().Replace("'","''")+"'";
				}
				else
				{
					value1+=",NULL";
				}

				field1+=",第三供应商";
				if(r[2].ToString()!="")
				{
					value1+=",'"+r[2].ToString().Replace("'","''")+"'";
				}
				else
				{
					value1+=",NULL";
				}
			}
			r.Close();

			this.sqlConnection1.Close();
		}


		/// <summary>
		/// Name and unit (cells 2 and 3) are plain text, not inputs, so they are never posted back.
		/// After a rebind they are looked up again from the posted material code of the same row
		/// index. A row whose code input is missing or blank is cleared. Each filled row costs two
		/// queries.
		/// </summary>
		private void WriteNameAndUnit()
		{
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(Request.Form[string.Format("yyy{0}1",i.ToString())]!=null
					&&Request.Form[string.Format("yyy{0}1",i.ToString())].ToString().Trim()!="")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text=GetMaterielName(Request.Form[string.Format("yyy{0}1",i.ToString())].ToString()); 
					DataGridPro1.theDataGrid.Items[i].Cells[3].Text=GetMaterielUnit(Request.Form[string.Format("yyy{0}1",i.ToString())].ToString());  
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text=""; 
					DataGridPro1.theDataGrid.Items[i].Cells[3].Text="";  
				}
			}

		}


		/// <summary>
		/// Appends one empty row to the grid's source table and rebinds. It then rewrites every row
		/// as inputs refilled from the posted values, and finally restores the names and units.
		/// WriteNameAndUnit must run last, because the add-state rendering leaves cells 2 and 3 as
		/// bound text.
		/// </summary>
		private void EventAddChild()
		{
			DataRow dr;
			DataTable dt= DataGridPro1.GenSourceTable(); 
			dr=dt.NewRow();
			dt.Rows.Add(dr);

			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();

			this.ShowAllChildrenInAddState();

			this.WriteNameAndUnit();
		}


		/// <summary>
		/// Turns the currently bound text into inputs, for switching a shown order into edit mode.
		/// Bound cell text is HTML-encoded (an empty cell holds "&amp;nbsp;"), so it is decoded,
		/// trimmed and then attribute-encoded. This makes an empty cell an empty value and avoids
		/// encoding the text twice.
		/// </summary>
		private void ShowAllChildrenInEditState()
		{
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<9;j++)                                               
				{                                                                 
					// Columns 0, 2, 3 and 7 stay read-only text with a light blue background, and
					// `continue` skips the input switch below. The status column is always reset
					// to "NA" here, whatever value was bound.
					switch(j)
					{
						case 0:
						case 2:
						case 3:
						case 7:
							if(j==7)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text="NA";
								DataGridPro1.theDataGrid.Items[i].Cells[j].ToolTip="\nNA-未审核\nOP-已审核\nFC-作废\nCL-已转采购\n";
							}
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;
							continue;
					}

					switch(j)
					{
						case 1:
							// Input names join the row index and the column digit, for example row
							// 12 column 1 gives "yyy121". Columns are single digits, so the last
							// character always names the column. Every Request.Form lookup in this
							// page relies on this pattern.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectMaterielinMain2();\"  onblur=\"OnBlur();\" title=\"双击选择\">",
								HttpUtility.HtmlAttributeEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).Trim()),i.ToString(),j.ToString());break;
						case 4:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">",
								HttpUtility.HtmlAttributeEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).Trim()),i.ToString(),j.ToString());break;
						case 5:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectDatainMain2();\"  onblur=\"dataonblur();\" title=\"双击选择\">",
								HttpUtility.HtmlAttributeEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).Trim()),i.ToString(),j.ToString());break;
						case 6:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">", 
								HttpUtility.HtmlAttributeEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).Trim()),i.ToString(),j.ToString());break;

						// The remark column (8) caps input at 50 characters. Its value attribute
						// carries a trailing space, which SaveChild removes with Trim.
						default :DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" maxLength=\"50\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0} \" name=\"yyy{1}{2}\">",HttpUtility.HtmlAttributeEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).Trim()),i.ToString(),j.ToString());break;
					}
					
					
				}
				// Every row gets a fixed 19-unit height so that the input-filled rows keep a
				// uniform size.
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("19");
			}
		}


		/// <summary>
		/// Same layout as ShowAllChildrenInEditState, but the values come from Request.Form so
		/// unsaved typing survives each postback. Where no posted field exists yet (a freshly added
		/// row), defaults are used: empty code, quantity 0, today's date, empty reason, a single
		/// space for the remark.
		/// </summary>
		private void ShowAllChildrenInAddState()
		{
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<9;j++)                                               
				{                                                                 
					switch(j)
					{
						case 0:
						case 2:
						case 3:
						case 7:
							if(j==7)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text="NA";
								DataGridPro1.theDataGrid.Items[i].Cells[j].ToolTip="\nNA-未审核\nOP-已审核\nFC-作废\nCL-已转采购\n";
							}
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;
							continue;
					}
					
					switch(j)
					{
						case 1:
			 				if(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())]!=null)
			                   { 
						    DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectMaterielinMain2();\"  onblur=\"OnBlur();\" title=\"双击选择\">",HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())].ToString()),i.ToString(),j.ToString());break;
						 }
						    else
						     {
						        DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" ondblclick=\"selectMaterielinMain2();\"  onblur=\"OnBlur();\" title=\"双击选择\">",i.ToString(),j.ToString());break;
						     }
						
						case 4:
			 				if(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())]!=null)
			                   { 
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">",HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())].ToString()),i.ToString(),j.ToString());break;
                              }
                            else
                             {
                                DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"0\" name=\"yyy{0}{1}\" onblur=\"numonblur();\">",i.ToString(),j.ToString());break;
                             }
						case 5:
	 				if(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())]!=null)
			                   { 
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectDatainMain2();\"  onblur=\"dataonblur();\" title=\"双击选择\">",HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())].ToString()),i.ToString(),j.ToString());break;
			                 }
                            else
                             {
                                   // A new row's need date defaults to today's short date in the
                                   // server culture, the same format HaveData later parses.
                                   DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectDatainMain2();\"  onblur=\"dataonblur();\" title=\"双击选择\">",System.DateTime.Now.ToShortDateString(),i.ToString(),j.ToString());break;
                             }
						case 6:
				         	if(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())]!=null)
			                   { 
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())].ToString()),i.ToString(),j.ToString());break;
			                 }
						    else
			                 {
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",i.ToString(),j.ToString());break;
			                 }
						default :
				                if(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())]!=null)
			                   { 
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" maxLength=\"50\"  style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0} \" name=\"yyy{1}{2}\" >",HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())].ToString()),i.ToString(),j.ToString());break;
			                 }
						    else
			                 {
						        DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" maxLength=\"50\"  style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\" \" name=\"yyy{0}{1}\">",i.ToString(),j.ToString());break;
			                 }
					}
					
				}
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("19");
			}         
			 // Any exception while applying a selection or blur result is caught. The page then
			 // raises an alert and replaces the whole grid with ShowNone, so unsaved input is
			 // lost.
			 try                                       
			  {
				DblClickorBlur();
			 }
			catch
			{
			 JSUtil.Alert(this,"please log-on;");
			 ShowNone();
			
    		    }
		}


		/// <summary>
		/// Applies at most one client-side action per request and returns after the first match. It
		/// checks, in order: material, reason and date picks held in Session, then blur validation
		/// of material, reason, date and quantity. Each query-string value is the name of the input
		/// that fired the action.
		/// </summary>
		private void DblClickorBlur()
		{
			int i=0;
			string str="";
			if(Session["mySelectedMaterielInMain2"]!=null
				&&Session["mySelectedMaterielNameInMain2"]!=null
				&&Request.QueryString["clickedid_selectedMateriel"]!=null)
			{
				i=0;
				for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					str="yyy"+i.ToString()+"1";
					// Finds the row by rebuilding each candidate input name. For example, a query
					// value "yyy21" matches at i = 2.
					if(str==Request.QueryString["clickedid_selectedMateriel"].ToString())
					{
						DataGridPro1.theDataGrid.Items[i].Cells[1].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}1\" ondblclick=\"selectMaterielinMain2();\"  onblur=\"OnBlur();\" title=\"双击选择\">",
							HttpUtility.HtmlAttributeEncode(Session["mySelectedMaterielInMain2"].ToString()),i.ToString()); 
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text=Session["mySelectedMaterielNameInMain2"].ToString().Trim(); 
						string tstrs = Session["mySelectedMaterielInMain2"].ToString().Trim();
						// The picked values are cleared from Session as soon as they are used, so
						// a later postback cannot apply them to a row again.
						Session["mySelectedMaterielInMain2"]=null;
						Session["mySelectedMaterielNameInMain2"]=null;
						// The name comes from the Session pick, but the unit is always read from
						// the database using the picked code.
						DataGridPro1.theDataGrid.Items[i].Cells[3].Text=GetMaterielUnit(tstrs); 
						return;
					}
				}

			}

			if(Session["mySelectedReason"]!=null
				&&Session["mySelectedReasonExplain"]!=null
				&&Request.QueryString["clickedid_selectedReason"]!=null)
			{
				i=0;
				for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					str="yyy"+i.ToString()+"6";
					if(str==Request.QueryString["clickedid_selectedReason"].ToString())
					{
						DataGridPro1.theDataGrid.Items[i].Cells[6].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}6\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",
							HttpUtility.HtmlAttributeEncode(Session["mySelectedReason"].ToString()),i.ToString()); 
						// The tooltip shows the reason code and its explanation on separate lines.
						// The reason blur branch builds the same format from the database.
						DataGridPro1.theDataGrid.Items[i].Cells[6].ToolTip="\n"+Session["mySelectedReason"].ToString()+"\n"+Session["mySelectedReasonExplain"].ToString().Trim()+"\n"; 
						Session["mySelectedReason"]=null;
						Session["mySelectedReasonExplain"]=null;
						return;
					}
				}

			}

			if(Session["mySelectedData"]!=null
				&&Request.QueryString["clickedid_selectedData"]!=null)
			{
				i=0;
				for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					str="yyy"+i.ToString()+"5";
					if(str==Request.QueryString["clickedid_selectedData"].ToString())
					{
						DataGridPro1.theDataGrid.Items[i].Cells[5].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}5\" ondblclick=\"selectDatainMain2();\"  onblur=\"dataonblur();\" title=\"双击选择\">",
							HttpUtility.HtmlAttributeEncode(Session["mySelectedData"].ToString()),i.ToString()); 
						Session["mySelectedData"]=null;
						return;
					}
				}

			}

			// Blur on a material code. An unknown code clears the code, name and unit cells and
			// raises an alert. A known code is echoed back, and its name and unit are fetched. The
			// posted field is dereferenced without a null check, so a missing field throws into
			// the caller's catch.
			if(Request.QueryString["OnBlur"]!=null)
			{
				i=0;
				for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					str="yyy"+i.ToString()+"1";
					if(str==Request.QueryString["OnBlur"].ToString())
					{
						if(this.HaveMateriel(Request.Form[string.Format("yyy{0}1",i.ToString())].ToString()).Equals(false))
						{
							DataGridPro1.theDataGrid.Items[i].Cells[1].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}1\" ondblclick=\"selectMaterielinMain2();\"  onblur=\"OnBlur();\" title=\"双击选择\">",
								"",i.ToString()); 

							DataGridPro1.theDataGrid.Items[i].Cells[2].Text=""; 

							DataGridPro1.theDataGrid.Items[i].Cells[3].Text=""; 

							JSUtil.Alert(this,"您所输入的物料编号不存在或输入有误！");
							return;
						}
						
						
						DataGridPro1.theDataGrid.Items[i].Cells[1].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}1\" ondblclick=\"selectMaterielinMain2();\"  onblur=\"OnBlur();\" title=\"双击选择\">",
							HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}1",i.ToString())].ToString()),i.ToString()); 

						str=Request.Form[string.Format("yyy{0}1",i.ToString())].ToString();
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text=GetMaterielName(str); 
						
						DataGridPro1.theDataGrid.Items[i].Cells[3].Text=GetMaterielUnit(str);  
					
						
						return;
					}
				}

			}

			if(Request.QueryString["reasononblur"]!=null)
			{string strs="";
				i=0;
				for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					str="yyy"+i.ToString()+"6";
					if(str==Request.QueryString["reasononblur"].ToString())
					{
						// On success, HaveReason fills strs with the trimmed explanation, which
						// then goes into the tooltip. On failure, only the reason input is
						// cleared.
						if(this.HaveReason(Request.Form[string.Format("yyy{0}6",i.ToString())].ToString(),ref strs).Equals(false))
						{
							DataGridPro1.theDataGrid.Items[i].Cells[6].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}6\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",
								"",i.ToString()); 
							JSUtil.Alert(this,"您所输入的原因码不存在或输入有误！");
							return;
						}
						
						
						DataGridPro1.theDataGrid.Items[i].Cells[6].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}6\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",
							HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}6",i.ToString())].ToString()),i.ToString()); 
						DataGridPro1.theDataGrid.Items[i].Cells[6].ToolTip="\n"+Request.Form[string.Format("yyy{0}6",i.ToString())].ToString()+"\n"+strs+"\n"; 
						return;
					}
				}

			}


			if(Request.QueryString["dataonblur"]!=null)
			{
				i=0;
				for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					str="yyy"+i.ToString()+"5";
					if(str==Request.QueryString["dataonblur"].ToString())
					{
						// HaveData raises its own alert on failure. This branch only resets the
						// field to today's date.
						if(this.HaveData(Request.Form[string.Format("yyy{0}5",i.ToString())].ToString()).Equals(false))
						{
							DataGridPro1.theDataGrid.Items[i].Cells[5].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}5\" ondblclick=\"selectDatainMain2();\"  onblur=\"dataonblur();\" title=\"双击选择\">",
								System.DateTime.Now.ToShortDateString(),i.ToString()); 
			
							return;
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[5].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}5\" ondblclick=\"selectDatainMain2();\"  onblur=\"dataonblur();\" title=\"双击选择\">",
								HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}5",i.ToString())].ToString()),i.ToString()); 
				
							return;
						}

						
					}
				}

			}


			if(Request.QueryString["numonblur"]!=null)
			{
				i=0;
				for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					str="yyy"+i.ToString()+"4";
					if(str==Request.QueryString["numonblur"].ToString())
					{
						// A quantity that fails HaveNum is reset to "0". The alert comes from
						// HaveNum itself.
						if(this.HaveNum(Request.Form[string.Format("yyy{0}4",i.ToString())].ToString()).Equals(false))
						{
							DataGridPro1.theDataGrid.Items[i].Cells[4].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}4\" onblur=\"numonblur();\">",
								"0",i.ToString()); 
					
							return;
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[4].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}4\" onblur=\"numonblur();\">",
								HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}4",i.ToString())].ToString()),i.ToString()); 
				
							return;
						}
					}
				}

			}
		}

		/// <summary>
		/// Returns whether DateTime.Parse accepts the text under the current culture, raising an
		/// alert when it does not. The parsed value itself is discarded.
		/// </summary>
		private bool HaveData(string strs1)
		{
			bool bo =true;
			DateTime dt=DateTime.Parse("1900-01-01");
			try
			{
				dt=DateTime.Parse(strs1);
			}
			catch
			{
				bo=false;
				JSUtil.Alert(this,"您所输入的日期有误！");
			}

			return(bo);
		
		}

		/// <summary>
		/// Checks characters only: digits, '.', uppercase 'E', '+' and '-' are allowed anywhere, in
		/// any number and order. Lowercase 'e' or a space fails. An empty string never enters the
		/// loop and returns true. The first bad character raises one alert and stops the scan.
		/// </summary>
		private bool HaveNum(string strs1)
		{
			System.CharEnumerator myEnumerator = strs1.GetEnumerator();
			bool returnvalue=true;
			while ( myEnumerator.MoveNext() ) 
			{
				if(myEnumerator.Current > '9'|| myEnumerator.Current < '0')
				{
					if(myEnumerator.Current != '.')
					{
						if(myEnumerator.Current != 'E')
						{
							if(myEnumerator.Current != '+')
							{
								if(myEnumerator.Current != '-')
								{
									
									JSUtil.Alert(this,"您所输入的请购数量有误！");
									returnvalue=false;
									break;
								}
						
							}
						
						}
					
					}
				
				}

			} // while
			return(returnvalue);
		}

		/// <summary>
		/// Looks up a reason code and reports whether it exists. strs receives the trimmed
		/// explanation only on a match and is left unchanged otherwise.
		/// </summary>
		private bool HaveReason(string thestrs,ref string strs)
		{
			bool bo=false;
            SqlCommand cmd = new SqlCommand();
			cmd.Connection=this.sqlConnection1;

			cmd.CommandText="select 说明 from 基础信息_原因码表 where 原因码=@reason ";
			cmd.Parameters.AddWithValue("@reason",thestrs.Trim());

			this.sqlConnection1.Open();
			SqlDataReader strs1 = cmd.ExecuteReader();
			
			if(strs1.Read())
			{
				strs=strs1[0].ToString().Trim();
				bo=true;
			}
			strs1.Close();
			this.sqlConnection1.Close();

			return(bo);
		
		}


		/// <summary>
		/// Returns the trimmed material name, or an empty string when the code has no master row.
		/// </summary>
		private string GetMaterielName(string thestrs1)
		{
			string strs="";
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=this.sqlConnection1;

			cmd.CommandText="select 物料名称 from 物料档案_基本档案 where 物料编号=@id ";
			cmd.Parameters.AddWithValue("@id",thestrs1.Trim());

			this.sqlConnection1.Open();
			SqlDataReader reader = cmd.ExecuteReader();
			
			if(reader.Read())
			{
				strs=reader[0].ToString().Trim();
			}
			reader.Close();
			this.sqlConnection1.Close();

			return(strs);

		}


		/// <summary>
		/// Reads the unit from the quantity archive table (the same table GetMaterielArchivesInfo
		/// uses for the ratio) and returns an empty string when no row exists.
		/// </summary>
		private string GetMaterielUnit(string thestrs1)
		{
			string strs="";
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=this.sqlConnection1;

			cmd.CommandText="select 采购单位 from 物料档案_数量档案 where 物料编号=@id ";
			cmd.Parameters.AddWithValue("@id",thestrs1.Trim());

			this.sqlConnection1.Open();
			SqlDataReader reader = cmd.ExecuteReader();
			
			if(reader.Read())
			{
				strs=reader[0].ToString().Trim();
			}
			reader.Close();
			this.sqlConnection1.Close();

			return(strs);

		}

		/// <summary>
		/// Removes the row whose index DataGridPro1_OnSelectionChanged stored, rebinds, then
		/// rebuilds the inputs. Posted values from rows after the deleted one are shifted up a
		/// slot. With no selection (-1), it only redraws the add-state grid and asks the user to
		/// pick a row.
		/// </summary>
		private void EventDeleteChild()
		{
			int j=-1;

			if((int)ViewState["myselectedrowindex"]!=-1)
			{
        		DataTable dt= DataGridPro1.GenSourceTable(); 
				dt.Rows[(int)ViewState["myselectedrowindex"]].Delete();
				j=(int)ViewState["myselectedrowindex"];
				DataGridPro1.DataSource=dt;
				DataGridPro1.DataBind();
			}
			else
			{
				ShowAllChildrenInAddState();
				JSUtil.Alert(this,"请选中一行明细！"); 
				return;
			}

			// Each new row i reads the posted fields of old row k, where k = i before the deleted
			// index j and i + 1 from j on. Example: deleting row 1 of 3 makes new row 0 read yyy0x
			// and new row 1 read yyy2x.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				int k=i;
				if(i>=j)
				{
					k++;
				}
				for(int m=0;m<9;m++)                                               
				{                                                                 
					switch(m)
					{
						case 0:
						case 2:
						case 3:
						case 7:
							if(m==7)
							{
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text="NA";
								DataGridPro1.theDataGrid.Items[i].Cells[m].ToolTip="\nNA-未审核\nOP-已审核\nFC-作废\nCL-已转采购\n";
							}
							DataGridPro1.theDataGrid.Items[i].Cells[m].BackColor=Color.LightBlue;
							continue;
					}

					// The field name uses old index k, but the rendered input is renamed with the
					// new index i, so the next postback lines up with the shortened grid.
					if(Request.Form[string.Format("yyy{0}{1}",k.ToString(),m.ToString())]!=null)
					{
						switch(m)
						{
							case 1:
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectMaterielinMain2();\"  onblur=\"OnBlur();\" title=\"双击选择\">",
									HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",k.ToString(),m.ToString())].ToString()),i.ToString(),m.ToString());break;
							case 4:
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">",
									HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",k.ToString(),m.ToString())].ToString()),i.ToString(),m.ToString());break;
							case 5:
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectDatainMain2();\"  onblur=\"dataonblur();\" title=\"双击选择\">",
									HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",k.ToString(),m.ToString())].ToString()),i.ToString(),m.ToString());break;
							case 6:
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">", 
									HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",k.ToString(),m.ToString())].ToString()),i.ToString(),m.ToString());break;

							default :DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\"  maxLength=\"50\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0} \" name=\"yyy{1}{2}\">",HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}{1}",k.ToString(),m.ToString())].ToString()),i.ToString(),m.ToString());break;
						}
					}
					else
					{
						switch(m)
						{
							case 1:
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" ondblclick=\"selectMaterielinMain2();\"  onblur=\"OnBlur();\" title=\"双击选择\">",
									i.ToString(),m.ToString());break;
							case 4:
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" onblur=\"numonblur();\">",
									i.ToString(),m.ToString());break;
							// As in add state, a missing date defaults to today so every row
							// renders with a parseable date.
							case 5:
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectDatainMain2();\"  onblur=\"dataonblur();\" title=\"双击选择\">",
									System.DateTime.Now.ToShortDateString(),i.ToString(),m.ToString());break;
							case 6:
								DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",
									i.ToString(),m.ToString());break;

							default :DataGridPro1.theDataGrid.Items[i].Cells[m].Text=string.Format("<INPUT onfocus=\"event.srcElement.select();\"  maxLength=\"50\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\" \" name=\"yyy{0}{1}\">",i.ToString(),m.ToString());break;
						}
					}
					
					
				}
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("19");
			}
		}

	
		/// <summary>
		/// Returns true when at least one row has a non-blank posted material code. Page_Load uses
		/// it to decide whether the header frame should be asked to save.
		/// </summary>
		private bool SaveChild_check()
		{
			bool b =false;

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(Request.Form[string.Format("yyy{0}1",i.ToString())]!=null
					&&Request.Form[string.Format("yyy{0}1",i.ToString())].ToString().Trim()!="")
				{
					
					b=true;
				}

			}
			if(b.Equals(false))
			{
				return(false);
			}
			return(true);
		}


		/// <summary>
		/// Copies the posted editable fields (columns 1, 4, 5, 6, 8) into the cells as plain text.
		/// It then inserts one detail row for each row whose code is non-empty. Blank rows are
		/// skipped without leaving gaps: codes in grid rows 0 and 2 are saved as row numbers 1 and
		/// 2.
		/// </summary>
		private bool SaveChild(string stocknum)
		{
			bool bo=true;

			int i,j;
			for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(j=0;j<9;j++)                                               
				{                                                                 
					switch(j)
					{
						// Columns 0, 2, 3 and 7 have no inputs, so their cell text stays as
						// rendered. The unit saved later comes from cell 3 as it stands.
						case 0:continue;
						case 2:continue;
						case 3:continue;
		                case 7:continue;
					}
			       if(Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())]!=null)
			                   { 
					       DataGridPro1.theDataGrid.Items[i].Cells[j].Text=Request.Form[string.Format("yyy{0}{1}",i.ToString(),j.ToString())].ToString();
			               }
			           else
			                   {
					       DataGridPro1.theDataGrid.Items[i].Cells[j].Text="";
			                   }

				}

			}

		   
		    int iDeed=1;
	        SqlCommand cmd=new SqlCommand();
		    cmd.Connection=sqlConnection1;

			for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim()!="")
				{
					string field="";
					string value="";
					// The lookup opens and closes the shared connection itself, so it must run
					// before this loop opens it for the INSERT.
					GetMaterielArchivesInfo(DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim(),ref field,ref value);

					string materielNumber = DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim();
					string unit = DataGridPro1.theDataGrid.Items[i].Cells[3].Text.ToString().Trim();
					string quantity = DataGridPro1.theDataGrid.Items[i].Cells[4].Text.ToString().Trim();
					string needDate = DataGridPro1.theDataGrid.Items[i].Cells[5].Text.ToString().Trim();
					string reasonCode = DataGridPro1.theDataGrid.Items[i].Cells[6].Text.ToString().Trim();
					string remark = DataGridPro1.theDataGrid.Items[i].Cells[8].Text.ToString().Trim();

					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@stocknum",stocknum);
					cmd.Parameters.AddWithValue("@deed",iDeed.ToString());
					cmd.Parameters.AddWithValue("@materiel",materielNumber);
					cmd.Parameters.AddWithValue("@unit",unit);
					cmd.Parameters.AddWithValue("@num",quantity);
					cmd.Parameters.AddWithValue("@date",needDate);
					cmd.Parameters.AddWithValue("@reason",reasonCode);
					cmd.Parameters.AddWithValue("@remark",remark);

					// The command text is rebuilt for every row because the appended field and
					// value lists depend on that material's archive data.
					cmd.CommandText=string.Format("insert into 采购进货_请购子表(请购单号,行号,物料编号,单位,请购数量,需求日期,原因码,备注{0})  values(@stocknum,@deed,@materiel,@unit,@num,@date,@reason,@remark{1})",
			         		field,value);

					// An empty date or reason is left out of the column list rather than sent as
					// an empty string. The both-empty check must come last, since it overrides the
					// two single-column variants.
					if(needDate=="")
					{
						cmd.CommandText=string.Format("insert into 采购进货_请购子表(请购单号,行号,物料编号,单位,请购数量,原因码,备注{0}) values(@stocknum,@deed,@materiel,@unit,@num,@reason,@remark{1})",
							field,value);
					}

					if(reasonCode=="")
					{
						cmd.CommandText=string.Format("insert into 采购进货_请购子表(请购单号,行号,物料编号,单位,请购数量,需求日期,备注{0}) values(@stocknum,@deed,@materiel,@unit,@num,@date,@remark{1})",
							field,value);
					}

					if(needDate==""&&reasonCode=="")
					{
						cmd.CommandText=string.Format("insert into 采购进货_请购子表(请购单号,行号,物料编号,单位,请购数量,备注{0}) values(@stocknum,@deed,@materiel,@unit,@num,@remark{1})",
							field,value);
					}

					// The connection is opened per row, and there is no transaction. If an insert
					// fails, the rows inserted before it stay in the table.
					this.sqlConnection1.Open();
					
					try
					{
					   cmd.ExecuteNonQuery();
  				    }
					
					catch(Exception err)
					{
					   JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
					   // The connection is closed here by hand because there is no finally block.
					   // The later rows are abandoned, and false is returned.
					   this.sqlConnection1.Close();
					   return false;
				    }
					this.sqlConnection1.Close();
                    iDeed++;

				}//if
			}//for

			return(bo);
		}


		/// <summary>
		/// Deletes every detail row for the given order number. Returns false after an alert if the
		/// command throws.
		/// </summary>
		private bool DeleteAllChild(string stocknum)
		{
            SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			cmd.CommandText="delete from 采购进货_请购子表 where 请购单号=@stocknum";
			cmd.Parameters.AddWithValue("@stocknum",stocknum);

			this.sqlConnection1.Open();
					
			try
			{
			   cmd.ExecuteNonQuery();
  		    }
					
			catch(Exception err)
			{
			   JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
			   this.sqlConnection1.Close();
			   return false;
		    }
			this.sqlConnection1.Close();

			return(true);
		}


		/// <summary>
		/// Edits work by full replacement: all stored rows are deleted and the grid is inserted
		/// again, so row numbers restart at 1. A failed delete stops before any insert, while a
		/// failed insert leaves the order with only part of its rows.
		/// </summary>
		private bool EditChild(string stocknum)
		{
			if(DeleteAllChild(stocknum).Equals(false))
			{
				return(false);
			}

			if(this.SaveChild(stocknum).Equals(false))
			{
				return(false);
			}
			return(true);
		}


		/// <summary>
		/// Handler wired to the grid's selection event in create_main2_Init. It stores the clicked
		/// row index in ViewState so it survives until a later DeleteChild postback, or -1 when
		/// nothing is selected.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			if(DataGridPro1.SelectedItemCount==0)
			{
				ViewState["myselectedrowindex"]=-1;
				return;
			}

			ViewState["myselectedrowindex"]=iMouseClickedRowIndex;
		}


		/// <summary>
		/// Runs once per bound grid item. ItemIndex -1 marks header and footer items, which are
		/// left alone.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex!=-1)
			{                                                                                                          
			   (e.Item).Cells[0].Text=ViewState["iDeed"].ToString();

               // Data rows are numbered from the ViewState counter, which Page_Load resets to 1 on
               // every request and which increments once per data item.
               int iDeed=(int) ViewState["iDeed"];
			   iDeed++;
			   ViewState["iDeed"]=iDeed;
			}

			if(e.Item.ItemIndex!=-1)
			{ 
				// An empty bound cell renders as "&nbsp;", which is skipped. A date that fails to
				// parse is left as it was bound.
				if((e.Item).Cells[5].Text!="&nbsp;")
				{
                    try
					{
					    (e.Item.Cells[5]).Text=DateTime.Parse((e.Item.Cells[5]).Text.ToString()).ToShortDateString();
					}
					catch
					{}
				}
			}
			
			if(e.Item.ItemIndex!=-1)
			{
				if((e.Item).Cells[7].Text!="&nbsp;")
				{
					(e.Item.Cells[7]).ToolTip="\nNA-未审核\nOP-已审核\nFC-作废\nCL-已转采购\n"; 
					// Stored status codes are expanded to the code plus a label. Any code outside
					// these four keeps its raw text.
					switch((e.Item.Cells[7]).Text.ToString().Trim())
					{
						case "NA":(e.Item.Cells[7]).Text="NA.未审核";break;
						case "OP":(e.Item.Cells[7]).Text="OP.已审核";break;
						case "FC":(e.Item.Cells[7]).Text="FC.已作废";break;
						case "CL":(e.Item.Cells[7]).Text="CL.已转采购";break;
					}
				}
			}

		}

		/// <summary>
		/// Handles commands left in Session by the other frames, in a fixed order: first-load
		/// reset, show a selected order, two kinds of reset, then the Session["Event"] action. Each
		/// Session key is cleared once used, so every command runs a single time.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				ViewState["addstate"]="false";
				ViewState["editstate"]="false";
			}

			// Reset before any binding in this request, so the row numbering in
			// DataGridPro1_ItemDataBound starts at 1.
			ViewState["iDeed"]=1; //编号

            if(!IsPostBack)
			{
				ViewState["myselectedrowindex"]=-1;
				ShowNone();				
			}

			// An order picked in another frame is shown read-only, and both modes are cancelled
			// along with any pending event.
			if(Session["DataGridSelectionleft"]!=null)
			{
				ViewState["addstate"]="false";
				ViewState["editstate"]="false";
				Session["Event"]=null;
				ShowChild(Session["DataGridSelectionleft"].ToString());
				Session["DataGridSelectionleft"]=null;
			}

			if(Session["shownoneinmain1"]!=null)
			{
				Session["shownoneinmain1"]=null;
				ShowNone();
				ViewState["addstate"]="false";
				ViewState["editstate"]="false";
				Session["Event"]=null;
			}

			// Unlike the main1 reset above, this one clears the grid without touching the add/edit
			// modes or the pending event.
			if(Session["shownoneinmain2"]!=null)
			{
				Session["shownoneinmain2"]=null;
				ShowNone();
			}


			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// Outside both modes, the grid is cleared first so a new requisition starts
					// empty. In edit mode, the row is appended to the order being edited, and the
					// mode stays edit rather than switching to add.
					case "AddChild":
						if(this.ViewState["addstate"].ToString().CompareTo("false")==0
							&&this.ViewState["editstate"].ToString().CompareTo("false")==0)
						{
				                  ShowNone();
						}
						Session["Event"]=null;
                        if(this.ViewState["editstate"].ToString().Equals("false"))
						{
							ViewState["addstate"]="true";
						}
						EventAddChild();break;

					case "DeleteChild":Session["Event"]=null;
						                 EventDeleteChild();break;

					// When there is something to save, this page queues SaveParent and posts the
					// form in the frame named frame_main1. The grid is redrawn from the posted
					// values either way, so input is kept.
					case "SaveChild_check":
						Session["Event"]=null;

					                     if(this.SaveChild_check().Equals(false))
										 {
											 JSUtil.Alert(this,"请输入明细资料！");
										 }
										 else
										 {
											 Session.Add("Event","SaveParent");
											 JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].create_main1");
										 }
										  

                                         ShowAllChildrenInAddState();
						                 break;

					// Saves against the order number in Session["myStockNum"]: add mode inserts,
					// edit mode deletes and reinserts. Afterwards both modes end, the saved order
					// is shown read-only, and the left frame is posted with ShowtheAll.
					case "SaveChild":Session["Event"]=null;

						               if(ViewState["addstate"].ToString().CompareTo("true")==0)
								       {
									      if(Session["myStockNum"]!=null)
								          {
									         if(SaveChild(Session["myStockNum"].ToString()).Equals(false))
							                 {
								                 JSUtil.Alert(this,"add error!");
							                 }
								          }
							           }
						               else if(ViewState["editstate"].ToString().CompareTo("true")==0)
							           {
									          if(Session["myStockNum"]!=null)
							                  {
								                 if(this.EditChild(Session["myStockNum"].ToString()).Equals(false))
								                 {
									                JSUtil.Alert(this,"edit error!");			
								                 }
												 
							                  }
								       }

							          ViewState["addstate"]="false";
							          ViewState["editstate"]="false";


									  ShowChild(Session["myStockNum"].ToString());
									  Session["myStockNum"]=null;

											 Session.Add("Event","ShowtheAll");
											 JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");

									 break;

					// Enters edit mode and turns the rows currently in the grid into inputs. Later
					// postbacks without an event go through the add-state redraw below.
					case "EditChild":Session["Event"]=null;

						ViewState["editstate"]="true";
						ShowAllChildrenInEditState();
						break;

				}
			}
			else
			{
				// A plain postback while adding or editing redraws the inputs from Request.Form.
				// Without this, typed values would be lost.
				if(ViewState["addstate"].ToString()=="true"||ViewState["editstate"].ToString()=="true")
				{
                    ShowAllChildrenInAddState();
				}
			}

		}

		

		/// <summary>
		/// InitializeComponent attaches create_main2_Init before base.OnInit raises the Init event.
		/// If the order were reversed, the columns and grid handlers would never be set up.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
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
			this.Init += new System.EventHandler(this.create_main2_Init);
			this.PreRender += new System.EventHandler(this.create_main2_PreRender);
		}

		/// <summary>
		/// Wires the grid's bind and selection handlers and sets a page size large enough to keep
		/// all rows on one page. It then adds the nine bound columns on every request. Their order
		/// fixes the cell indexes used throughout, and each DataField must match a select-list name
		/// in ShowNone and ShowChild.
		/// </summary>
		private void create_main2_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);                       
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged); 

			DataGridPro1.PageSize=50000;
			
			BoundColumn bcol;
			string[] str1={"行号","物料编号","物料名称","单位","请购数量","需求日期","原因码","状态","备注"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
	        for(int i=0;i<=str1.GetUpperBound(0);i++)
	        {
                bcol=new BoundColumn();                                                       
		        bcol.HeaderText=str1[i];                                                 
		        bcol.DataField=str1[i];

				switch(i)
				{
                   case 1:
					   // Columns 1, 4 and 5 (material code, quantity, need date) get the
					   // MustFillItem header class. These are the columns given dedicated blur
					   // checks.
					   bcol.HeaderStyle.CssClass="MustFillItem";break;
				   case 4:
					   bcol.HeaderStyle.CssClass="MustFillItem";break;
			       case 5:
					   bcol.HeaderStyle.CssClass="MustFillItem";break;
				}

			    DataGridPro1.theDataGrid.Columns.Add(bcol);                
			}

    		// Nine comma-separated widths, one for each bound column, in column order.
    		DataGridPro1.szColumnsWidth="30,100,180,40,120,120,50,80,400";  
		}

		private void create_main2_PreRender(object sender, System.EventArgs e)
		{
		}
	}
}
