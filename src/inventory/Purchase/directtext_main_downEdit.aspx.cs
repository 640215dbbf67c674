/*
 * Edits the detail rows of a '6301' business document inside a framed page. Each row points at a
 * receipt line (收料单号 + 行号) in 仓储库存_采购记录, and the user fills in warehouse, batch, 验收数量, auxiliary
 * quantity and reason code. The working DataTable is kept in ViewState between postbacks:
 * DataGridPro_TOtable copies the posted inputs back into it, DataGridPro_NumberToValue checks a
 * changed cell against the database and fills the columns that depend on it, and DataGridPro_Text
 * rebinds the grid and renders every cell as a named HTML input. Picker dialogs take two
 * postbacks: the first opens the dialog and remembers the target cell, and the second applies the
 * chosen value from Session["thingNumber"]. Session["Event"] drives adding rows, deleting rows and
 * EditSave, which rewrites the header, the detail rows and the accumulated quantities in one
 * transaction.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using brametra.CustomControl;

	/// <summary>
	/// Code-behind page whose grid cells are plain HTML inputs named "Name{row}Row{column}", so
	/// every edit comes back through Request.Form and not through server controls.
	/// </summary>
	public class directtext_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Used only by EditSave, which opens it, runs all writes in one transaction on it, and
		/// closes it on every return path it handles.
		/// </summary>
		protected 	System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Grid control whose inner theDataGrid receives one BoundColumn per entry of strShowFileds
		/// in directtext_main_downEdit_Init.
		/// </summary>
		protected  brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Allocated with 12 entries in directtext_main_downEdit_Init and holding grid column names
		/// there; DataGridPro_Init overwrites the entries with SQL select expressions whose aliases
		/// must equal those column names, in the same order.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working rows for the current request, always taken from ViewState["DTable"], so changes
		/// made to this object are what the next postback sees.
		/// </summary>
		protected DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Any request without a logged-in user id is sent to the login page before any grid
			// work is done.
			if(Session["uid"] == null || Session["uid"].ToString() ==""){
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
				
			UIUtil.ResetDataGridColumnWidth(DataGridPro1,472);

			// The first load fills the grid from the document given by strNumber and clears any
			// picker value left in the session, so a stale selection cannot be written into this
			// grid.
			if (!this.Page.IsPostBack){
				if((Request.QueryString["strNumber"] != null) & (Request.QueryString["strNumber"] != "")){
					DataGridPro_Init (Request.QueryString["strNumber"]);				
				}
				DataGridPro_Text ();
				Session["thingNumber"] = null;
			}else if(Session["thingNumber"] == null || ViewState["KindCommon"] == null){
				DataGridPro_TOtable ();
				DataGridPro_Text ();
			}

			if (ViewState["KindCommon"] != null && Session["thingNumber"] != null ){				
				// Dispatch uses the last four characters of the target cell name: "Name3Row1"
				// gives "Row1", "Name3Row11" gives "ow11" and "Name3Row5" gives "Row5", which
				// keeps column 1 and column 11 apart.
				switch (ViewState["KindCommon"].ToString().Substring (ViewState["KindCommon"].ToString().Length-4 ,4)){
					case "Row1":
						DataGridPro_InsertNumber (ViewState["KindCommon"].ToString() ,Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					case "ow11":
						DataGridPro_InsertNumber (ViewState["KindCommon"].ToString() ,Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					case "Row5":
						// The warehouse picker leaves a string array in the session, and only its
						// first element is used as the warehouse code.
						DataGridPro_InsertNumber (ViewState["KindCommon"].ToString() ,((string [])Session["thingNumber"])[0]);
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					}				
			}
			else if((Request["HiddenCommon"] != null) && (Request["HiddenCommon"].Length > 4 )  ){
				switch (Request["HiddenCommon"].Substring (Request["HiddenCommon"].Length-4,4)){
					case "Row1":						
						// Filter handed to the receipt chooser: only lines with 有无订单='S' that are
						// not marked 检验维修='Y', the same rules DataGridPro_NumberToValue enforces
						// when a number is typed by hand.
						Session["strWhere"]="仓储库存_采购记录.有无订单='S' and  coalesce(仓储库存_调整子表.检验维修,'')<>'Y' ";
						JSUtil.OpenDialog (this,"formAccept_choose.aspx" ,480 ,500 ,"directtext_main_downEdit");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "ow11":
						JSUtil.OpenDialog (this,"cause_choose.aspx" ,240 ,500 ,"directtext_main_downEdit");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "Row5":
						JSUtil.OpenDialog (this,"depot_choose_dialog.aspx" ,380 ,500 ,"directtext_main_downEdit");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					}
			}
			// Commands arrive through Session["Event"], and each is reset after it is handled so
			// it runs only once.
			if(Session["Event"] != null){
				switch (Session["Event"].ToString()){
					case "DelRow":
						// The selected row is identified by the id of its first cell,
						// "Name{i}Row0", which DataGridPro_Text assigns.
						DataGridPro_DelRow (Request["HiddenCommonLocation"]);
						DataGridPro_Text ();
						Session["Event"] = null;
						break;
					case "AddRow":
						// DTable is the object held in ViewState["DTable"], so the blank row added
						// here is still there on the next postback.
						DTable.Rows.Add (DTable.NewRow());
						ShowDataGrid(DTable);	
						DataGridPro_Text ();
						Session["Event"] = null;
						break;
					case "EditSave":
						Session["Event"] = null;
						// A failed save marks the event as EditSaveMiss and resubmits the top
						// frame. A successful save refreshes the left frame and sends both main
						// frames to the read-only pages for document number strMatter[1].
						if(EditSave() == -1){
							Session["Event"] = "EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].directtext_top");												
						}else{
							Session["Event"] = "ShowAll";							
							Session["EventArg"] = "Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].directtext_left.submit();\n parent.frames[\"frame_main_top\"].location=\"directtext_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string [])Session["strMatter"])[1]) + "\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directtext_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string [])Session["strMatter"])[1]) + "\"");
						}
						break;
					}
			}
			// PreRender re-registers both hidden fields with this request's values; this script
			// blanks them in the browser so the next submit does not replay the same command.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, for example O'Neil
		/// becomes O''Neil; null gives an empty string.
		/// </summary>
		private static string SqlText (string strValue){
			return strValue == null ? "" : strValue.Replace ("'","''");
		}

		#region 表格式加载与编辑相关
		
		/// <summary>
		/// Refuses to delete when fewer than two rows exist, so the grid keeps at least one row. It
		/// removes only the first row whose first-cell id matches, and rebinding renumbers 序号.
		/// </summary>
		private void DataGridPro_DelRow (string strLocation){
			//这是数据表的操作。//
			DTable = (DataTable)this.ViewState["DTable"];
			if(DTable.Rows .Count	< 2){
				return ;
			}
			for(int i = 0;i <DTable.Rows.Count ;i ++){
				if(("Name" + i.ToString()  + "Row0")  == strLocation   ){
					DTable.Rows.RemoveAt (i);
					ShowDataGrid (DTable);					
					return ;
				}
			}	
		}
		/// <summary>
		/// For a receipt pick, strNumber has the form "单号.行号" and is split at the first dot. For
		/// example, "R001.3" sets 收料单号 "R001" and 行号 3. A 行号 that does not convert is ignored and
		/// the old value stays. Receipt and warehouse picks are then checked by
		/// DataGridPro_NumberToValue; a reason-code pick is stored as chosen.
		/// </summary>
		private void DataGridPro_InsertNumber (string strLocation ,string strNumber){
			DTable = (DataTable)this.ViewState["DTable"];
			for(int i = 0;i <DTable.Rows.Count ;i++){
				if(("Name" + i.ToString() + "Row1")==strLocation){
					DTable.Rows[i]["收料单号"] = strNumber.Substring (0,strNumber.IndexOf ("."));
					try{
						DTable.Rows[i]["行号"] = Convert.ToInt16 (strNumber.Substring (strNumber.IndexOf (".") + 1 , strNumber.Length - strNumber.IndexOf (".") -1 ));
					}catch{}
					DataGridPro_NumberToValue (strLocation);
				}else if(("Name" + i.ToString() + "Row5")==strLocation){
					DTable.Rows[i]["仓库编号"] = strNumber;
					DataGridPro_NumberToValue (strLocation);
				}else if(("Name" + i.ToString() + "Row11")==strLocation){
					DTable.Rows[i]["原因码"] = strNumber;
				}
			}	
			DataGridPro_Text ();
		}
		/// <summary>
		/// Checks the changed cell of one row and fills dependent columns. For a receipt cell (Row1
		/// or Row2) it checks for a duplicate, for the line's existence and for the inspection
		/// flag, then copies the line's data and applies the supplier, currency, batch and
		/// auxiliary rules. For Row5 and Row11 it checks the warehouse and the reason code. On
		/// every rejection it clears the offending value, shows an alert with the 1-based row
		/// number, and stops.
		/// </summary>
		private void DataGridPro_NumberToValue (string strLocation){
			DBZenberia Hexiedb  =new DBZenberia();
			DTable = (DataTable)this.ViewState["DTable"];
			string str;
			for(int i =0;i < DTable.Rows.Count ;i ++) {
				if("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() +"Row2" == strLocation ){				
					if(DTable.Rows[i]["收料单号"].ToString () ==""){
						// Clearing every column, column 0 included, empties a row whose receipt
						// number was erased; ShowDataGrid renumbers column 0 on the next bind.
						for(int j =0;j < DTable.Columns.Count ;j ++){
							DTable.Rows[i][j] = DBNull.Value;
						}	
						return ;
					}				
					if(DTable.Rows[i]["行号"].ToString () ==""){
						return ;
					}
					// The increments only turn indexes into 1-based row numbers for the message,
					// and the method returns at once. For example, a clash between rows 0 and 2
					// reports "第1行" and "第3行".
					for(int j = 0;j <DTable.Rows.Count ;j ++){
						if(j !=i && DTable.Rows[i]["收料单号"].ToString () == DTable.Rows[j]["收料单号"].ToString() && DTable.Rows[i]["行号"].ToString () == DTable.Rows[j]["行号"].ToString()){
							DTable.Rows[i]["行号"]  = DBNull.Value;
							j++;
							i ++;
							JSUtil.Alert (this,"第" + i.ToString() + "行输入的收料单号和行号与第" + (j).ToString() + "行收料单号和行号重复，请重新输入！");
							return ;
						}
					}
					// 行号 comes from the table's numeric value and is placed unquoted; only the
					// receipt number is quoted and escaped.
					str = String.Format ("select  单据编号  from    仓储库存_采购记录 where 有无订单='S' and  单据编号='{0}' and  单据行号={1}" ,SqlText(DTable.Rows[i]["收料单号"].ToString ()) ,DTable.Rows[i]["行号"].ToString ());
				
					Hexiedb.ExecuteSelectCommand  (str,"仓储库存_采购记录");
					// With no receipt line of type 'S' under that number and line, 行号 is cleared
					// and the user must enter it again.
					if(Hexiedb.theDataSet.Tables["仓储库存_采购记录"].Rows.Count <1){
						DTable.Rows[i]["行号"] =DBNull.Value;
						i++;
						JSUtil.Alert (this,"第" + i.ToString() + "行输入的收料单号不存在，请重新输入！");
						return ;
					}
					// A line whose 检验维修 flag is 'Y' under business code '6101' is rejected,
					// matching the chooser filter in Page_Load.
					str = String.Format ("select coalesce(检验维修,'')  from 仓储库存_调整子表 where 业务编号='6101' and 单据编号='{0}' and  行号={1}" ,SqlText(DTable.Rows[i]["收料单号"].ToString ()) ,DTable.Rows[i]["行号"].ToString ());
					Hexiedb.ExecuteSelectCommand  (str,"仓储库存_调整子表");
					if(Hexiedb.theDataSet.Tables["仓储库存_调整子表"].Rows.Count >0 && Hexiedb.theDataSet.Tables["仓储库存_调整子表"].Rows[0][0].ToString ()=="Y"){
						DTable.Rows[i]["行号"] =DBNull.Value;
						i++;
						JSUtil.Alert (this,"第" + i.ToString () + "行收料单已转IQC作业！" );
						return ;
					}
				
					// 在检量 is 到货 minus 退货 minus 验收, with missing values counted as 0. For example,
					// 100 arrived, 10 returned and 30 accepted gives 在检量 60.
					str=String.Format ("Select  仓储库存_采购记录.仓库编号,仓储库存_采购记录.物料编号,仓储库存_采购记录.采购单位,仓储库存_采购记录.供应商,仓储库存_采购记录.货币名称,基础信息_供应商档案.供应商名称,coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量,物料档案_数量档案.辅助单位,物料档案_控制档案.批次管理,物料档案_控制档案.辅助量控制  from 仓储库存_采购记录  left outer join 基础信息_供应商档案 on (仓储库存_采购记录.供应商=基础信息_供应商档案.供应商编号)   left outer join 仓储库存_表变数量  on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号 and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号 and   仓储库存_表变数量.数据表名='仓储库存_采购记录' )  LEFT OUTER JOIN  物料档案_数量档案 ON 仓储库存_采购记录.物料编号 = 物料档案_数量档案.物料编号   LEFT OUTER JOIN  物料档案_控制档案 ON 仓储库存_采购记录.物料编号 = 物料档案_控制档案.物料编号  where  仓储库存_采购记录.单据编号='{0}' and  仓储库存_采购记录.单据行号={1} " ,
						SqlText(DTable.Rows[i]["收料单号"].ToString ()),DTable.Rows[i]["行号"].ToString ());
					Hexiedb.ExecuteSelectCommand (str,"储库存_采购记录");
					DataTable theTable;
					theTable = Hexiedb.theDataSet.Tables["储库存_采购记录"];
					// Counts rows that have a receipt number, the current one included. The
					// supplier and currency checks apply only when some other row is also filled,
					// so the first receipt entered sets the reference values.
					int intCount =0;
					for(int k =0 ;k <DTable.Rows.Count ;k ++){
						if(DTable.Rows[k]["收料单号"].ToString () !=""){
							intCount++;
						}
					}
					// A supplier different from the reference clears both 收料单号 and 行号 of this row.
					if(ViewState["provider"] != null && intCount > 1){
						if(ViewState["provider"].ToString () !=theTable.Rows[0]["供应商"].ToString() ){
							DTable.Rows[i]["收料单号"] ="";
							DTable.Rows[i]["行号"] =DBNull.Value;
							i++;
							JSUtil.Alert (this,"    第" + i.ToString() +"行输入的收料单号中的供应商与别的收料单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
							return ;
						}
					}
					if(ViewState["strMoney"] != null && intCount > 1){
						if(ViewState["strMoney"].ToString () !=theTable.Rows[0]["货币名称"].ToString() ){
							DTable.Rows[i]["收料单号"] ="";
							DTable.Rows[i]["行号"] =DBNull.Value;
							i++;
							JSUtil.Alert (this,"    第" + i.ToString() +"行输入的收料单号中的货币名称与别的收料单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
							return ;
						}
					}

					DTable.Rows[i]["物料编号"] = theTable.Rows[0]["物料编号"];
					DTable.Rows[i]["仓库编号"] = theTable.Rows[0]["仓库编号"];
					DTable.Rows[i]["单位"] = theTable.Rows[0]["采购单位"];
					DTable.Rows[i]["在检量"] = theTable.Rows[0]["在检量"];
					DTable.Rows[i]["辅助单位"] = theTable.Rows[0]["辅助单位"];
					// Writes "supplier.name" into the top frame's txtManufacturer field, escaped
					// with JsText because it is placed inside a single-quoted script string.
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_top\"].directtext_main_topEdit.txtManufacturer.value='" + JsText(theTable.Rows[0]["供应商"].ToString()+ "." + theTable.Rows[0]["供应商名称"].ToString())+ "'");
					// Records this supplier and currency as the reference that later rows are
					// compared with.
					ViewState["provider"] = theTable.Rows[0]["供应商"].ToString();
					ViewState["strMoney"] = theTable.Rows[0]["货币名称"].ToString();
							
					// For batch-managed material, the "**********" marker or a null becomes "",
					// which forces an entry because IFDataFull rejects an empty batch. Other
					// material gets the marker, which DataGridPro_Text renders read-only. For
					// auxiliary-controlled material, a null auxiliary quantity becomes 0;
					// otherwise the quantity is nulled and the auxiliary unit cleared.
					str = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(DTable.Rows[i]["物料编号"].ToString()) + "'";
					Hexiedb.ExecuteSelectCommand (str,"物料档案_控制档案_批次管理_辅助量控制");
					theTable = Hexiedb.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(theTable.Rows.Count > 0){
						if(theTable.Rows[0]["批次管理"].ToString().ToLower () == "true"){
							if(DTable.Rows[i]["批号"].ToString() == "**********" || DTable.Rows[i]["批号"] == DBNull.Value){
								DTable.Rows[i]["批号"] = "";
							}
						}else{
							DTable.Rows[i]["批号"] = "**********";
						}
						if(theTable.Rows[0]["辅助量控制"].ToString().ToLower () == "true"){
							if(DTable.Rows [i]["验收辅助量"] == DBNull.Value){
								DTable.Rows[i]["验收辅助量"] = 0;
							}
						}else{
							DTable.Rows [i]["验收辅助量"] =DBNull.Value ;
							DTable.Rows [i]["辅助单位"] ="" ;
						}
					}
					
				}
				if("Name" + i.ToString() + "Row5" == strLocation &&DTable.Rows[i]["仓库编号"].ToString () !=""){
					// Wrapping 负责人 in commas matches whole list entries only. If 负责人 is "E1,E12",
					// user E1 matches ",E1,E12," like "%,E1,%", while user E2 does not.
					str = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(DTable.Rows[i]["仓库编号"].ToString ()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" +SqlText(Session["uid"].ToString ()) +  "')+',%')";
					// A result below 1 is treated as no matching warehouse for this user, and the
					// code is cleared.
					if(Hexiedb.ExecuteSelectCommand (str,"仓储库存_仓库编号")<1){
						JSUtil.Alert (this,"你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["仓库编号"] ="";
						return ;
					}
				}
				if("Name" + i.ToString() + "Row11" == strLocation &&DTable.Rows[i]["原因码"].ToString () !=""){
					str = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(DTable.Rows[i]["原因码"].ToString ()) + "'";
					// An unknown reason code is cleared; unlike the other checks, the loop then
					// goes on.
					if(Hexiedb.ExecuteSelectCommand (str,"基础信息_原因码表")<1){
						JSUtil.Alert (this,"你输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"] ="";
					}
				}
			}
		}
		/// <summary>
		/// Copies each rendered row's posted inputs back into DTable by input name, one grid item
		/// per DTable row. It does nothing when no table was ever stored in ViewState.
		/// </summary>
		private void DataGridPro_TOtable (){
			if(this.ViewState["DTable"] == null){
				return ;
			}
			DTable = (DataTable)this.ViewState["DTable"];

			for(int intI =0;intI <DataGridPro1.theDataGrid.Items.Count ;intI ++){
				DTable.Rows[intI]["收料单号"] = Request.Form["Name" + intI.ToString() + "Row1"];
				// 行号 must convert to Int16. If it fails, the row keeps its previous value and an
				// alert names the row.
				if(Request.Form["Name" + intI.ToString() + "Row2"] != ""){
					try{
						DTable.Rows[intI]["行号"] = Convert.ToInt16 (Request.Form["Name" + intI.ToString() + "Row2"]);
					}catch{
						JSUtil.Alert (this,"第" + Convert.ToString(intI+ 1) + "行的行号类型出错，请重新输入！");
					}
				}else{
					DTable.Rows[intI]["行号"] = DBNull.Value;
				}
				
				DTable.Rows[intI]["仓库编号"] = Request.Form["Name" + intI.ToString() + "Row5"] ;
				// When the row has no batch or has the marker, the posted value is taken as is, so
				// the read-only input sends the marker back unchanged. Otherwise a posted marker
				// is turned into "".
				if(DTable.Rows[intI]["批号"] == DBNull.Value || DTable.Rows[intI]["批号"].ToString () == "**********") {
					DTable.Rows[intI]["批号"] =Request.Form["Name" + intI.ToString() + "Row7"] ;
				}else{
					DTable.Rows[intI]["批号"] =(Request.Form["Name" + intI.ToString() + "Row7"] == "**********" ? "": Request.Form["Name" + intI.ToString() + "Row7"] );
				}
				
				// An accepted quantity above 在检量 is cleared with an alert. For example, 在检量 60 and
				// input 75 leaves the cell empty. Text that does not parse is cleared as well.
				if(Request.Form["Name" + intI.ToString() + "Row8"] != ""){
					try{
						DTable.Rows[intI]["验收数量"] = Convert.ToSingle (Request.Form["Name" + intI.ToString() + "Row8"]);
						if(DTable.Rows[intI]["在检量"].ToString () !="" && (double)DTable.Rows[intI]["验收数量"] > (double)DTable.Rows[intI]["在检量"]){
							DTable.Rows[intI]["验收数量"] = DBNull.Value;
							JSUtil.Alert (this,"第 " + Convert.ToString(intI+ 1) + " 行验收数量不能大于在检量，请重新输入！");
						}
					}catch{
						JSUtil.Alert (this,"第" + Convert.ToString(intI+ 1) + "行验收数量类型出错，请重新输入！");
						DTable.Rows[intI]["验收数量"] = System.DBNull.Value;
					}
				}else{
					DTable.Rows[intI]["验收数量"] = DBNull.Value;
				}

				// An empty auxiliary input becomes 0 on rows that already had a value, and stays
				// null on other rows, so it keeps rendering read-only.
				if(Request.Form["Name" + intI.ToString() + "Row10"] != ""){
					try{
						DTable.Rows[intI]["验收辅助量"] = Convert.ToSingle (Request.Form["Name" + intI.ToString() + "Row10"]);
					}catch{
						JSUtil.Alert (this,"第" + Convert.ToString(intI+ 1) + "行验收辅助量类型型出错，请重新输入！");
					}
				}else if(DTable.Rows[intI]["验收辅助量"] != DBNull.Value ){
					DTable.Rows[intI]["验收辅助量"] =0 ;
				}
				DTable.Rows[intI]["原因码"] = Request.Form["Name" + intI.ToString() + "Row11"];
		
				// HiddenCommonLocation names the cell the browser reported as changed, and only
				// receipt, line, warehouse and reason cells trigger checks. The check runs when
				// the loop reaches that row, so later rows still hold the previous request's
				// values at that moment.
				if(Request["HiddenCommonLocation"]  !=null){
					if(Request["HiddenCommonLocation"].ToString() ==  "Name" + intI.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() ==  "Name" + intI.ToString() + "Row2" || Request["HiddenCommonLocation"].ToString() ==  "Name" + intI.ToString() + "Row5"
						|| Request["HiddenCommonLocation"].ToString() ==  "Name" + intI.ToString() + "Row11"){
						
						DataGridPro_NumberToValue (Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}

		/// <summary>
		/// Loads the saved detail lines of document strID with business code '6301', each joined to
		/// its receipt line and quantity totals. The select aliases equal the grid column names,
		/// and 货币名称 is appended as an extra column that the grid does not show.
		/// </summary>
		private void DataGridPro_Init (string strID){

			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号" ;
			strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 收料单号" ;
			strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号" ;
			strShowFileds[3] = "仓储库存_业务子表.物料编号";
			strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
			// This document's own 采购数量 is added back because the saved 验收数量 total already contains
			// it. For example, 到货 100, 退货 10 and 验收 50, of which 20 belong to this document, gives
			// 100+20-10-50 = 60.
			strShowFileds[6] = "coalesce(仓储库存_表变数量.到货数量,0)+仓储库存_业务子表.采购数量  -coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量";
			strShowFileds[7] = "仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8] = "仓储库存_业务子表.采购数量  as  验收数量";
			strShowFileds[9] = "物料档案_数量档案.辅助单位" ;
			strShowFileds[10] = "仓储库存_业务子表.辅助量 as  验收辅助量";
			strShowFileds[11] = "仓储库存_业务子表.原因码";
			String strSqlBlock = "select  " + strShowFileds[0];
			for(int intI = 1;intI <= strShowFileds.GetUpperBound (0) ;intI++){
				strSqlBlock = strSqlBlock  + "," + strShowFileds[intI];
			}
			strSqlBlock =strSqlBlock + ",仓储库存_业务子表.货币名称  from  仓储库存_采购记录"
								+"  left outer join 仓储库存_表变数量  on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号   and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号  "
								+ "and 仓储库存_表变数量.数据表名='仓储库存_采购记录')  "
								+ "LEFT OUTER JOIN  物料档案_数量档案 ON (仓储库存_采购记录.物料编号 = 物料档案_数量档案.物料编号)  "
								+ ",仓储库存_业务子表  where 仓储库存_业务子表.业务编号='6301' and  仓储库存_业务子表.采购订单号=仓储库存_采购记录.单据编号" +
				 					" and  仓储库存_业务子表.采购订单行号=仓储库存_采购记录.单据行号 and 仓储库存_业务子表.单据编号=" + "'" + SqlText(strID) + "'";

			DBZenberia Hexiedb =new DBZenberia();
			Hexiedb.ExecuteSelectCommand( strSqlBlock,"仓储库存_业务子表" );
			DTable = Hexiedb.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid (DTable);
			// Storing the table and seeding strMoney and provider lets the consistency checks in
			// DataGridPro_NumberToValue compare new receipts against the rows already saved.
			ViewState["DTable"] = DTable;
			if(DTable.Rows.Count > 0 ){
				ViewState["strMoney"] = DTable.Rows[0]["货币名称"].ToString() ;
			}
			strSqlBlock = "Select  仓储库存_业务主表.业务单位 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6301' and  单据编号=" + "'" + SqlText(strID) + "'";
			
			Hexiedb.ExecuteSelectCommand (strSqlBlock,"仓储库存_业务主表");			
			if(Hexiedb.theDataSet.Tables["仓储库存_业务主表"].Rows.Count > 0){
				ViewState["provider"] = Hexiedb.theDataSet.Tables["仓储库存_业务主表"].Rows[0]["业务单位"].ToString ();
			}
		}
		/// <summary>
		/// Overwrites column 0 with 1-based positions (row 0 gets 1), so 序号 always reflects the
		/// current order and not the loaded value.
		/// </summary>
		private void ShowDataGrid (DataTable DT){
			for(int i = 1;i	<= DT.Rows.Count ;i ++){
				DT.Rows[i-1][0] = i;
			}			
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// Rebinds the grid and replaces each cell's text with an input named
		/// "Name{row}Row{column}", the naming that DataGridPro_TOtable, DataGridPro_InsertNumber,
		/// DataGridPro_NumberToValue and DataGridPro_DelRow rely on.
		/// </summary>
		private void DataGridPro_Text (){
			ShowDataGrid (DTable);
			string strNameBlock="";
			for(int intI =0;intI <DataGridPro1.theDataGrid .Items.Count ;intI ++){
				for(int intJ =0;intJ <DataGridPro1.theDataGrid .Columns.Count ;intJ ++){
					strNameBlock = "Name" + intI.ToString() + "Row" + intJ.ToString();					
					// The first cell gets the id and click handlers used to select a row for
					// deletion.
					if(intJ ==0){
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[(0)].Attributes.Add("onclick",@"Color_OnClick(this)");
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[(0)].Attributes.Add("onblur",@"Color_Onblur(this)");
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[(0)].Attributes.Add("id" ,strNameBlock);
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[(0)].Style.Add ("TEXT-ALIGN","center");
					}
					
					// These columns are display-only: they get a colour but no input, so
					// DataGridPro_TOtable never reads them from the form.
					switch (intJ){
						case 0:
						case 3:
						case 4:
						case 6:
						case 9:
							((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[(intJ)].BackColor= Color.LightBlue ;
							break;
					}
					// Receipt number, warehouse and reason-code cells share one layout: editable,
					// with a change handler and a double-click picker.
					if(intJ ==1){
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format (@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')"" " + @"  OnDblClick=""return DataGridPro_OnDblClick('{3}')""" + @"  OnFocus=""return  DataGridPro_OnFocus('{4}')"">", 
							strNameBlock ,Server.HtmlEncode(DTable.Rows[intI][intJ].ToString ()),strNameBlock,strNameBlock ,strNameBlock);
					}
					if(intJ ==2){
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format (@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center"" value=""{1}""  type=""text"" onchange=""return DataGridPro_onchange('{2}')""  " 
							+ "   OnFocus=\"return  DataGridPro_OnFocus('{3}')\""+@" >",
							strNameBlock ,DTable.Rows[intI][intJ].ToString (),strNameBlock,strNameBlock);
					}
					
					if(intJ ==5){
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format (@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')"" " + @"  OnDblClick=""return DataGridPro_OnDblClick('{3}')""" + @"  OnFocus=""return  DataGridPro_OnFocus('{4}')"">", 
							strNameBlock ,Server.HtmlEncode(DTable.Rows[intI][intJ].ToString ()),strNameBlock,strNameBlock ,strNameBlock);
					}
					// The batch input is read-only and shows the marker whenever the row has no
					// batch or holds the marker.
					if(intJ ==7){
						if(DTable.Rows[intI]["批号"] == DBNull.Value || DTable.Rows[intI]["批号"].ToString () == "**********"){
							((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format (@"<INPUT name=""{0}""   " 
								+ "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\""+@"  readonly value=""{1}""   type=""text"">", 
								strNameBlock ,"**********");
						}else{
							((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format (@"<INPUT name=""{0}""   " 
								+ "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\""+@"  value=""{1}""  type=""text"">", 
								strNameBlock ,Server.HtmlEncode(DTable.Rows[intI][intJ].ToString ()));
						}
					}
					if(intJ ==8){
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format (@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right"" value=""{1}""  type=""text"" onchange=""return DataGridPro_onchange('{2}')"">", 
							strNameBlock ,DTable.Rows[intI][intJ].ToString () ,strNameBlock,strNameBlock);
					}
					// A null auxiliary quantity renders read-only. A stored 0 is shown blank,
					// which together with DataGridPro_TOtable and IFDataFull forces a real entry.
					if(intJ ==10){
						if(DTable.Rows[intI]["验收辅助量"] == DBNull.Value ){
							((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format (@"<INPUT name=""{0}""   " 
								+ "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\""+@"  readonly value=""{1}""  type=""text"">", 
								strNameBlock,DTable.Rows[intI][intJ].ToString ());
						}else{
							((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format (@"<INPUT name=""{0}""   " 
								+ "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\""+@"  value=""{1}""  type=""text"">", 
								strNameBlock , DTable.Rows [intI][intJ].ToString()=="0"?"":DTable.Rows [intI][intJ].ToString ());
						}
					}
					if(intJ ==11){
						((TableRow)(DataGridPro1.theDataGrid .Items[intI])).Cells[intJ ].Text= string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text""  "
							+ @" onchange=""return DataGridPro_onchange('{2}')"" title=""双击选择"" OnDblClick=""return DataGridPro_OnDblClick('{3}')""  OnFocus=""return  DataGridPro_OnFocus('{4}')"">",
							strNameBlock ,Server.HtmlEncode(DTable.Rows[intI][intJ].ToString ()) ,strNameBlock,strNameBlock,strNameBlock);						
					}
					
				}
			}
		
		}
		#endregion
		#region 保存
		/// <summary>
		/// Returns true when saving must stop. It stops at the first filled row missing a
		/// warehouse, a batch (unless the marker is present), a quantity, or an auxiliary quantity
		/// (0 counts as missing). It also returns true when no row has a receipt number. Rows
		/// without 收料单号 are not checked.
		/// </summary>
		private bool IFDataFull (){
			bool isEmpty = true;
			for(int intI =0;intI <DTable.Rows.Count ;intI ++){
				if(DTable.Rows[intI]["收料单号"].ToString() != ""){
					isEmpty  =false;
					if(DTable.Rows[intI]["仓库编号"].ToString() == ""){
						intI ++ ;
						JSUtil.Alert (this,"第" + intI.ToString() +"行的仓库编号不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[intI]["批号"].ToString() != "**********" && DTable.Rows[intI]["批号"].ToString()  == ""){
						intI ++;
						JSUtil.Alert (this,"第" + intI.ToString() +"行的批号不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[intI]["验收数量"].ToString () == ""){
						intI ++;
						JSUtil.Alert (this,"第" + intI.ToString() +"行的验收数量不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[intI]["验收辅助量"] !=DBNull.Value  &&DTable.Rows[intI]["验收辅助量"].ToString () == "0" ){
						intI ++;
						JSUtil.Alert (this,"第" + intI.ToString() +"行的验收辅助量不能为空，请输入！");
						return true;
					}


				}
			}
			if(isEmpty){
				JSUtil.Alert (this,"明细列表不能为空，请输入！");
			}
			return isEmpty;		
		}
		/// <summary>
		/// Saves the document in one transaction: header update, removal of this document's old
		/// quantities from the 验收数量 totals, supplier invoice data lookup, deletion of the old
		/// detail, then insertion of each row and addition of its quantity. Session["strMatter"]
		/// supplies the document number [1], date [2], supplier [3], invoice number [4] and invoice
		/// date [5]. It returns -1 on failure and 0 on success.
		/// </summary>
		private int EditSave (){

			if(IFDataFull()){
				return -1;
			}

			// theHuiLu holds the material's purchase unit and conversion ratio; thetheHuiLu holds
			// the supplier's invoice form, tax, currency, payment terms and selling rate.
			string [] theHuiLu = new string [2] {"","" };
			string [] thetheHuiLu = new string [5] {"","","","",""};
			SqlCommand theCommand = new SqlCommand ();
			theCommand.Connection =sqlConnection1 ;

			string [] str= (string [])Session["strMatter"];
			sqlConnection1.Open () ;
			SqlTransaction theTrans = sqlConnection1.BeginTransaction ();
			theCommand.Transaction = theTrans;

			theCommand.CommandText = string.Format ("update  仓储库存_业务主表 set  单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}' where 业务编号='6301' and  单据编号='{4}'" ,SqlText(str[2]),SqlText(str[3]),DateTime.Now.ToString (),SqlText(Session["uid"].ToString ()),SqlText(str[1]));
			try{
				theCommand.ExecuteNonQuery ();
				//本单原有的验收数量先从收料单的验收数量中减去（明细先删后插）
				theCommand.CommandText = "update 仓储库存_表变数量 set 验收数量=coalesce(验收数量,0)-(select sum(s.采购数量) from 仓储库存_业务子表 s where s.业务编号='6301' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='仓储库存_采购记录' and exists (select * from 仓储库存_业务子表 s where s.业务编号='6301' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
				// The same parameter serves both subqueries. This subtraction must run before the
				// detail rows are deleted, because it reads them to know how much to take off.
				theCommand.Parameters.Add(new SqlParameter("@p0", str[1]));
				theCommand.ExecuteNonQuery ();
				// Cleared so later commands, which embed their values in the text, carry no
				// parameters.
				theCommand.Parameters.Clear();
			}catch(Exception theEX){
				theTrans.Rollback ();
				sqlConnection1.Close ();
				JSUtil.Alert (this,"更新仓储库存_业务主表记录出错，出错原因为：" + theEX.Message.ToString());
				return -1;
			}

			// Takes the supplier's row joined with a rate dated today or dated 20991231. Ordering
			// by date puts today's rate first, and only the first row is read. With no supplier
			// row every field stays "", and the rate is stored as null.
			theCommand.CommandText = string.Format (@"SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号='{3}' order by 基础信息_日期汇率.汇率日期",DateTime.Now.Year.ToString (),DateTime.Now.Month.ToString (),DateTime.Now.Day.ToString(),SqlText(str[3]));
			SqlDataReader theDreader = theCommand.ExecuteReader();
			if(theDreader.Read()){
				thetheHuiLu[0] = theDreader["发票联式"].ToString();
				thetheHuiLu[1] = theDreader["税别"].ToString();
				thetheHuiLu[2] = theDreader["货币名称"].ToString();
				thetheHuiLu[3] = theDreader["付款条件"].ToString();
				thetheHuiLu[4] = theDreader["卖出汇率"].ToString();
			}
			theDreader.Close ();
			


			theCommand.CommandText = String.Format ("Delete  from 仓储库存_业务子表 where   业务编号='6301' and  单据编号='{0}'",SqlText(str[1])) ;
			try{
				theCommand.ExecuteNonQuery();
			}catch(Exception theEx1){
				theTrans.Rollback ();
				sqlConnection1.Close ();
				JSUtil.Alert (this,"删除仓储库存_业务子表中记录出错，出错原因：" + theEx1.Message.ToString ());
				return -1;
			}
			int j =1;

			for(int intI =0;intI <DTable.Rows.Count ;intI++){
				// Rows without a material code are skipped and never saved.
				if(DTable.Rows[intI]["物料编号"].ToString () !=""){
					theCommand.CommandText ="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='" + SqlText(DTable.Rows[intI]["物料编号"].ToString()) + "'";
					theDreader = theCommand.ExecuteReader();
					if(theDreader.Read()){
						theHuiLu[0] =theDreader[0].ToString();
						theHuiLu[1] =theDreader[1].ToString();
					}
					theDreader.Close ();
					// When the material's purchase unit differs from the row's unit, the ratio is
					// forced to 1. Otherwise 数量 becomes ratio × 验收数量; for example, ratio 12 and 5
					// accepted gives 60.
					if(theHuiLu[0].Trim () !=DTable.Rows[intI]["单位"].ToString().Trim ()){
						theHuiLu[1] ="1";
					}
					// Empty 行号, auxiliary quantity, rate and invoice date are written as SQL null;
					// text values are escaped with SqlText.
					theCommand.CommandText = String.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )" +
						"values ('6301','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','S','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}','{19}',{20},{21})"
						,SqlText(str[1]),j.ToString () ,SqlText(DTable.Rows[intI]["收料单号"].ToString ()) ,DTable.Rows[intI]["行号"].ToString ()  =="" ?"null":DTable.Rows[intI]["行号"].ToString ()    
						,SqlText(DTable.Rows[intI]["物料编号"].ToString()),SqlText(DTable.Rows[intI]["单位"].ToString()) ,SqlText(DTable.Rows[intI]["仓库编号"].ToString())
						,Convert.ToString ( Convert.ToSingle(theHuiLu[1]) * (double)DTable.Rows[intI]["验收数量"]),DTable.Rows[intI]["验收数量"].ToString () 
						,"63",theHuiLu[1],
						"",SqlText(DTable.Rows[intI]["原因码"].ToString ()) ,SqlText(DTable.Rows[intI]["批号"].ToString ())   ,DTable.Rows[intI]["验收辅助量"].ToString () =="" ?"null":DTable.Rows[intI]["验收辅助量"].ToString () 
						,SqlText(str[4]) ,SqlText(thetheHuiLu[1]),SqlText(thetheHuiLu[0]),SqlText(thetheHuiLu[2]),SqlText(thetheHuiLu[3]),thetheHuiLu[4]==""?"null":thetheHuiLu[4],str[5]==""?"null":"'" + SqlText(str[5]) + "'");

					try{					
						theCommand.ExecuteNonQuery ();
					}catch(Exception  theEx2){
						JSUtil.Alert (this,"更新仓储库存_业务子表记录出错，出错原因为：" + theEx2.Message.ToString ());
						theTrans.Rollback ();
						sqlConnection1.Close ();
						return -1;
					}
					try{		
						// Adds the new quantity back to the receipt line's 验收数量 total, the
						// counterpart of the subtraction done before the delete.
						theCommand.CommandText =String.Format ("update 仓储库存_表变数量 set  验收数量=coalesce(验收数量,0)+{0} where     数据表名='仓储库存_采购记录'and  单据编号='{1}' and 单据行号={2}" ,DTable.Rows[intI]["验收数量"].ToString () ,  
							SqlText(DTable.Rows[intI]["收料单号"].ToString ()) ,DTable.Rows[intI]["行号"].ToString () );
						theCommand.ExecuteNonQuery ();
						
					}catch(Exception  theEx){
						JSUtil.Alert (this,"更新仓储库存_表变数量表出错，出错原因为：" + theEx.Message.ToString ());
					}
					j ++ ;
				}
			}
			// The commit comes only after every row is written, so a failed insert rolls back the
			// header update and the delete as well.
			theTrans.Commit ();
			sqlConnection1.Close ();
			return 0;
		}
		
		#endregion

		#region Web Form 设计器生成的代码
		/// <summary>
		/// Escapes backslashes first so later escapes are not doubled, then quotes and line breaks,
		/// and turns &lt; and &gt; into \x3c and \x3e so the value cannot end a script block. For
		/// example, O'Brien becomes O\'Brien.
		/// </summary>
		private static string JsText(string strValue)
		{
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		override protected void OnInit(EventArgs e){
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so the Init handler below is attached before
			// base.OnInit raises Init.
			base.OnInit(e);
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.directtext_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.directtext_main_downEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Builds the grid columns before Page_Load runs. This also allocates strShowFileds, which
		/// DataGridPro_Init writes into.
		/// </summary>
		private void directtext_main_downEdit_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection =false;
			DataGridPro1.Align = DataGridPro.GridAlign .Full ;
			DataGridPro1.PageSize =10000;
			// Twelve widths, one per column added below.
			DataGridPro1.szColumnsWidth  = "32,68,32,80,40,60,60,60,60,56,68,48";
			strShowFileds = new string [12] ;
			strShowFileds[0] = "序号" ;
			strShowFileds[1] = "收料单号" ;
			strShowFileds[2] = "行号" ;
			strShowFileds[3] = "物料编号";
			strShowFileds[4] = "单位";
			strShowFileds[5] = "仓库编号";
			strShowFileds[6] = "在检量";
			strShowFileds[7] = "批号";
			strShowFileds[8] = "验收数量";
			strShowFileds[9] = "辅助单位" ;
			strShowFileds[10] = "验收辅助量" ;
			strShowFileds[11] = "原因码";
			for(int intI = 0;intI <= strShowFileds.GetUpperBound (0) ;intI++){
				BoundColumn bc = new BoundColumn ();
				bc.HeaderText = strShowFileds[intI] ;
				bc.DataField = strShowFileds[intI];		
				// Columns 0, 1, 2, 5 and 8 get the MustFillItem header style.
				if(intI ==0||intI==1 || intI ==2 || intI==5  || intI ==8  ){
					bc.HeaderStyle.CssClass= "MustFillItem";
				}
				this.DataGridPro1.theDataGrid .Columns.Add (bc);
			}
			
		}

		private void directtext_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
					// Re-emits both hidden fields with this request's values so the client script
					// finds them; the script from Page_Load then blanks them.
					RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);

		}

	}
}
