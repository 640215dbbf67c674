/*
 * Runs an order-entry grid in which only the last row is editable, drawn as hand-built HTML inputs
 * named text0 to text22, one per grid column index. The committed rows live in a DataTable stored
 * in ViewState under "dtOrder". AddRow validates the posted last row against the database, copies
 * it into that table and appends a fresh row. Update redraws the row from the posted form when
 * nothing is committed, and DeleteRow removes the selected row and renumbers the rest. Page_Load
 * reacts to one-shot Session flags (AddRow, SaveAdd, DeleteRowAdd) and to hidden form fields that
 * open lookup dialogs; the dialogs' picks come back through Session keys that are removed once
 * used. Defaults such as fCess, fAgio, strStockID and strClientID move from Session into ViewState
 * so they last across postbacks, and many steps depend on the column order fixed in
 * create_addbom_Init.
 */
namespace brametra.SalesOrder.Order {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	/// Page class whose database helpers all share sqlConnection1. Each helper opens the
	/// connection, reads with a single reader, and closes both the reader and the connection before
	/// returning normally.
	/// </summary>
	public class create_addbom: System.Web.UI.Page {

		//sqlconnection
		protected DataTable dtOrder = new DataTable();
		/// <summary>
		/// Single connection shared by every lookup helper. Each helper calls Close() before
		/// Open(), because opening an already-open SqlConnection throws, while closing a closed one
		/// does nothing.
		/// </summary>
		protected SqlConnection sqlConnection1 =new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// AddRow sets this to -1 when validation fails, and the SaveAdd branch of Page_Load then
		/// skips submitting the table. It is set back to 0 just before a save attempt.
		/// </summary>
		protected int iFlag = 0;
		/// <summary>
		/// Grid control whose inner theDataGrid holds the 23 bound columns added in
		/// create_addbom_Init. The column index j is also the suffix of the form field name textj.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// InsProductByBomID fills this with the 产品系列 value when the material is a matrix parent.
		/// Page_Load then passes it to the product-item dialog through Session.
		/// </summary>
		protected String strProduct = null;

		/// <summary>
		/// Returns true when 物料档案_基本档案 has at least one row with this 物料编号. A null argument is sent
		/// as an empty string rather than as DBNull.
		/// </summary>
		private bool InspectBomID(String strBomID){
			bool bValue = false;
			SqlCommand objSqlCommand =new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;
			// Closing first lets the shared connection be opened even if an earlier helper left it
			// open.
			sqlConnection1.Close() ;
			sqlConnection1.Open();

			objSqlCommand.CommandText ="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID" ;
			objSqlCommand.Parameters.AddWithValue("@BomID",strBomID??"");
			SqlDataReader dr=objSqlCommand.ExecuteReader(); 
			// Only existence matters: one row is enough, and its value is ignored.
			if(dr.Read() ){
				bValue = true;
			}	
			dr.Close();		
			sqlConnection1.Close();
			return bValue;
		}

		/// <summary>
		/// Checks that the material exists and carries the given flag in 库存. AddRow passes the S or
		/// N it read from the 库存 select of the same row.
		/// </summary>
		private bool InsStockByBomID(String strBomID,String strFlag){
			bool bValue = false;
			SqlCommand objSqlCommand =new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;
			sqlConnection1.Close() ;
			sqlConnection1.Open();
			
			// Only "S" and "N" set any query text, so the caller must have resolved the 库存 choice
			// before calling.
			if(strFlag=="S"){
				objSqlCommand.CommandText ="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='S'" ;
			}else if(strFlag=="N"){
				objSqlCommand.CommandText ="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='N'" ;
			}
			objSqlCommand.Parameters.AddWithValue("@BomID",strBomID??"");
			SqlDataReader dr=objSqlCommand.ExecuteReader(); 
			if(dr.Read() ){
				bValue = true;
			}	
			dr.Close();		
			sqlConnection1.Close();
			return bValue;
		}

		/// <summary>
		/// Checks that a rate exists in 基础信息_税率编号. Callers run InspectData first, because
		/// float.Parse throws on text that is not a number.
		/// </summary>
		private bool InspectCess(String strCess){
			bool bValue = false;
			// Parsing to float and formatting back turns input such as "17.0" into 17 before it
			// goes into the query text.
			float strTemp= float.Parse(strCess);
			SqlCommand objSqlCommand =new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;
			sqlConnection1.Close() ;
			sqlConnection1.Open();
			
			// The rate is matched by equality with the parsed value, so "17" and "17.00" find the
			// same row while "16.99" does not.
			objSqlCommand.CommandText =String.Format("select    税率编号   from   基础信息_税率编号   where   税率={0}",strTemp) ;
			SqlDataReader dr=objSqlCommand.ExecuteReader(); 
			if(dr.Read() ){
				bValue = true;
			}	
			dr.Close();		
			sqlConnection1.Close();
			return bValue;
		}

		/// <summary>
		/// Returns true when the reason code exists in 基础信息_原因码表. AddRow calls it only for
		/// non-blank input.
		/// </summary>
		private bool InspectReasonCode(String strReasonCode){
			bool bValue = false;
			SqlCommand objSqlCommand =new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;
			sqlConnection1.Close() ;
			sqlConnection1.Open();
			
			objSqlCommand.CommandText ="select    原因码   from   基础信息_原因码表   where  原因码=@ReasonCode" ;
			objSqlCommand.Parameters.AddWithValue("@ReasonCode",strReasonCode??"");
			SqlDataReader dr=objSqlCommand.ExecuteReader(); 
			if(dr.Read() ){
				bValue = true;
			}	
			dr.Close();		
			sqlConnection1.Close();
			return bValue;
		}

		/// <summary>
		/// Needs one 基础信息_客户物料 row that matches all three keys together. A customer material number
		/// is therefore valid only for this material and this customer.
		/// </summary>
		private bool InspectClientBomID(String strClientBomID,String strBomID,String strClientID){
			bool bValue = false;
			SqlCommand objSqlCommand =new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;
			sqlConnection1.Close() ;
			sqlConnection1.Open();
			
			objSqlCommand.CommandText ="select   客户物料编号   from   基础信息_客户物料   where  客户物料编号 =@ClientBomID and  物料编号=@BomID  and  客户编号=@ClientID" ;
			objSqlCommand.Parameters.AddWithValue("@ClientBomID",strClientBomID??"");
			objSqlCommand.Parameters.AddWithValue("@BomID",strBomID??"");
			objSqlCommand.Parameters.AddWithValue("@ClientID",strClientID??"");
			SqlDataReader dr=objSqlCommand.ExecuteReader(); 
			if(dr.Read() ){
				bValue = true;
			}	
			dr.Close();		
			sqlConnection1.Close();
			return bValue;
		}

		/// <summary>
		/// Checks for duplicates in the in-memory table, not in the database. It compares the input
		/// with the trimmed column 2 (物料编号 in dtOrder's schema) of every row; CompareTo returns 0
		/// for equal strings.
		/// </summary>
		private bool InspectRepeatBomID(String strBomID){
			DataTable GetDT=(DataTable)ViewState["dtOrder"]; 
			// The row being edited is scanned too; AddRow writes that row's 物料编号 cell only after
			// its validation loop finishes.
			for(int i=0;i<GetDT.Rows.Count;i++){
				if(strBomID.CompareTo(GetDT.Rows[i][2].ToString().Trim())==0){
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Accepts only unsigned decimals: digits plus at most one dot, which may be neither the
		/// first nor the last character. "12.5" passes; ".5" and "5." fail on the dot's position;
		/// "1.2.3" fails on the dot count; "-3" fails on the sign. An empty string passes because
		/// the loop never runs, so callers test for empty input themselves.
		/// </summary>
		private bool InspectData(String strTemp){
			int iCount =0;
			for(int i=0;i<strTemp.Length;i++){
				if((strTemp[i]<'0' || strTemp[i]>'9')){
					// A non-digit is allowed only if it is a dot in an inner position; any other
					// character rejects the input at once.
					if((strTemp[i]!='.')||  (i==0)  || (i>=strTemp.Length-1)){
						return false;
					}
				}
				if(strTemp[i]=='.'){
					iCount++;
				}
			}
			// Dots are counted on the way, so "1.2.3" arrives here with iCount 2 and is rejected.
			if(iCount>1){
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the 矩阵父项 flag from 物料档案_设计档案 for this material. When the flag is true, it also
		/// stores the trimmed 产品系列 in strProduct. No row, or an empty first column, gives false.
		/// </summary>
		private bool InsProductByBomID(String strBomID){
			if(strBomID==null){
				return false;
			}
			bool bValue = false;
			SqlCommand objSqlCommand =new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;
			sqlConnection1.Close() ;
			sqlConnection1.Open();
			
			objSqlCommand.CommandText =" select   矩阵父项 , 产品系列   from   物料档案_设计档案   where   物料编号=@BomID" ;
			objSqlCommand.Parameters.AddWithValue("@BomID",strBomID);
			SqlDataReader dr=objSqlCommand.ExecuteReader(); 
			// A DBNull 矩阵父项 turns into an empty string, so this test keeps GetBoolean from reading
			// a null.
			if(dr.Read()  && dr[0].ToString()!=""){
				bValue =dr.GetBoolean(0);
				if(bValue==true){
					strProduct =dr[1].ToString().Trim();
				}
			}	
			dr.Close();		
			sqlConnection1.Close();
			return bValue;
		}

		///<summary>
		///  strBomID                物料编号     strFlag=BomSpec物料规格   BomName物料名   Unit销售单位   Price参考价格
		/// </summary>
		private String GetBomNameByBomID(String strBomID,String strFlag){

			// Stays null when the query finds no row; GetMinPrice and AddRow's 定价 branch treat
			// null as no value. "MinPrice" is a fifth flag beyond those in the summary, and only
			// GetMinPrice uses it.
			String strBomName =null;

			SqlCommand objSqlCommand =new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;
			sqlConnection1.Close() ;
			sqlConnection1.Open();
			
			// Each flag picks one column from one of three material tables. Any other flag sets no
			// query text.
			if(strFlag=="BomSpec"){
				objSqlCommand.CommandText ="select   物料规格   from   物料档案_基本档案   where  物料编号=@BomID" ;
			}else if(strFlag=="BomName"){
				objSqlCommand.CommandText ="select   物料名称   from   物料档案_基本档案   where  物料编号=@BomID" ;
			}else if(strFlag=="Unit"){
				objSqlCommand.CommandText ="select   销售单位  from  物料档案_数量档案   where  物料编号=@BomID" ;
			}else if(strFlag=="Price"){
				objSqlCommand.CommandText ="select   参考售价   from  物料档案_成本档案  where  物料编号=@BomID" ;
			}else if(strFlag=="MinPrice"){
				objSqlCommand.CommandText ="select   最低售价   from  物料档案_成本档案  where  物料编号=@BomID" ;
			}
			// A null material code is sent as an empty string.
			objSqlCommand.Parameters.AddWithValue("@BomID",strBomID??"");
			SqlDataReader dr=objSqlCommand.ExecuteReader(); 
			if(dr.Read()){		
				// Only the first row is read, and its value is trimmed. A DBNull value becomes an
				// empty string, not null.
				strBomName =dr[0].ToString().Trim();	
			}  
			dr.Close();			
			sqlConnection1.Close();
			return strBomName;
		}

		/// <summary>
		/// A missing or blank minimum price gives 0, so any non-negative unit price then passes the
		/// minimum check. For example, a 最低售价 of "150" returns 150, and callers then reject an
		/// entered price of 120.
		/// </summary>
		private float GetMinPrice(String strBomID){
			String strMinPrice=GetBomNameByBomID(strBomID,"MinPrice");
			if(strMinPrice==null || strMinPrice==""){
				return 0;
			}
			return float.Parse(strMinPrice);
		}

		/// <summary>
		/// Registers a window onload script that focuses the element named text2, the 物料编号 input of
		/// the editable row, if an element text1 exists. AddRow calls this when it draws a fresh
		/// row, whose 物料编号 input carries id text1.
		/// </summary>
		private void GetFocus(){

			String strJavaScript =null;
			strJavaScript ="<script language=javascript for='window' event='onload'>";
			strJavaScript +="if (document.all.text1!=null) {window.focus(); document.all.text2.focus();}";
			strJavaScript +="</script>";

			RegisterStartupScript("firstfocus1"+System.DateTime.Now.ToString(), strJavaScript);		
		}

		/// <summary>
		/// True only when 仓储库存_仓库编号 holds this 仓库编号. AddRow passes the part of the posted warehouse
		/// value before the first dot.
		/// </summary>
		private bool InspectDepot(String strDepotID){
			bool bValue = false;
			SqlCommand objSqlCommand =new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;
			sqlConnection1.Close() ;
			sqlConnection1.Open();
			
			objSqlCommand.CommandText ="select  仓库编号  from  仓储库存_仓库编号  where  仓库编号=@DepotID" ;
			objSqlCommand.Parameters.AddWithValue("@DepotID",strDepotID??"");
			SqlDataReader dr=objSqlCommand.ExecuteReader(); 
			// A matching row whose 仓库编号 is blank after trimming does not count.
			if(dr.Read()&& dr[0].ToString().Trim()!="" ){
				bValue = true;
			}	
			dr.Close();		
			sqlConnection1.Close();
			return bValue;		
		}

		/// <summary>
		/// Redraws the editable last row from the posted form, so typed values survive a postback
		/// that commits nothing. It rebinds the ViewState table and then rewrites each cell of the
		/// last item as an input named text{j}. Along the way it prefers dialog picks from Session,
		/// validates numbers, recomputes derived amounts and caches lookups in ViewState for later
		/// columns and for AddRow.
		/// </summary>
		private void Update(){  	
			// No text2 field means no editable row was posted, so there is nothing to redraw.
			if(Request.Form["text2"]==null) {
				return;
			}

			DataTable GetDT=(DataTable)ViewState["dtOrder"]; 
			// An empty table has no grid item to write into.
			if(GetDT.Rows.Count==0){
				return;
			}

			// Set when 数量 or 不含税单价 fails validation. The derived amount columns later in the loop
			// check it and render empty instead of parsing bad input.
			bool isValue=false;
			// Rebinding resets every cell to its bound value, which is why every editable cell is
			// rewritten below.
			DataGridPro1.DataSource =GetDT;
			DataGridPro1.DataBind() ;
			int i,j;
			// i becomes the index of the last row, the only row drawn as inputs; three rows give i
			// = 2.
			i=GetDT.Rows.Count;
			i--;

			// Columns are visited in index order, and several branches rely on it. 物料编号 (2) sets
			// BomID and 定价 (8) sets strPrice before 不含税单价 (11) uses them. 数量 (10) and 不含税单价 (11)
			// set isValue before the amount columns 12, 16, 17 and 18 read it.
			for(j=0;j<DataGridPro1.theDataGrid .Columns.Count;j++) {
				if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号") {
					// The 行号 shown is the row count, which is the last row's index plus one.
					int k=GetDT.Rows.Count;
					((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly  name=\"text{0}\" value=\"{1}\" >",j.ToString(),k.ToString());
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="库存") {
					// The select is rebuilt with the posted option listed first, so the browser
					// shows it. Any other posted value leaves the bound cell text in place.
					String strStock=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim();
					if(strStock=="S--库存"){
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",j.ToString());
					}else if(strStock=="N--非库存"){        
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>N--非库存</OPTION> <OPTION>S--库存</OPTION> </Select>",j.ToString());
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料编号") {
					// A material picked in the dialog arrives in Session BomID and takes priority
					// over the typed value. It is recorded in ViewState for the 不含税单价 default and
					// removed from Session when Update ends.
					if(Session["BomID"]!=null){
						ViewState.Add("BomID",Session["BomID"].ToString());
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Session["BomID"].ToString()));
					}else{
						// A typed code is checked against the material master. A bad code raises
						// an alert and empties the input; a good one is recorded in ViewState
						// BomID.
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString() !=""){
							if(!InspectBomID(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())){
								JSUtil.Alert(this,"您输入的物料编号有误！");
								((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",j.ToString());
							}else{
								ViewState.Add("BomID",Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim());
								((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ;   WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\">",j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString()));
							}
						}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",j.ToString());
						}					
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="客户物料编号") {
					// A customer material number chosen in its dialog is shown once and then
					// removed from Session. Later postbacks fall back to the posted field.
					if(Session["strClientBomID"]!=null){
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"      ondblclick=\"dblclick3()\"  name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Session["strClientBomID"].ToString().Trim()));   
						Session.Remove("strClientBomID");
					}else{
                        // Typed customer material numbers are only redisplayed here; AddRow checks
                        // them against the customer.
                        if (Request.Form[String.Format("text{0}", j.ToString())].ToString().Trim() != "")
                        {
                            ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >", j.ToString(), HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}", j.ToString())].ToString()));  
						}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    ondblclick=\"dblclick3()\"   name=\"text{0}\"  >",j.ToString());  
						}
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料名称") {
					// j-2 is column 2, so this reads the posted 物料编号. The name is looked up on
					// every postback and shown both as the value and as the tooltip.
					if(Request.Form[String.Format("text{0}",j-2)].ToString() !=""){
						String strBomName=HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[String.Format("text{0}",j-2)].ToString().Trim() ,"BomName"));
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",j.ToString(),strBomName,strBomName);
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString());
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料规格") {
					// j-3 also points at column 2 (物料编号). These offsets depend on the column order
					// in create_addbom_Init.
					if(Request.Form[String.Format("text{0}",j-3)].ToString() !=""){
						String strBomSpec=HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[String.Format("text{0}",j-3)].ToString().Trim() ,"BomSpec"));
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",j.ToString(),strBomSpec,strBomSpec);
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString());
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预出仓库") {
					// The warehouse picked in the dialog is read and removed before rendering, so
					// it is used only once.
					if(Session["strStockID"]!=null){
						String strStockID=Session["strStockID"].ToString().Trim();
						Session.Remove("strStockID");
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",j.ToString(),HttpUtility.HtmlEncode(strStockID));
					}else{
						// Otherwise the typed warehouse is trimmed and redisplayed; AddRow
						// validates it.
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() !=""){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())); 
						}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\" >",j.ToString());  
						}
					}	
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="单位") {
					// A unit picked in the dialog is kept in ViewState strUnit, so it lasts after
					// its Session entry is removed.
					if(Session["strUnit"]!=null){
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Session["strUnit"].ToString()));
						ViewState.Add("strUnit",Session["strUnit"].ToString());
						Session.Remove("strUnit");
					}else {
						// Without a pick, the unit is looked up once by the posted 物料编号 (j-5 is
						// column 2) and cached in ViewState. AddRow clears the cache after each
						// committed row.
						String strUnits=null;
						if(ViewState["strUnit"]==null ) {
							strUnits=GetBomNameByBomID(Request.Form[String.Format("text{0}",j-5)].ToString().Trim() ,"Unit");
							ViewState.Add("strUnit",strUnits);
						}else {
							strUnits=ViewState["strUnit"].ToString();
						}

						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(strUnits));
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="定价") {
					// j-6 is column 2. The reference price is cached in ViewState strPrice for the
					// 不含税单价 default computed later in this same loop.
					if(Request.Form[String.Format("text{0}",j-6)].ToString() !=""){

						String strPrice=GetBomNameByBomID(Request.Form[String.Format("text{0}",j-6)].ToString().Trim() ,"Price");
						// The price input is drawn disabled, and browsers do not post disabled
						// inputs. AddRow therefore fetches the price from the database again
						// instead of reading text8.
						ViewState.Add("strPrice",strPrice);
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\" value=\"{1}\" >",j.ToString(),strPrice);
						
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\"  >",j.ToString()); 
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="数量") {
					// Quantity is checked again on every postback. An invalid value raises an
					// alert, blanks the field and sets isValue.
					if(Request.Form[String.Format("text{0}",j.ToString())].ToString() !=""){
						if(!InspectData(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() )){
							JSUtil.Alert(this,"您输入的数量有误！");
							isValue=true;
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",j.ToString());
						}else{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\" value=\"{1}\">",j.ToString(),Request.Form[String.Format("text{0}",j.ToString())].ToString()) ; 
						}
					}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",j.ToString());
					}	
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="不含税单价") {

					// The default unit price applies only when a material is known, it has a
					// reference price, and the field is still empty. It is the price times fAgio
					// percent: a price of "200" with fAgio 90 gives 200 × 0.9 = 180.
					if(ViewState["BomID"]!=null &&ViewState["strPrice"]!=null  && Request.Form[String.Format("text{0}",j.ToString())].ToString()=="") {
						// fAgio must already be in ViewState as a boxed float; Page_Load copies it
						// from Session when a row is added.
						float fTemp=float.Parse(ViewState["strPrice"].ToString())*((float)ViewState["fAgio"]/100);
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onblur=\"Blur()\"    name=\"text{0}\" value=\"{1}\">",j.ToString(),fTemp.ToString());
					}else if(Request.Form[String.Format("text{0}",j.ToString())].ToString()!="") {
						// A typed price must be numeric. Otherwise the code raises an alert,
						// blanks the field and sets isValue.
						if(!InspectData(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()) ){
							JSUtil.Alert(this,"您输入的不含税单价有误！");
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",j.ToString());
							isValue=true;
						}else if(ViewState["BomID"]!=null){
							float strTemp =GetMinPrice(ViewState["BomID"].ToString());
							if(float.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())<strTemp){
								JSUtil.Alert(this," 物料的不含税单价不允许小于其最低售价！");
								((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",j.ToString());
								isValue=true;
							} else{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  value=\"{1}\">",j.ToString(),Request.Form[String.Format("text{0}",j.ToString())].ToString());
							} 
						}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",j.ToString());
						}
					}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",j.ToString());
					}	

				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税率") {
					// A rate just chosen in the dialog (strChooseCess set by Page_Load) is shown,
					// and the flag is cleared. A non-numeric or unknown typed rate is replaced by
					// the current fCess. A valid one is kept and becomes the new fCess for the
					// amount columns.
					if(Request.Form[String.Format("text{0}",j)].ToString() !=""){
						if(ViewState["strChooseCess"]!=null){
							ViewState.Remove("strChooseCess");
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",j.ToString(),ViewState["fCess"].ToString()); 
						}else if(!InspectData(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())) {
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",j.ToString(),ViewState["fCess"].ToString());
						}else if(!InspectCess(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",j.ToString(),ViewState["fCess"].ToString());  
						}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",j.ToString(),Request.Form[String.Format("text{0}",j.ToString())].ToString()); 
							
							// Stored as a float because the 含税单价 and 价税合计 branches unbox ViewState
							// fCess with a float cast.
							float strTemp= float.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim());
							ViewState.Add("fCess",strTemp);
						}
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",j.ToString(),ViewState["fCess"].ToString()); 
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="产品配制") {

					// A product configuration chosen in its dialog is shown once and then removed
					// from Session. The input is read-only, so only that dialog changes it.
					if(Session["strProductItem"]!=null){
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly   ondblclick=\"dblclick4()\"  name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Session["strProductItem"].ToString().Trim())); 
						Session.Remove("strProductItem");
					}else{
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString() !=""){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text =String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly   ondblclick=\"dblclick4()\"   name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString()));   
						}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly   ondblclick=\"dblclick4()\"   name=\"text{0}\"  >",j.ToString());    
						}	
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="折扣率") {
					// A non-numeric discount, or one above 100, reverts to the current fAgio.
					// Otherwise the discount is kept and stored as the new fAgio: 120 reverts,
					// while 95 sets fAgio to 95.
					if(Request.Form[String.Format("text{0}",j.ToString())].ToString() !=""){

						if(!InspectData(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()) ){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",j.ToString(),ViewState["fAgio"].ToString());  
						}else{
							float strCess=100;
							float strTemp=float.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()) ;

							// strCess here is only the upper limit of 100; exactly 100 is
							// accepted.
							if(strCess<strTemp){
								((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",j.ToString(),ViewState["fAgio"].ToString());  
							}else{
								((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",j.ToString(),Request.Form[String.Format("text{0}",j.ToString())].ToString());
								ViewState.Add("fAgio",float.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString()) );
							}
						}
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",j.ToString(),ViewState["fAgio"].ToString()); 
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="不含税金额") {
					// j-2 and j-1 are 数量 (10) and 不含税单价 (11). Both must be non-blank before the
					// amount is computed.
					if(Request.Form[String.Format("text{0}",j-2)].ToString().Trim()!="" && Request.Form[String.Format("text{0}",j-1)].ToString().Trim() !=""){
						if(isValue){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString()) ;
						}else {
							float strTemp1=float.Parse(Request.Form[String.Format("text{0}",j-2)].ToString().Trim());
							float strTemp2=float.Parse(Request.Form[String.Format("text{0}",j-1)].ToString().Trim());
							// The net amount is quantity times unit price, for example 10 × 180 =
							// 1800.
							float strTemp=strTemp1*strTemp2 ;
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",j.ToString(),strTemp.ToString()) ; 
						}
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString()) ;
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税额") {
					// text10 and text11 are named directly; under the current column order they
					// are the 数量 and 不含税单价 inputs. Request[...] also searches the query string and
					// cookies, not only the form.
					if(Request.Form["text11"].ToString()!="" && Request["text10"].ToString() !=""){
						if(isValue){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString()) ;
						}else {
							// Tax is quantity × unit price × rate/100. With 10, 180 and an fCess
							// of 17, that is 1800 × 0.17 = 306.
							float strTemp =float.Parse(Request.Form["text11"].ToString())*float.Parse(Request.Form["text10"].ToString())*(float.Parse(ViewState["fCess"].ToString())/100);
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",j.ToString(),strTemp.ToString()) ;
						}
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString()) ;  
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="含税单价") {
					if(Request["text11"].ToString() !=""){
						if(isValue){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString()) ;
						}else{
							// The gross unit price is the net price × (1 + rate/100). A price of
							// 180 at a rate of 17 gives about 210.6 in float arithmetic.
							float strTemp =1 +(float)ViewState["fCess"]/100;
							float strTemp1 =float.Parse(Request.Form["text11"].ToString().Trim() )*strTemp;
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",j.ToString(),strTemp1.ToString()) ;   
						}
					}else{ 
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString()) ;   
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="价税合计") {
					if(Request.Form["text10"].ToString() !="" && Request["text11"].ToString() !=""){
						if(isValue){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString()) ;
						}else{
							// The gross total is quantity × net price × (1 + rate/100). Values of
							// 10, 180 and 17 give about 2106.
							float strTemp =1 +(float)ViewState["fCess"]/100;
							float strTemp1 =float.Parse(Request.Form["text10"].ToString().Trim() )*float.Parse(Request.Form["text11"].ToString())*strTemp;
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",j.ToString(),strTemp1.ToString()) ;  
						}
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",j.ToString()) ;   
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="原因码") {
					// A reason code from the dialog is shown once and then removed. Typed codes
					// are only redisplayed here; AddRow validates them.
					if(Session["strReasonCode"]!=null){
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",j.ToString(),HttpUtility.HtmlEncode(Session["strReasonCode"].ToString()));
						Session.Remove("strReasonCode");
					}else{
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() !="" ){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())) ;
						}else{ 
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\" >",j.ToString());
						} 
					}
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预完工日") {
					// The date inputs are read-only, so their values come only from the date
					// dialog via Session ChooseDateTime or from the default written when the row
					// was created.
					if(Session["ChooseDateTime"]!=null){
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Session["ChooseDateTime"].ToString())); 
							Session.Remove("ChooseDateTime");

					}else{
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!="" ){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())) ;
						}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  >",j.ToString());
						}

					}
					
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预出货日") {
					// Works like 预完工日 but takes its value from Session ChooseDateTime1.
					if(Session["ChooseDateTime1"]!=null){
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Session["ChooseDateTime1"].ToString())); 
						Session.Remove("ChooseDateTime1");
					}else{
						if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() !=""){
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())) ;
						}else{
							((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  >",j.ToString());
						}
					} 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="状态") {
					// Status is always redrawn as the fixed unreviewed value, whatever was posted.
					String strTemp="NA.未审核";
					((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",j.ToString(),strTemp);
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注") {
					// The remark is limited to 16 characters by maxLength in the browser. AddRow
					// stores it without a length check.
					if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() !=""){
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"   name=\"text{0}\"  value=\"{1}\">",j.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()));
					}else{
						((TableRow)DataGridPro1.theDataGrid .Items[i]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"    name=\"text{0}\">",j.ToString());
					}
				}

			}

			// The dialog's material pick is consumed after one redraw; ViewState BomID keeps it
			// for later postbacks.
			if(Session["BomID"]!=null ) {
				Session.Remove("BomID") ;
			}
		}
		/// <summary>
		/// True when any posted field text0 to text22 (one per grid column) holds non-blank text.
		/// Fields that were not posted count as empty.
		/// </summary>
		private bool HasData() {
			bool bValue=false;

			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++){
				if(Request.Form[String.Format("text{0}",i.ToString())] !=null && Request.Form[String.Format("text{0}",i.ToString())].ToString().Trim()!=""){
					bValue=true;
				}
			}
			return bValue;
		}

		/// <summary>
		/// Commits the posted editable row into the ViewState table and, unless it is in SaveRecord
		/// mode, appends a new empty row drawn as fresh inputs. Validation walks the columns in
		/// order and stops at the first failure with an alert. On failure, Update redraws the row
		/// and iFlag becomes -1, so a pending save is abandoned.
		/// </summary>
		private void AddRow(){

			// Any row selection is dropped, so a later delete cannot use an index that the new row
			// has made stale.
			if(ViewState["strDataGridSelection"]!=null) {
				ViewState.Remove("strDataGridSelection");
			}	

			String strBomCode=null;
			bool isValue=false;
			String strStock=null;
			DataTable GetDT=(DataTable)ViewState["dtOrder"]; 
			// i is the row count; the row being committed is i-1, the last one.
			int i=GetDT.Rows.Count;
			int j;

				// Validation runs only when rows exist and the editable inputs were posted. On the
				// first AddRow after the initial load there is no row, so a new row is simply
				// appended.
				if(i!=0 && Request.Form["text2"]!=null) {
					for(j=0;j<DataGridPro1.theDataGrid .Columns.Count;j++) {
						if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号") {
							// 行号 is set from the row count, not from the posted read-only field.
							GetDT.Rows[i-1]["行号"]=i;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="库存") {
							// The select's display text is mapped to the stored form "S.库存" or
							// "N.非库存". strStock keeps the flag for the 物料编号 check in the next
							// column.
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() =="S--库存"){
								GetDT.Rows[i-1]["库存"]="S.库存";
								strStock="S";
							}else if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() =="N--非库存"){
								GetDT.Rows[i-1]["库存"]="N.非库存";
								strStock="N";
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料编号") {
							// The material checks run in this order: the code is required, it must
							// exist, it must not repeat another row, and its stock flag must
							// match. Each failure raises an alert and breaks out with isValue set.
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString()==""){
								JSUtil.Alert(this,"物料编号不允许为空！");
								isValue=true;
								break;
							}
							if(!InspectBomID(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())){
								JSUtil.Alert(this,"您输入的物料编号有误！");
								isValue=true;
								break;
							}
							// With a single row there is nothing to collide with, so the repeat
							// check is skipped.
							if(i!=1){
							if(InspectRepeatBomID(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())){
								JSUtil.Alert(this,"您输入的物料编号重复！");
								isValue=true;
								break;
							}
							}
							// Relies on strStock, which the 库存 column (index 1) set earlier in
							// this loop.
							if(!InsStockByBomID(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ,strStock)){
								if(strStock=="S"){
									JSUtil.Alert(this,"您输入的物料不是库存物料！");
								}else if(strStock=="N"){
									JSUtil.Alert(this,"您输入的物料不是非库存物料！");
								}
								isValue=true;
								break;
							}
							// strBomCode feeds every later column's lookups: name, spec, unit,
							// price and minimum price.
							strBomCode =Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim();
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="客户物料编号") {
							// Optional. When given, it must belong to this material and to the
							// customer in ViewState strClientID, which Page_Load copies from
							// Session.
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() !=""){
								if(!InspectClientBomID(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim(),strBomCode,ViewState["strClientID"].ToString())){
									JSUtil.Alert(this,"您输入的客户物料编号有误！");
									isValue=true;
									break;
								}else{
									GetDT.Rows[i-1]["客户物料编号"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim();
								}
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料名称") {
							// The name and spec are always taken from the database, not from the
							// posted inputs.
							GetDT.Rows[i-1]["物料名称"]=GetBomNameByBomID(strBomCode,"BomName") ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料规格") {
							GetDT.Rows[i-1]["物料规格"]=GetBomNameByBomID(strBomCode,"BomSpec") ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预出仓库") {
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!=""){
								// Only the part before the first dot is checked as a warehouse
								// code; "W1.xyz" checks "W1", while the full posted text is
								// stored.
								String[] Temp=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim().Split(new Char[]{'.'});
								if(!InspectDepot(Temp[0])){
									JSUtil.Alert(this,"您输入的预出仓库有误！");
									isValue=true;
									break;
								}
								GetDT.Rows[i-1]["预出仓库"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ;
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="单位") {
							// A unit chosen in the dialog and cached by Update takes priority over
							// the material's default sales unit.
							if(ViewState["strUnit"]!=null ) {
								GetDT.Rows[i-1]["单位"]=ViewState["strUnit"].ToString() ;
							}else{
								GetDT.Rows[i-1]["单位"]=GetBomNameByBomID(strBomCode,"Unit") ;
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="定价") {
							String strPrice=GetBomNameByBomID(strBomCode ,"Price");
							// The 定价 column is typed float, so a missing price is stored as
							// DBNull, and the DataTable converts a non-empty string.
							GetDT.Rows[i-1]["定价"]=strPrice==null || strPrice=="" ? (object)DBNull.Value : strPrice ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="数量") {
							// Quantity is required and must pass InspectData. The string is
							// converted to the float column on assignment.
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString()==""){
								JSUtil.Alert(this,"数量不允许为空！");
								isValue=true;
								break;
							}
							if(!InspectData(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() )){
								JSUtil.Alert(this,"您输入的数量有误！");
								isValue=true;
								break;
							}
							GetDT.Rows[i-1]["数量"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="不含税单价") {
							// The unit price is required, must be numeric, and must be at least
							// the material's GetMinPrice; a minimum of 150 rejects 120.
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString()==""){
								JSUtil.Alert(this,"不含税单价不能为空！");
								isValue=true;
								break;
							}
							if(!InspectData(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()) ){
								JSUtil.Alert(this,"您输入的不含税单价有误！");
								isValue=true;
								break;
							}
							if(float.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString())<GetMinPrice(strBomCode)){
								JSUtil.Alert(this,"物料的不含税单价不能小于其最低售价！");
								isValue=true;
								break;
							}
							GetDT.Rows[i-1]["不含税单价"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="不含税金额") {
							// The net amount is recomputed from text10 and text11 (j-2 and j-1),
							// not read from the posted amount field. Both values were validated by
							// the 数量 and 不含税单价 branches earlier in this loop.
							float strTemp1=float.Parse(Request.Form[String.Format("text{0}",j-2)].ToString().Trim());
							float strTemp2=float.Parse(Request.Form[String.Format("text{0}",j-1)].ToString().Trim());
							GetDT.Rows[i-1]["不含税金额"]=strTemp1*strTemp2 ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税率") {
							// Only non-empty input is checked, and the inner blank test catches
							// whitespace-only values. An empty rate leaves the cell unset.
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString() !="") {
								if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()==""){
									JSUtil.Alert(this,"税率不允许为空！");
									isValue=true;
									break;
								}
								if(!InspectData(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())){
									JSUtil.Alert(this,"您输入的税率有误！");
									isValue=true;
									break;
								}
								if(!InspectCess(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())) {
									JSUtil.Alert(this,"您输入的税率有误！");
									isValue=true;
									break;
								}
								float strTemp=float.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() );
								// Stored per row, but the tax columns below compute with ViewState
								// fCess, which Update sets to the last valid rate typed.
								GetDT.Rows[i-1]["税率"]=strTemp;
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="产品配制") {
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString() !=""){
								// The product configuration is stored only if the material in
								// text2 is a matrix parent; otherwise the posted value is dropped.
								if(InsProductByBomID(Request.Form["text2"].ToString().Trim()) ){
									GetDT.Rows[i-1]["产品配制"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ;
								}
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="原因码") {
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!="") {
								if(!InspectReasonCode(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())) {
									JSUtil.Alert(this,"您输入的原因码有误！");
									isValue=true;
									break;
								}else{
									GetDT.Rows[i-1]["原因码"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ;
								}
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="折扣率") {
							// A blank discount falls back to ViewState fAgio. A typed discount
							// must be numeric and at most 100.
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString() !=""){
								if(!InspectData(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim())) {
									JSUtil.Alert(this,"您输入的折扣率有误！");
									isValue=true;
									break;
								}
								float strCess=100;
								float strTemp=float.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()) ;
								if(strCess<strTemp){
									JSUtil.Alert(this,"您输入的折扣率有误！");
									isValue=true;
									break;
								}else{
									GetDT.Rows[i-1]["折扣率"]=float.Parse(Request.Form[String.Format("text{0}",j.ToString())].ToString()) ;
								}
							}else{
								GetDT.Rows[i-1]["折扣率"]=(float)ViewState["fAgio"] ;
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税额") {
							// The tax, gross unit price and gross total repeat Update's formulas
							// using ViewState fCess; for example 10 × 180 × 17/100 = 306.
							GetDT.Rows[i-1]["税额"]=float.Parse(Request.Form["text10"].ToString())*float.Parse(Request.Form["text11"].ToString())*((float.Parse(ViewState["fCess"].ToString())/100)) ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="含税单价") {
							float strTemp =1 +(float)ViewState["fCess"]/100;
							float strTemp1 =float.Parse(Request.Form["text11"].ToString().Trim() )*strTemp;
							GetDT.Rows[i-1]["含税单价"]=strTemp1 ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="价税合计") {
							float strTemp =1 +(float)ViewState["fCess"]/100;
							float strTemp1=float.Parse(Request.Form["text10"].ToString().Trim() )*float.Parse(Request.Form["text11"].ToString())*strTemp;
							GetDT.Rows[i-1]["价税合计"]=strTemp1 ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预完工日") {
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!=""){
								GetDT.Rows[i-1]["预完工日"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ;
							}
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预出货日") {
							// The ship date (column 20) is compared with the finish date in text19
							// and may not be earlier; equal dates pass. Convert.ToDateTime parses
							// both with the current culture, matching the short date format the
							// server wrote.
							DateTime strDate1=System.Convert.ToDateTime(Request.Form[String.Format("text{0}",j-1)].ToString().Trim()) ;
							DateTime strDate2=System.Convert.ToDateTime(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()) ;
							if(strDate1>strDate2){
								JSUtil.Alert(this,"预出货日不能小于预完工日！");
								isValue=true;
								break;
							}
							GetDT.Rows[i-1]["预出货日"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ;
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="状态") {
							// Committed rows get the unreviewed status whatever was posted.
							GetDT.Rows[i-1]["状态"]="NA.未审核";
						}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注") {
							if(Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim()!=""){
								GetDT.Rows[i-1]["备注"]=Request.Form[String.Format("text{0}",j.ToString())].ToString().Trim() ;
							}
						}
					}
				}
			// On any failure nothing more is committed. Update redraws the row with the posted
			// values, and iFlag tells Page_Load not to save.
			if(isValue) {
				Update();
				iFlag=-1;
				return;
			}
			// The material code is written last, only after every column has passed.
			if(Request.Form["text2"]!=null && !isValue ){
				GetDT.Rows[i-1]["物料编号"]=strBomCode;
			}
			// The cached unit belongs to the committed row; clearing it makes the next row look up
			// its own.
			ViewState.Remove("strUnit");	
			// In save mode the row is committed, and the table is stored and rebound without
			// appending a new editable row.
			if(ViewState["SaveRecord"]!=null){
				ViewState.Remove("SaveRecord");
				ViewState.Add("dtOrder", GetDT);  
				DataGridPro1.DataSource =GetDT;
				DataGridPro1.DataBind() ;
				return;
			}
			
			// Appends an empty row, which becomes the new editable last row.
			DataRow oRow = GetDT.NewRow();
			GetDT.Rows.Add (oRow);
			DataGridPro1.DataSource =GetDT;
			DataGridPro1.DataBind() ;
			ViewState.Add("dtOrder", GetDT);  
			// iRowCount records the new count and is used just below as the 行号 shown in the fresh
			// row.
			ViewState.Add("iRowCount",GetDT.Rows.Count);
		
			int iCount=(int)ViewState["iRowCount"];
			i =GetDT.Rows.Count;

			// Clears the previous material, so Update's 不含税单价 default cannot use its price on the
			// new row.
			if(ViewState["BomID"]!=null) {
				ViewState.Remove("BomID") ;
			}
			// Draws empty inputs for the new row with defaults filled in: warehouse from ViewState
			// strStockID, rate from fCess, discount from fAgio, today's date for both dates, and
			// status NA. Page_Load copies these values from Session into ViewState before calling
			// AddRow.
			for(j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++) {
				if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly   name=\"text{0}\"  value=\"{1}\">",j.ToString(),iCount.ToString() );
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="库存") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",j.ToString());   
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料编号") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick()\"  id=\"text1\"   name=\"text{0}\">",j.ToString()); 
					// The 物料编号 input drawn above carries id text1, which the focus script looks
					// for before focusing text2.
					GetFocus();

				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="客户物料编号") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick3()\"   name=\"text{0}\">",j.ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料名称") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">",j.ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料规格") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">",j.ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预出仓库") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick5()\"   name=\"text{0}\"  value=\"{1}\">",j.ToString(),ViewState["strStockID"].ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="单位") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   ondblclick=\"dblclick1()\"   type=\"text\" name=\"text{0}\">",j.ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="数量") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">",j.ToString()) ; 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="不含税单价") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">",j.ToString()) ; 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税率") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"    name=\"text{0}\" value=\"{1}\">",j.ToString(),ViewState["fCess"].ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="产品配制") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  readOnly   name=\"text{0}\" >",j.ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税额") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\">",j.ToString()) ;  
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="折扣率") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\"  value=\"{1}\">",j.ToString(),ViewState["fAgio"].ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="定价") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   disabled  name=\"text{0}\">",j.ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="原因码") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\">",j.ToString()); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预完工日") {
					// Today's date in the server's short date format; AddRow later parses it back
					// with Convert.ToDateTime.
					String strTemp =System.DateTime.Today.ToShortDateString();
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    BACKGROUND-COLOR: lightsteelblue; FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\">",j.ToString(),strTemp); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="预出货日") {
					String strTemp =System.DateTime.Today.ToShortDateString();
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\">",j.ToString(),strTemp); 
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="状态") {
					String strTemp="NA";
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",j.ToString(),strTemp);
				}else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注") {
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   maxLength=\"16\"  name=\"text{0}\">",j.ToString()); 
				}else{
					((TableRow)DataGridPro1.theDataGrid .Items[i-1]).Cells[j].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   onmousedown=\"Blur()\" name=\"text{0}\">",j.ToString());
				}
			}

		}
		/// <summary>
		/// Removes the row picked with the grid selection, renumbers 行号 from 1 and rebinds. For
		/// example, with rows 1, 2 and 3, deleting index 0 leaves rows numbered 1 and 2.
		/// </summary>
		private void DeleteRow() {
			if(ViewState["strDataGridSelection"] ==null) {
				return;
			}
			DataTable GetDT=(DataTable)ViewState["dtOrder"]; 
			// The stored value is the clicked row index recorded by
			// DataGridPro1_OnSelectionChanged.
			int iCount =(int)ViewState["strDataGridSelection"];
			GetDT.Rows.RemoveAt(iCount);
			int i=0;

			if(GetDT.Rows.Count!=0){
				for(int j=0;j<GetDT.Rows.Count;j++){
					i++;
					// Column 0 is 行号 in dtOrder's schema.
					GetDT.Rows[j][0]=i;
				}
			}

			DataGridPro1.DataSource=GetDT;
			DataGridPro1.DataBind();
			ViewState.Add("dtOrder",GetDT);
			ViewState.Remove("strDataGridSelection");
			// Redraws the editable row only if it still exists. Deleting index 2 of 3 rows leaves
			// Count 2, equal to iCount, so the editable last row itself was removed. Deleting
			// index 0 gives 0 ≠ 2, so the remaining last row is redrawn from the posted values.
			if(GetDT.Rows.Count!=0 &&iCount!=GetDT.Rows.Count){
				Update();
			}
		}

		//按顺序固定右边滚动条的步骤----for page event
		private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e) 
		{ 	
			// Only plain Item rows, not alternating ones, get blue text in cells 2, 10 and 11
			// (物料编号, 数量, 不含税单价). The cell HTML is lowercased before the style is inserted,
			// including any value it contains.
			if(e.Item.ItemType==ListItemType.Item){
				((TableRow)e.Item).Cells[2].Text=((TableRow)e.Item).Cells[2].Text.ToLower().Replace("style=\"", " style=\" COLOR: blue; ");	
				((TableRow)e.Item).Cells[10].Text=((TableRow)e.Item).Cells[10].Text.ToLower().Replace("style=\"", " style=\" COLOR: blue; ");	
				((TableRow)e.Item).Cells[11].Text=((TableRow)e.Item).Cells[11].Text.ToLower().Replace("style=\"", " style=\" COLOR: blue; ");	
			}
		}
		//----------------------------end------

		private void DataGridPro1_OnSelectionChanged (ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex) {
			// -1 means no row was hit, so the previous selection is kept.
			int iDataGridKeyValue = iMouseClickedRowIndex;
			if(iDataGridKeyValue!=-1){
				ViewState.Add("strDataGridSelection",iDataGridKeyValue);        //"strDataGridSelection"为主键列的normal时包含的信息
			}	
		}

		// 事件建立中载入执行
		private void Page_Load(object sender, System.EventArgs e){

			// Requests without a logged-in uid are redirected, and Response.End stops this
			// request.
			if (Session["uid"] == null || Session["uid"].ToString()=="" ){
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx" );
				Response.End() ;
			}

			//按顺序固定右边滚动条的步骤----for page event
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Handlers are attached on every request because event wiring does not persist between
			// postbacks.
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			//------------------------end------

			if(!IsPostBack){

				// First request only: sets the column width, builds the table schema, stores the
				// table in ViewState and binds it empty.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,272);

				//order new datatable
				dtOrder.Columns.Add(new DataColumn("行号",typeof(int)));
				// Grid columns bind by DataField name, so this order may differ from the grid's
				// (原因码 and 产品配制 are swapped). Index-based code uses the table positions 0 (行号) and
				// 2 (物料编号).
				dtOrder.Columns.Add(new DataColumn("库存",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("物料编号",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("客户物料编号",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("物料名称",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("物料规格",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("预出仓库",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("单位",typeof(string)));
				// The price and amount columns are float, so strings assigned in AddRow are
				// converted on assignment, and missing values must be DBNull.
				dtOrder.Columns.Add(new DataColumn("定价",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("折扣率",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("数量",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("不含税单价",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("不含税金额",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("税率",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("原因码",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("产品配制",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("含税单价",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("税额",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("价税合计",typeof(float)));
				dtOrder.Columns.Add(new DataColumn("预完工日",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("预出货日",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("状态",typeof(string)));
				dtOrder.Columns.Add(new DataColumn("备注",typeof(string)));
				// The DataTable itself is serialized into ViewState and read back on every
				// postback.
				ViewState.Add("dtOrder",dtOrder);
				DataGridPro1.DataSource =dtOrder;
				DataGridPro1.DataBind() ;

			}
			
			// hiddenBomID set to "true" requests the material dialog, and the startup script
			// resets the flag on the client so the request fires once. text1 is the 库存 select
			// (column 1), and its choice is passed to the dialog as strInsDepot S or N.
			if(Request.Form["hiddenBomID"] !=null && Request.Form["hiddenBomID"].ToString().Trim()=="true") {
				JSUtil.ExecuteStartup(this,"document.all.hiddenBomID.value=\"false\";");
				if(Request.Form["text1"] !=null ){
					if(Request.Form["text1"].ToString().Trim()=="S--库存") {
						Session.Add("strInsDepot","S");
					}else if(Request.Form["text1"].ToString().Trim()=="N--非库存") {
						Session.Add("strInsDepot","N");
					}
					JSUtil.OpenDialog(this,"public_dialog.aspx",480,350,"parent.frames[\"frame_below\"].create_addbom"); 
				}		
			}

		    
			// The product-item dialog opens only for a known material that is a matrix parent. Its
			// 产品系列 is passed through Session strProduct.
			if(Request.Form["hiddenProduct"] !=null && Request.Form["hiddenProduct"].ToString().Trim()=="true")	{
				JSUtil.ExecuteStartup(this,"document.all.hiddenProduct.value=\"false\";");
				if(ViewState["BomID"]!=null ){
					if(InsProductByBomID(ViewState["BomID"].ToString())){
						if(strProduct!=null){
							Session.Add("strProduct",strProduct);
						}
						JSUtil.OpenDialog(this,"chooseitem.dialog.aspx",480,350,"parent.frames[\"frame_below\"].create_addbom"); 

					}else{
						JSUtil.Alert(this,"此物料不是矩阵的！");
					}
				}	
			}

			// The customer-material dialog needs an existing material code in text2 and a customer
			// in ViewState. Otherwise nothing opens, and only a blank code gets an alert.
			if(Request.Form["hiddenClientBomID"] !=null && Request.Form["hiddenClientBomID"].ToString().Trim()=="true")	{
				JSUtil.ExecuteStartup(this,"document.all.hiddenClientBomID.value=\"false\";");
				if(Request.Form["text2"]==null || Request.Form["text2"].ToString().Trim() ==""){
					JSUtil.Alert(this,"请先输入物料编号！");
				}else{
					if(InspectBomID(Request.Form["text2"].ToString().Trim()) && ViewState["strClientID"]!=null){

						// The dialog receives a ready-made filter; single quotes in both values
						// are doubled so they stay inside the SQL string literals.
						String strSelectTerm=" 客户编号= '"+ViewState["strClientID"].ToString().Replace("'","''")+"' and  物料编号= '"+Request.Form["text2"].ToString().Trim().Replace("'","''")+"'";
						Session.Add("strSelectTerm",strSelectTerm);
						JSUtil.OpenDialog(this,"clientbom_choose.aspx",480,350,"parent.frames[\"frame_below\"].create_addbom"); 
	
					}
				}

			}

			// Add-row request: moves the row defaults from Session into ViewState, removing each
			// Session entry once read, then calls AddRow and stops. The casts require fCess and
			// fAgio to be stored as boxed floats.
			if(Session["AddRow"]!=null){

				Session.Remove("AddRow");
				if(Session["fCess"]!=null) {
					ViewState.Add("fCess",(float)Session["fCess"]);
					Session.Remove("fCess");
				}
				if(Session["fAgio"]!=null) {
					ViewState.Add("fAgio",(float)Session["fAgio"]);
					Session.Remove("fAgio");
				}
				if(Session["strStockID"]!=null) {
					ViewState.Add("strStockID",Session["strStockID"].ToString());
					Session.Remove("strStockID");
				}
				if(Session["strClientID"]!=null) {
					ViewState.Add("strClientID",Session["strClientID"].ToString());
					Session.Remove("strClientID");
				}
				AddRow();
				return;
			}
			
			// Save request: commits any typed row in SaveRecord mode. If AddRow did not fail, it
			// hands the table to the main frame through Session dtSave and submits that frame.
			if(Session["SaveAdd"]!=null) {
				Session.Remove("SaveAdd") ;
				DataTable GetDT=(DataTable)ViewState["dtOrder"]; 
				if(GetDT.Rows.Count !=0){

					// A typed row is committed without adding a new one. iFlag is reset first, so
					// only this AddRow's outcome counts.
					if(HasData()){
						ViewState.Add("SaveRecord","yes");
						iFlag=0;
						AddRow();
					} else if(GetDT.Rows.Count==1&& GetDT.Rows[0]["物料编号"].ToString().Trim()=="" &&!HasData() ){
						JSUtil.Alert(this,"请增加记录行！");
						return;
					}

					// iFlag of -1 means AddRow rejected the row, so the save is skipped and the
					// redrawn row stays with its alert.
					if(iFlag!=-1 && ViewState["dtOrder"]!=null){
						DataTable dt=(DataTable)ViewState["dtOrder"];
						Session.Add("dtSave",dt);
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
					}

				}else{
					JSUtil.Alert(this,"请增加记录行！");
				}
				return;
			}

			// Delete request: acts only when a row was selected on an earlier postback.
			if(Session["DeleteRowAdd"]!=null ) {
				Session.Remove("DeleteRowAdd");
				if(ViewState["strDataGridSelection"] !=null ) {
					DeleteRow();
				}
				return;
			}

			// A tax rate picked in its dialog outside an add-row request is stored, and
			// strChooseCess is set so Update shows it in the 税率 cell once.
			if(Session["fCess"]!=null) {
				float fCess=(float)Session["fCess"];
				ViewState.Add("fCess",fCess);
				ViewState.Add("strChooseCess","yes");
				Session.Remove("fCess");
			}

			// Plain postbacks end by redrawing the editable row. The add, save and delete branches
			// return earlier and never reach this point.
			if(IsPostBack) {
				Update();
			}
		}
		#region Web Form Designer generated code
		/// <summary>
		/// Registers the page handlers before base.OnInit raises Init, so create_addbom_Init runs
		/// in this request's Init phase.
		/// </summary>
		override protected void OnInit(EventArgs e){    
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_addbom_Init);
		}


		/// <summary>
		/// Builds the grid's 23 bound columns on every request during Init, before postback data is
		/// processed. The array index of each name is the column index j used for the textj form
		/// fields and for every offset in Update and AddRow.
		/// </summary>
		private void create_addbom_Init(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			this.DataGridPro1.bAllowMultiSelection = false;
			string [] ColumnName=new string [23];
			ColumnName[0]="行号";
			ColumnName[1]="库存";
			ColumnName[2]="物料编号";
			ColumnName[3]="客户物料编号";
			ColumnName[4]="物料名称";
			ColumnName[5]="物料规格";
			ColumnName[6]="预出仓库";
			ColumnName[7]="单位";
			ColumnName[8]="定价";
			ColumnName[9]="折扣率";
			ColumnName[10]="数量";
			ColumnName[11]="不含税单价";
			ColumnName[12]="不含税金额";
			ColumnName[13]="税率";
			ColumnName[14]="产品配制";
			ColumnName[15]="原因码";
			ColumnName[16]="含税单价";
			ColumnName[17]="税额";
			ColumnName[18]="价税合计";
			ColumnName[19]="预完工日";
			ColumnName[20]="预出货日";
			ColumnName[21]="状态";
			ColumnName[22]="备注";
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// GetUpperBound(0) is 22, so the loop adds all 23 columns. Each column's header text
			// equals its data field, and that is how every branch matches columns by HeaderText.
			for (int i=0;i<=ColumnName.GetUpperBound (0);i++) {
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=ColumnName[i];
				bc.DataField=ColumnName[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
		#endregion
	}
}
