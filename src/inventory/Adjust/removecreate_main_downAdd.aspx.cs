/*
 * Drives the detail grid for entering a new warehouse transfer document, and saves it as paired
 * TFO and TFI header and detail records. The working rows live in a DataTable that is kept in
 * ViewState["theDTable"]. Each request reloads that table, copies the posted cell inputs into it,
 * checks the cell the client named, and renders the cells again as raw inputs named
 * Name{row}Row{column}. Chooser dialogs run over two postbacks: the first stores the calling cell
 * id in ViewState["KindCommon"], and a later postback writes Session["thingNumber"] into that
 * cell. Session["Event"] carries one-shot commands for deleting a row, adding a row and saving.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;

using brametra;
using brametra.CustomControl;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// removecreate_main_downAdd 的摘要说明。
	/// </summary>
	public class removecreate_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Its columns are built in the Init handler, and DataGridPro_Text replaces most of its
		/// cell text with input HTML after each bind.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// The Init handler allocates this with eight header captions, and on the first load
		/// DataGridPro_Init overwrites the same entries with SQL select expressions, so Init must
		/// run before Load.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Every method reloads this from ViewState["theDTable"]; its column order must match grid
		/// columns 0 to 7, because DataGridPro_Text and the posted input names index cells by
		/// position.
		/// </summary>
		protected DataTable theDTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a non-empty Session["uid"] are sent to the login page, and the rest
			// of the handler is skipped.
			if (Session["uid"] == null || Session["uid"].ToString()==""){
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx"); 
				Response.End();
				return;
			}
			// The first load builds the five-row empty table and clears any chooser value left in
			// the session, so it is not written into the new grid.
			if (!this.IsPostBack) {
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"] = null;				
			}
			else if (Session["thingNumber"]==null || ViewState["KindCommon"]==null){ 
				// This is a postback with no chooser result pending, so the posted inputs are
				// copied into the table. When a result is pending, DataGridPro_InsertNumber
				// reloads the table from ViewState instead.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}

			// KindCommon holds the id of the cell that opened a chooser, and its last four
			// characters pick the column. For example, "Name3Row1" ends in "Row1", so the value
			// goes into 物料编号 of row index 3. Both keys are cleared so the value is written only
			// once.
			if ((ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)){		
        switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
        {
          case "Row1":
            DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
            Session["thingNumber"] = null;
            ViewState["KindCommon"] = null;
            break;
          case "Row7":
            DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
            Session["thingNumber"] = null;
            ViewState["KindCommon"] = null;
            break;
          case "Row2":
            DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
            Session["thingNumber"] = null;
            ViewState["KindCommon"] = null;
            break;
        }
			}
			else if (Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4){
        int i;
        // The Length>4 test keeps Substring from throwing on short ids. The suffix of the
        // double-clicked cell's id picks which chooser page to open.
        switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
        {
          case "Row1":
            // The chooser's filter is passed through Session["strWhere"]. It limits the choice to
            // items with 库存='S' whose control record has a 使用状态 other than 4.
            Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
            JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"removecreate_main_downAdd");
            // This remembers the calling cell, so the next postback can route the chosen value
            // back to it.
            ViewState["KindCommon"] = Request["HiddenCommon"];
            break;
          case "Row7":
            JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"removecreate_main_downAdd");
            ViewState["KindCommon"] = Request["HiddenCommon"];
            break;
          case "Row2":
            // The batch chooser needs the 物料编号 of the row that asked, so the loop finds the row
            // whose Row2 id matches and filters by that item and the HiddenDepot warehouse. If no
            // row matches, strWhere keeps whatever it held before.
            theDTable = (DataTable)ViewState["theDTable"];
            for (i=0; i<theDTable.Rows.Count; i++){
              if ("Name" + i.ToString() + "Row2" == Request["HiddenCommon"])
                Session["strWhere"] = "( 物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"].ToString()) +"' and 仓库编号='"+ SqlText(Request["HiddenDepot"].ToString()) +"')";
            }
            JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx", 380,500, "removecreate_main_downAdd");
            ViewState["KindCommon"] = Request["HiddenCommon"];
            break;
        }
      }
			// Each branch clears Session["Event"] itself, so a command runs on one postback only.
			if(Session["Event"] != null)
      {
        switch(Session["Event"].ToString())
        {
          case "DelRow":
            // HiddenCommonLocation names the selected row's column-0 cell, which DataGridPro_Text
            // gives a row id.
            DataGridPro_DelRow(Request["HiddenCommonLocation"]);
            DataGridPro_Text();
            Session["Event"] = null;
            break;
          case "AddRow":
            // This appends a blank row, and ShowDataGrid gives it the next 序号 before the rebind.
            theDTable.Rows.Add(theDTable.NewRow() );
            ShowDataGrid(theDTable);
            DataGridPro_Text();
            Session["Event"] = null;
            break;
          case "AddSave":
            // The event is cleared before saving. A failure sets AddSaveMiss and submits the top
            // frame's form. A success sets ShowAll and sends the left, main-top and main-down
            // frames to their Show pages for the saved number.
            Session["Event"] = null;
            if(AddSave() == -1)
            {
              Session["Event"] = "AddSaveMiss";		
              JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].removecreate_top");
            }
            else
            {
              Session["Event"] = "ShowAll";
              Session["EventArg"] = "Yes{************}";
              // strMatter[1] is the document number that AddSave used, and it is URL-encoded into
              // the query string.
              JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].removecreate_left.submit();\n parent.frames[\"frame_main_top\"].location=\"removecreate_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
              JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"removecreate_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
            }						
            break;
        }
      }				
      // This runs on every request: the client hidden fields are emptied, so a stale cell id does
      // not trigger a chooser or a check on the next postback.
      JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");		
		}
		
		/// <summary>
		/// Fewer than two rows means nothing is removed, so the grid never empties. Only the first
		/// row whose column-0 id matches is removed, and ShowDataGrid renumbers the rest. For
		/// example, "Name1Row0" in a four-row grid removes the second row and leaves 序号 values 1 to
		/// 3.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable = (DataTable)ViewState["theDTable"];
			if (theDTable.Rows.Count < 2) return;

			for (int i=0; i<theDTable.Rows.Count; i++){
				if ("Name" + i.ToString() + "Row0" == strLocation){
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					return;
				}
			}
		}		

		/// <summary>
		/// The chosen value goes into the column given by the id's suffix. An item or batch value
		/// is then checked through DataGridPro_NumberToValue, and the asterisk marker for a batch
		/// becomes an empty string. The grid is always re-rendered, including when no row matched.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable = (DataTable)ViewState["theDTable"];
			for (int i=0; i<theDTable.Rows.Count; i++){

				if ("Name" + i.ToString() + "Row1" == strLocation){
					theDTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name" + i.ToString() + "Row7" == strLocation){
					theDTable.Rows[i]["原因码"]=strNumber;				
				}	

				if ("Name" + i.ToString() + "Row2" == strLocation){
					theDTable.Rows[i]["批号"]=(strNumber=="**********"?"":strNumber);				
					DataGridPro_NumberToValue(strLocation);
				}		
			}
			DataGridPro_Text();	
		}


		/// <summary>
		/// This checks the row that owns strLocation and fills in the row's derived values. Each
		/// block is keyed to one column suffix. At the first problem it shows an alert, clears the
		/// offending value or row, and returns.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			string strSQL;
			DBZenberia theDBZenberia = new DBZenberia();		
			theDTable = (DataTable)ViewState["theDTable"];
			for (int i=0; i<theDTable.Rows.Count; i++){

				if ("Name" + i.ToString() + "Row1" == strLocation){
					// Clearing the item clears the whole row, including 序号, which ShowDataGrid
					// refills on the next render.
					if (theDTable.Rows[i]["物料编号"].ToString() == ""){
						for (int j = 0; j<theDTable.Columns.Count; j++){
							theDTable.Rows[i][j] = DBNull.Value;
						}
						return;
					}
					// A row duplicates another when both have the same non-empty batch and the
					// same item. The duplicate item is cleared. i and j are raised by one only to
					// show 1-based row numbers before returning, so i=0 and j=2 gives rows 1 and
					// 3.
					for (int j = 0; j<theDTable.Rows.Count; j++){
						if (theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() == theDTable.Rows[j]["批号"].ToString()  && theDTable.Rows[j]["物料编号"].ToString() != "" &&  theDTable.Rows[i]["物料编号"].ToString() == theDTable.Rows[j]["物料编号"].ToString() && i != j)
						{
							theDTable.Rows[i]["物料编号"]="";
							i++;
							j++;
							JSUtil.Alert(this,"第"+i.ToString() +"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}

					// An item whose control record has 使用状态=4 is rejected, and the whole row is
					// cleared.
					strSQL = "SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"].ToString()) +"'";
					if (theDBZenberia.ExecuteSelectCommand(strSQL," 物料档案_控制档案")>0){
						JSUtil.Alert(this,"第"+ System.Convert.ToString(i+1) +"行的物料编号已作废，请重新输入！");
						for (int j = 0; j<theDTable.Columns.Count; j++){
							theDTable.Rows[i][j] = DBNull.Value;
						}
						return;
					}
					// The item must exist with 库存='S'. The units are copied from the first result
					// row, and 缺省仓库 and 物料名称 are fetched but not copied.
					strSQL = "SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"].ToString()) +"'";
					if (theDBZenberia.ExecuteSelectCommand(strSQL,"物料档案_基本档案_物料编号")<1){
						JSUtil.Alert(this,"第"+ System.Convert.ToString(i+1) +"行的物料编号不存在或不是库存品，请重新输入！");
						for (int j = 0; j<theDTable.Columns.Count; j++){
							theDTable.Rows[i][j] = DBNull.Value;
						}
						return;
					}
					DataTable theDT = theDBZenberia.theDataSet.Tables["物料档案_基本档案_物料编号"];
					theDTable.Rows[i]["库存单位"] = theDT.Rows[0]["库存单位"];
					theDTable.Rows[i]["辅助单位"] = theDT.Rows[0]["辅助单位"];


            // When 批次管理 is true, 批号 is emptied so the user must enter one. Otherwise it gets the
            // asterisk marker, which DataGridPro_Text renders read-only and IFDataFull accepts.
            // With no control row, both flags leave the row unchanged.
            strSQL = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"].ToString()) +"'";
            theDBZenberia.ExecuteSelectCommand(strSQL,"物料档案_控制档案_批次管理_辅助量控制");
            theDT = theDBZenberia.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
            if (theDT.Rows.Count > 0){
              if ( theDT.Rows[0]["批次管理"].ToString().ToLower()=="true"){
                theDTable.Rows[i]["批号"] = "";
              }
              else{
                theDTable.Rows[i]["批号"] = "**********";

              }
              // When 辅助量控制 is true, a null 辅助量 becomes 0 so the cell renders as editable.
              // Otherwise a null value makes that cell read-only and blanks the unit.
              if ( theDT.Rows[0]["辅助量控制"].ToString().ToLower()== "true"){
                if (theDTable.Rows[i]["辅助量"]==DBNull.Value)
                  theDTable.Rows[i]["辅助量"] = 0;
              }
              else{
                theDTable.Rows[i]["辅助量"] = DBNull.Value;
                theDTable.Rows[i]["辅助单位"] = "";
              }
            }				
				}


				if ("Name" + i.ToString() + "Row2" == strLocation){
					// Empty batches and the marker are not checked. The duplicate test and its
					// 1-based alert match the 物料编号 branch above.
					if (theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString()!="**********")
					{
						for (int j = 0; j<theDTable.Rows.Count; j++){
							if (theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() == theDTable.Rows[j]["批号"].ToString()  && theDTable.Rows[j]["物料编号"].ToString() != "" &&  theDTable.Rows[i]["物料编号"].ToString() == theDTable.Rows[j]["物料编号"].ToString() && i != j)
							{
								theDTable.Rows[i]["批号"]="";
								j++;
								i++;
								JSUtil.Alert(this,"第"+i.ToString() +"行与第"+j.ToString()+"行资料重复，请重新输入！");
								return;
							}
						}
						// The batch must have a stock row for this item in the HiddenDepot
						// warehouse, otherwise it is cleared. After a success the cached result
						// table is cleared, so the later stock query under the same table name
						// starts empty.
						strSQL = "Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"].ToString()) +"'  and  批次编号='"+ SqlText(theDTable.Rows[i]["批号"].ToString()) +"' and  仓库编号='"+ SqlText(Request["HiddenDepot"]) +"'";
						theDBZenberia.ExecuteSelectCommand(strSQL,"仓储库存_物料数量");
						if((int)theDBZenberia.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"] < 1)
						{
							theDTable.Rows[i]["批号"]="";
							JSUtil.Alert(this,"第"+ System.Convert.ToString(i+1) +"行物料仓库档无此批号！");
							return;
						}
						else{
							theDBZenberia.theDataSet.Tables["仓储库存_物料数量"].Clear();
						}
					}
				}

				// Stock is checked when the item, batch or quantity cell changes, and only when
				// both quantity and batch are present. When 现有量控制 for TFO is 'N', the method
				// returns and no check is made.
				if ("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation ||  "Name" + i.ToString() + "Row4" == strLocation){
					if (theDTable.Rows[i]["调拨数量"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() != ""){
						strSQL = "Select 现有量控制 From  系统数据_业务控制  where 业务编号='TFO'";
						theDBZenberia.ExecuteSelectCommand(strSQL,"系统数据_业务控制");
						if (theDBZenberia.theDataSet.Tables["系统数据_业务控制"].Rows[0]["现有量控制"].ToString() == "N"){
							return;
						}

						strSQL = string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'"
							,SqlText(theDTable.Rows[i]["物料编号"].ToString())
							,SqlText(theDTable.Rows[i]["批号"].ToString()==""?"**********":theDTable.Rows[i]["批号"].ToString())
							,SqlText(Request["HiddenDepot"]));
						// A missing stock row counts as 0 on hand. For example, with 现有数量 8 and
						// 调拨数量 10, the alert reports 8, and the quantity is cleared only when 批次更新
						// is 'Y'.
						Double doubValue = 0;
						theDBZenberia.ExecuteSelectCommand(strSQL,"仓储库存_物料数量");
						if (theDBZenberia.theDataSet.Tables["仓储库存_物料数量"].Rows.Count > 0){
							doubValue = (double)theDBZenberia.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
						}
						if (doubValue < System.Convert.ToDouble(theDTable.Rows[i]["调拨数量"])){
							JSUtil.Alert(this,"第"+ System.Convert.ToString(i+1) +"行的“"+ theDTable.Rows[i]["物料编号"].ToString() +"”物料库存量只有："+doubValue.ToString());
							strSQL = "Select 批次更新 From  系统数据_业务控制  where 业务编号='TFO'";
							// The cached control table is cleared first, so that Rows[0] reads
							// this query's 批次更新 rather than the earlier 现有量控制 row.
							theDBZenberia.theDataSet.Tables["系统数据_业务控制"].Clear();
							theDBZenberia.ExecuteSelectCommand(strSQL,"系统数据_业务控制");
							if (theDBZenberia.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString() == "Y"){
								theDTable.Rows[i]["调拨数量"] = DBNull.Value;
							}
						}
					}
				}

				// A non-empty reason code must exist in 基础信息_原因码表, otherwise it is cleared after
				// the alert.
				if ("Name" + i.ToString() + "Row7" == strLocation && theDTable.Rows[i]["原因码"].ToString() != ""){
					strSQL = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+ SqlText(theDTable.Rows[i]["原因码"].ToString()) +"'";
					if (theDBZenberia.ExecuteSelectCommand(strSQL,"基础信息_原因码表")<1){
						JSUtil.Alert(this,"第 "+ System.Convert.ToString(i+1) +" 行的原因码错误！");
						theDTable.Rows[i]["原因码"]="";
					}
				}
			}
		}

		/// <summary>
		/// Posted inputs are copied back by their Name{i}Row{j} names. The grid item count equals
		/// the table's row count, because the grid was last bound to this same table. After each
		/// row, only the cell named in HiddenCommonLocation is checked.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			// A postback with no stored table has nothing to rebuild.
			if (ViewState["theDTable"]==null) return;

			theDTable = (DataTable)ViewState["theDTable"];
			for (int i = 0; i<DataGridPro1.theDataGrid.Items.Count; i++){
				theDTable.Rows[i]["物料编号"] = Request.Form["Name" + i.ToString() + "Row1"];
				// A row whose stored batch is null or the marker takes the posted value unchanged.
				// Otherwise a posted marker is stored as empty, so a batch-controlled row never
				// keeps the marker.
				if (theDTable.Rows[i]["批号"]== DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********" ){
					theDTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row2"];
				}
				else{
					theDTable.Rows[i]["批号"] = ( Request.Form["Name" + i.ToString() + "Row2"]=="**********"?"":Request.Form["Name" + i.ToString() + "Row2"]);
				}
				if (Request.Form["Name" + i.ToString() + "Row4"] != ""){
					try{
						theDTable.Rows[i]["调拨数量"] = Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row4"]);
						// A quantity that parses to 0 is stored as null, so IFDataFull reports it
						// as missing. Text that fails to parse is reported and also nulled.
						if (theDTable.Rows[i]["调拨数量"].ToString()=="0"){
							theDTable.Rows[i]["调拨数量"] = DBNull.Value;
						}
					}
					catch{
						JSUtil.Alert(this,"第"+ System.Convert.ToString(i+1) +"行调拨数量类型出错，请重新输入！");
						theDTable.Rows[i]["调拨数量"] = DBNull.Value;
					}
				}
				else{
					theDTable.Rows[i]["调拨数量"] = DBNull.Value;
				}
				if (Request.Form["Name" + i.ToString() + "Row6"] != ""){
					try{
						theDTable.Rows[i]["辅助量"] = Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row6"]);
					}
					catch{
						JSUtil.Alert(this,"第"+ System.Convert.ToString(i+1) +"行辅助量类型型出错，请重新输入！");
					}
				}
				else if(theDTable.Rows[i]["辅助量"] != DBNull.Value){
					// An empty but enabled 辅助量 becomes 0, not null. This keeps the cell editable,
					// because only null renders read-only, and IFDataFull rejects 0 as missing.
					theDTable.Rows[i]["辅助量"] = 0;
				}				
				theDTable.Rows[i]["原因码"] = Request.Form["Name" + i.ToString() + "Row7"];
				
				// Only ids for columns 1, 2, 4 and 7 start a check, and only for the row whose
				// index matches.
				if (Request["HiddenCommonLocation"]!=null){
					if (Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row2" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row4" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row7"){
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}


		/// <summary>
		/// The grid is bound first, then the cells of columns 1, 2, 4, 6 and 7 are replaced by
		/// input HTML named Name{i}Row{j}. DataGridPro_TOtable reads those names back on the next
		/// postback. Columns 3 and 5 keep their bound text. Column 0 gets the row id and the click
		/// handlers used for row selection.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string strID = "";
			for (int i = 0; i<DataGridPro1.theDataGrid.Items.Count; i++){
				for (int j=0; j<DataGridPro1.theDataGrid.Columns.Count;j++){
					strID = "Name" + i.ToString() + "Row" + j.ToString();
					if (j == 0){
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strID);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
					}
					// Light blue marks the columns the user does not type into.
					if (j == 0 || j == 3 || j == 5 ){
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor =  Color.LightBlue; 
					}

					if (j == 1){
						// Values are HtmlEncoded because they are placed inside an attribute. The
						// cell id is passed to the client change, double-click and focus handlers.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strID,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strID,strID,strID);
					}
					if (j == 2){
						if (theDTable.Rows[i]["批号"] == DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********"){
							// Without batch control, the cell is read-only and always shows the
							// marker, which DataGridPro_TOtable reads back unchanged.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strID,"**********");
						}
						else{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\" >",strID,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strID,strID,strID);
						}
					}
					if (j == 4){
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strID,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strID,strID);
					}
					if (j == 6){
						if (theDTable.Rows[i]["辅助量"] == DBNull.Value){
							// A null 辅助量 renders read-only. In the editable form a stored 0 shows
							// as blank, so the user sees an empty field to fill.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strID,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
						else{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", strID,(theDTable.Rows[i][j].ToString()=="0"?"":Server.HtmlEncode(theDTable.Rows[i][j].ToString())));
						}
					}
					if (j == 7){
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strID,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strID,strID,strID);
					}
				}
			}
			
		}

		/// <summary>
		/// This builds "select top 0 仓储库存_业务子表.行号 as 序号, ..." so the DataTable gets columns named
		/// like the grid headers, in grid order, with no rows. With no rows returned, the join of
		/// the two tables adds nothing.
		/// </summary>
		private void DataGridPro_Init()
		{
			strShowFileds[0]="仓储库存_业务子表.行号  as   序号";		
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="仓储库存_业务子表.批次编号   批号";
			strShowFileds[3]="仓储库存_业务子表.库存单位";
			strShowFileds[4]="仓储库存_业务子表.采购数量  as  调拨数量";
			strShowFileds[5]="物料档案_数量档案.辅助单位";
			strShowFileds[6]="仓储库存_业务子表.辅助量";
			strShowFileds[7]="仓储库存_业务子表.原因码";		

			string strSelectCmd = "select top 0  " + strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++){
				strSelectCmd = strSelectCmd + "," + strShowFileds[i];		
			}

			strSelectCmd = strSelectCmd + "  from  仓储库存_业务子表 ,物料档案_数量档案 ";
		
			DBZenberia theDBZenberia = new DBZenberia();		 
			theDBZenberia.ExecuteSelectCommand(strSelectCmd,"仓储库存_业务子表");
			theDTable = (DataTable)theDBZenberia.theDataSet.Tables["仓储库存_业务子表"];

			// The grid starts with five blank rows.
			for (int i = 0; i<5; i++){
				theDTable.Rows.Add(theDTable.NewRow());		
			}
			ShowDataGrid(theDTable);
			// Later postbacks reload the table from here instead of querying again.
			ViewState["theDTable"] = theDTable;
			
		}

		/// <summary>
		/// Column 0 is renumbered from 1 on every bind, so 序号 always matches the row's position.
		/// For example, after deleting the second of four rows the numbers become 1, 2, 3.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			for (int i = 1; i<=DT.Rows.Count; i++){
				DT.Rows[i-1][0] = i;
			}
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Single quotes are doubled for embedding in quoted SQL literals, so a'b becomes a''b, and
		/// null becomes an empty string.
		/// </summary>
		private string SqlText(string strValue)
		{
			if (strValue == null) return "";
			return strValue.Replace("'", "''");
		}

		/// <summary>
		/// The meaning is inverted: true means not ready to save. It returns true at the first item
		/// row missing a batch, a quantity or a non-zero 辅助量, or when no row has an item. Rows
		/// without an item are ignored, the batch marker passes, and ++i only turns the index into
		/// a 1-based row number before returning.
		/// </summary>
		private bool IFDataFull()
		{
			bool blnRet = true;
			for (int i = 0; i<theDTable.Rows.Count; i++){
				if ( theDTable.Rows[i]["物料编号"].ToString() != ""){
					blnRet = false;
					if ( theDTable.Rows[i]["批号"].ToString() !="**********" && theDTable.Rows[i]["批号"].ToString() == ""){
						JSUtil.Alert(this,"第"+(++i).ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if ( theDTable.Rows[i]["调拨数量"].ToString() == ""){
						JSUtil.Alert(this,"第"+(++i).ToString()+"行的调拨数量不能为空，请输入！");
						return true;
					}
					if ( theDTable.Rows[i]["辅助量"] != System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString() == "0"){
						JSUtil.Alert(this,"第"+(++i).ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}
			if (blnRet){
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return blnRet;
		}

		/// <summary>
		/// Returns -1 after a validation failure or any failed statement, and 0 after commit.
		/// Session["strMatter"] supplies, by position, the counter prefix [0], the document number
		/// [1], the document date [2], the 调出仓库 [3] and the 调入仓库 [4]. All writes share one
		/// transaction.
		/// </summary>
		private int AddSave()
		{			
			if (IFDataFull()) return -1;

			string strQualityWgt = "";
			SqlCommand dcmAdd = new SqlCommand();
			
			dcmAdd.Connection = sqlConnection1;

			SqlDataReader theSqlDataReader;
			
			string[] strMatter = (string[])Session["strMatter"];
			sqlConnection1.Open();
			SqlTransaction theTrans = sqlConnection1.BeginTransaction();
			dcmAdd.Transaction = theTrans;

			// The number counter is advanced only when a prefix is present.
			if (strMatter[0] != ""){
				dcmAdd.CommandText = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='TFO' and  级数='2' and 前缀='{0}'",SqlText(strMatter[0]));
				try{
					dcmAdd.ExecuteNonQuery();
				}
				catch(Exception ex){
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + ex.Message.ToString());
					theTrans.Rollback();
					sqlConnection1.Close();				
					return -1;
				}
			}

			// Two header rows, TFO and TFI, share one document number and are sent as one batch.
			dcmAdd.CommandText = string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人,调出仓库,调入仓库) values ('TFO','{0}','{1}','{2}','OP','R','{3}','{4}','{5}','{6}','{7}','{8}')", SqlText(strMatter[1]),SqlText(strMatter[2]), "", System.DateTime.Now.ToString(), SqlText(Session["uid"].ToString()), System.DateTime.Now.ToString(), SqlText(Session["uid"].ToString()), SqlText(strMatter[3]), SqlText(strMatter[4]));
			dcmAdd.CommandText = dcmAdd.CommandText + string.Format("\n  insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人,调出仓库,调入仓库) values ('TFI','{0}','{1}','{2}','OP','R','{3}','{4}','{5}','{6}','{7}','{8}')", SqlText(strMatter[1]),SqlText(strMatter[2]), "", System.DateTime.Now.ToString(), SqlText(Session["uid"].ToString()), System.DateTime.Now.ToString(), SqlText(Session["uid"].ToString()), SqlText(strMatter[3]), SqlText(strMatter[4]));			
			try{
				dcmAdd.ExecuteNonQuery();
			}
			catch(Exception ex){
				theTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" +  ex.Message.ToString());
				return -1;
			}

      bool blnQuickCreate=false;
			// 批次更新 'Y' decides whether the stored procedure runs after the inserts. The reader is
			// closed before the command is reused on the same connection.
			dcmAdd.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='TFO'";
			theSqlDataReader = dcmAdd.ExecuteReader();
			if (theSqlDataReader.Read()){
				if (theSqlDataReader[0].ToString().ToUpper() == "Y") blnQuickCreate= true;
      }
      theSqlDataReader.Close();
			
			// intRow numbers only the saved rows, with no gaps, so filled grid rows 1 and 3 are
			// saved as 行号 1 and 2.
			int intRow = 1;
			for (int i = 0; i<theDTable.Rows.Count; i++){
				if (theDTable.Rows[i]["物料编号"].ToString() != ""){
					// Each item row writes matching TFO and TFI detail rows. The quantity goes
					// into both 数量 and 采购数量, and an empty 辅助量 is written as SQL null.
					dcmAdd.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调出仓库 )values ('TFO','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}')" , SqlText(strMatter[1]),intRow.ToString(),"",  "null", SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["库存单位"].ToString()), SqlText(strMatter[4]), theDTable.Rows[i]["调拨数量"].ToString(), theDTable.Rows[i]["调拨数量"].ToString(), "", 1, strQualityWgt,SqlText(theDTable.Rows[i]["原因码"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()),theDTable.Rows[i]["辅助量"].ToString()=="" ?"null":theDTable.Rows[i]["辅助量"].ToString(),SqlText(strMatter[3]));			
					dcmAdd.CommandText = dcmAdd.CommandText + string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调出仓库 )values ('TFI','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}')" , SqlText(strMatter[1]),intRow.ToString(),"",  "null", SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["库存单位"].ToString()), SqlText(strMatter[4]), theDTable.Rows[i]["调拨数量"].ToString(), theDTable.Rows[i]["调拨数量"].ToString(), "", 1, strQualityWgt,SqlText(theDTable.Rows[i]["原因码"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()),theDTable.Rows[i]["辅助量"].ToString()=="" ?"null":theDTable.Rows[i]["辅助量"].ToString(),SqlText(strMatter[3]));			
					try{
						dcmAdd.ExecuteNonQuery();
					}
					catch(Exception ex){
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" +  ex.Message.ToString());
						theTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					intRow = intRow + 1;
				}
			}			
			// The procedure gets the document number as a parameter inside the same transaction.
			// Parameters are cleared first because the command object is reused.
			if (blnQuickCreate){
				dcmAdd.CommandText = "exec pr_invAffirmSaved 'TFO', @docNo";
				dcmAdd.Parameters.Clear();
				dcmAdd.Parameters.AddWithValue("@docNo",strMatter[1]);
				try{
					dcmAdd.ExecuteNonQuery();
				}
				catch(Exception ex){
					theTrans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为：" +  ex.Message.ToString());
					return -1;
				}
			}
			// Commit is reached only after every step succeeds. Each earlier failure rolls back,
			// so the counter increment and the inserts never persist on their own.
			theTrans.Commit();
			sqlConnection1.Close();

			return 0;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the handlers before base.OnInit raises Init, so the grid
		/// columns exist before Page_Load runs.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.removecreate_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.removecreate_main_downAdd_PreRender);

		}
		/// <summary>
		/// The connection string comes from the BrametraSqlConnectionString app setting, and the
		/// connection is opened only inside AddSave.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#endregion

		/// <summary>
		/// The large PageSize keeps every row on one page. Only columns 0, 3 and 5 are bound to
		/// data fields, because DataGridPro_Text replaces the others with inputs. The headers of
		/// columns 0, 1 and 4 get the MustFillItem class.
		/// </summary>
		private void removecreate_main_downAdd_Init(object sender, System.EventArgs e)
		{
			// 在此处放置初始化用户控件的代码
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full ;
			DataGridPro1.PageSize = 10000;
			DataGridPro1.szColumnsWidth = "32,100,68,60,70,60,70,60";
			
			strShowFileds = new string[8];
			strShowFileds[0]="序号";		
			strShowFileds[1]="物料编号";
			strShowFileds[2]="批号";
			strShowFileds[3]="库存单位";
			strShowFileds[4]="调拨数量";
			strShowFileds[5]="辅助单位";
			strShowFileds[6]="辅助量";
			strShowFileds[7]="原因码";		


			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++){
				BoundColumn theBoundColumn = new BoundColumn();
				theBoundColumn.HeaderText = strShowFileds[i];
				if (i == 0 || i == 3 || i ==5){
					theBoundColumn.DataField = strShowFileds[i];
				}
				if (i == 0 || i == 1 || i==4 ){
					theBoundColumn.HeaderStyle.CssClass = "MustFillItem" ;
				}
				DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
			}
		}

		private void removecreate_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			// The posted hidden values are echoed back into the form, so the client script and the
			// next postback can read them.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
			RegisterHiddenField("HiddenDepot",Request["HiddenDepot"]);
		}
	}
}
