/*
 * Runs the editable detail grid of the money-adjustment entry screen. The rows live in a DataTable
 * kept in ViewState. Each request turns them into hand-built input boxes and reads them back from
 * the posted form. A lookup takes two postbacks: the first opens a picker dialog for the cell
 * named in HiddenCommon and remembers that cell in ViewState; the next one takes the chosen value
 * from Session["thingNumber"], writes it into the row and checks it through
 * DataGridPro_NumberToValue. Adding, deleting and saving rows are driven by Session["Event"]. A
 * save writes the header and detail rows in one transaction and then points the sibling frames at
 * the display pages.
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
using System.Data.SqlClient;






using brametra;
using brametra.CustomControl;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// 调整金额单录入界面表体
	/// </summary>
	public class adjustmoney_main_downAdd : System.Web.UI.Page
	{

		/// <summary>
		/// 明细行数
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the six header names from the Init handler; on first load DataGridPro_Init
		/// overwrites them with SQL select expressions. Positions 0 to 5 match the RowN suffix in
		/// the input names.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the detail rows, saved in ViewState["theDTable"] and read back at the
		/// start of each method that edits it, so edits made in place are kept across postbacks.
		/// </summary>
		protected System.Data.DataTable theDTable;

		/// <summary>
		/// Used only by AddSave, which opens and closes it around its transaction.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection (System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	       
	 


     

		#region 事件过程******************************************************************************************

		//第一次装载时初始化DataGridPro1，其后可与用户交互。
		private void Page_Load(object sender, System.EventArgs e)
		{
		   //如果没登录，连接到登录页面，用return跳出。
		   if( Session["uid"]==null ||  Session["uid"].ToString()=="")
               {
                    // Nothing below runs, so no grid or ViewState is built for a session without a
                    // user id.
                    Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
                    Response.End(); 
                    return;
               }
                
                //如果不是回发
				if(!Page.IsPostBack)
				{		
					// The first load builds five blank rows and drops any picker value left in the
					// session by an earlier page.
					DataGridPro_Init();//初始化DataGridPro控件关系
					DataGridPro_Text();
					Session["thingNumber"]=null;
				}
				//如果是回发，用户有交互
				else
				{
				   // While a picker result is pending, the posted form is not merged: this round
				   // only applies the returned value to the stored table.
				   if(Session["thingNumber"]==null || ViewState["KindCommon"]==null) //这句代表所有的与用户交互都没有第三方（如子窗体、财务当前时间），所以TOtable应放在else里（如果是回发，且无第三方）
				    {
					    DataGridPro_TOtable();//将用户提交的表格转入私有表theDTable
					    DataGridPro_Text();//转入DataGridPro1
				    }
				}


				//如果有子窗体返回的值
				if( ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
				{   
					// The last four characters of the remembered cell name pick the column, e.g.
					// "Name2Row1" gives "Row1", the material cell of the third row. Row1 and Row5
					// receive a string, Row3 receives a string array whose first element is used.
					// Both flags are cleared so the value is applied once.
					switch (ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
					{
					   case "Row1":     DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
										Session["thingNumber"]=null;
							            ViewState["KindCommon"]=null;
							            break;
					   case  "Row5":     DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
										Session["thingNumber"]=null;
							            ViewState["KindCommon"]=null;
							            break;
					   case "Row3":   DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), ((string[])Session["thingNumber"])[0] );
										Session["thingNumber"]=null;
							            ViewState["KindCommon"]=null;
							            break;
					}
				 }
		       else//否则为第一次弹窗，即由用户交互触发弹窗
		       {
		            // A HiddenCommon value longer than four characters names the cell that asked
		            // for a lookup. Row1 also sets Session["strWhere"] to limit the picker to
		            // stock items whose usage state is not 4. Each case stores the cell name so
		            // the next postback knows where the answer goes; any other suffix opens
		            // nothing.
		            if(Request["HiddenCommon"] !=null  && Request["HiddenCommon"].Length>4 )
			        {     
			            switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
						{
						   case "Row1":Session["strWhere"] ="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
									JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"adjustmoney_main_downAdd");
									ViewState["KindCommon"]=Request["HiddenCommon"];
									break;
						   case "Row5":JSUtil.OpenDialog( this,"../Purchase/cause_choose.aspx",240,500,"adjustmoney_main_downAdd");
									ViewState["KindCommon"]=Request["HiddenCommon"];
									break;
						   case "Row3":JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"adjustmoney_main_downAdd");
									ViewState["KindCommon"]=Request["HiddenCommon"];
									break;
						}
					}
					
				 }


				//处理主窗体表单的表体事件：增行、删行
				 if(Session["Event"]!=null)
				 {
				       // Each case clears the event so a later postback does not repeat it.
				       switch(Session["Event"].ToString())
				       {
				            //删行，用户点一个(增加/删除)按钮产生
					        case "DelRow": DataGridPro_DelRow(Request["HiddenCommonLocation"]);
							                DataGridPro_Text();
							                Session["Event"]=null;
							                break;
					       //增行，用户点击随后往单据表体上端送
					         case "AddRow": theDTable.Rows.Add( theDTable.NewRow());
												ShowDataGrid(theDTable);
												DataGridPro_Text();
												Session["Event"]=null;
							                    break; 
					         // On failure it marks AddSaveMiss and resubmits the top frame's form.
					         // On success the left frame resubmits and both main frames load the
					         // display pages for the document number in Session["strMatter"][1].
					         case "AddSave":   Session["Event"]=null;
										              if(AddSave()==-1)
										              {
											              Session["Event"]="AddSaveMiss";
											              JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].adjustmoney_top");
										             }
										              else
									                  {
											              Session["Event"]="ShowAll";
											              Session["EventArg"]="Yes{************}";
											              JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].adjustmoney_left.submit();\n parent.frames[\"frame_main_top\"].location=\"adjustmoney_main_topShow.aspx?strNumber="+Server.UrlEncode( ((string[])Session["strMatter"])[1])+"\"");
										                  JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustmoney_main_downShow.aspx?strNumber="+Server.UrlEncode( ((string[])Session["strMatter"])[1])+"\"");
									               }
									               break;
								}
				}



				//无论允许什么情况下始终将Hiddencommon值赋空，防止鼠标回退重复执行弹窗操作
				JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}



		//删行，用户点一个(增加/删除)按钮产生
		private void DataGridPro_DelRow(string strLocation)
		{
			// A table with fewer than two rows is left unchanged, so the grid always keeps at
			// least one row. The name must end in Row0, the 序号 cell id set in DataGridPro_Text.
			// For example, "Name3Row0" removes the fourth row and ShowDataGrid renumbers the rest.
			// A name that matches no row removes nothing.
			theDTable=(System.Data.DataTable)ViewState["theDTable"];
		    if(theDTable.Rows.Count<2)
		    {
			return;
		    }


			for(int n=0;n<theDTable.Rows.Count;n++)
			{
				if("Name"+ n.ToString()+"Row0"==strLocation)
				{
					theDTable.Rows.RemoveAt(n);
					ShowDataGrid(theDTable);
		            return;
				}
			}

		}


       //处理弹窗事件
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{	
			// At most one row matches the cell name. Material and warehouse values are then
			// validated and expanded by DataGridPro_NumberToValue. Reason codes are stored without
			// a lookup at this point. The inputs are then rebuilt from the table.
			theDTable=(System.Data.DataTable)ViewState["theDTable"];

			for(int n=0;n<theDTable.Rows.Count;n++)
			{
				if("Name"+ n.ToString()+"Row1"==strLocation)
				{
					theDTable.Rows[n]["物料编号"] =strNumber;
					DataGridPro_NumberToValue(strLocation);
					
				}

				if("Name"+ n.ToString()+"Row5"==strLocation)
				{
					theDTable.Rows[n]["原因码"] = strNumber;
				}

				if("Name"+ n.ToString()+"Row3"==strLocation)
				{
					theDTable.Rows[n]["仓库编号"] = strNumber;
					DataGridPro_NumberToValue(strLocation);
					
				}

			}
			
			DataGridPro_Text();
		  
		}



		//根据弹窗返回的值连接基础档案等
    	private void DataGridPro_NumberToValue(string strLocation)
    	{
			// Validates the cell named by strLocation and fills derived columns. Each failure
			// alerts and then either blanks the offending value or sets the whole row to DBNull,
			// and stops. Called after a picker returns and when DataGridPro_TOtable sees a typed
			// change.
			DBZenberia theDB=new DBZenberia();
    		string sqlstr;			
    		theDTable=(System.Data.DataTable)ViewState["theDTable"];
    		
    		for(int n=0;n<theDTable.Rows.Count;n++)
    		{
    		
    		if("Name"+ n.ToString()+"Row1"==strLocation)
    		{
    			// An empty material clears the entire row, so the unit and warehouse of an earlier
    			// item do not linger.
    			if(theDTable.Rows[n]["物料编号"].ToString()=="")
    			{
    				for( int k=0;k<theDTable.Columns.Count;k++){theDTable.Rows[n][k]=System.DBNull.Value;}
    				return;
    			}

    			//判断表体资料是否重复
    			for(int i=0;i<theDTable.Rows.Count;i++)
    			{
    				// No two rows may hold the same non-empty warehouse and material. For example,
    				// if row 1 already holds material A in warehouse W01 and row 3 is set to A in
    				// W01, row 3's material is blanked and the alert says row 3 duplicates row 1.
    				if(theDTable.Rows[n]["仓库编号"].ToString()!="" && theDTable.Rows[i]["仓库编号"].ToString()==theDTable.Rows[n]["仓库编号"].ToString() && theDTable.Rows[i]["物料编号"].ToString()!="" && theDTable.Rows[n]["物料编号"].ToString()==theDTable.Rows[i]["物料编号"].ToString() && n!=i)
    				{
    					theDTable.Rows[n]["物料编号"]="";
    					JSUtil.Alert(this,"第"+System.Convert.ToString(n+1)+"行与第"+System.Convert.ToString(i+1)+"行资料重复，请重新输入！");
    					return;
    				}
    			}

    			//判断物料编号作废与否
    			sqlstr="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlQuote(theDTable.Rows[n]["物料编号"].ToString())+"'";
    			// A material whose control record has usage state 4 is rejected and the row
    			// cleared.
    			if(theDB.ExecuteSelectCommand(sqlstr," 物料档案_控制档案")>0)
    			{JSUtil.Alert(this,"第"+System.Convert.ToString(n+1)+"行的物料编号已作废，请重新输入！");
				for( int k=0;k<theDTable.Columns.Count;k++){theDTable.Rows[n][k]=System.DBNull.Value;}return;
    			}
    			
    			//判断物料编号存在与否
    			sqlstr="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+SqlQuote(theDTable.Rows[n]["物料编号"].ToString())+"'";
    			// The material must be a stock item ('S'); a result below 1 counts as not found.
    			if(theDB.ExecuteSelectCommand(sqlstr,"物料档案_基本档案_物料编号")<1)
    			{JSUtil.Alert(this,"第"+System.Convert.ToString(n+1)+"行的物料编号不存在或不是库存品，请重新输入！");
				 for( int k=0;k<theDTable.Columns.Count;k++){theDTable.Rows[n][k]=System.DBNull.Value;}
				 return;
    			}

    			//取物料的库存单位和缺省仓库
    		    System.Data.DataTable theDTableDemo=theDB.theDataSet.Tables["物料档案_基本档案_物料编号"];
                theDTable.Rows[n]["库存单位"] = theDTableDemo.Rows[0]["库存单位"];
                theDTable.Rows[n]["仓库编号"] = theDTableDemo.Rows[0]["缺省仓库"];
                sqlstr="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlQuote(theDTable.Rows[n]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')+',%')";
                if(theDTable.Rows[n]["仓库编号"].ToString()!="" && theDB.ExecuteSelectCommand(sqlstr,"仓储库存_仓库编号_缺省仓库")<1)
                {theDTable.Rows[n]["仓库编号"]="";}
    			
    		}
    		
    		
    		// An empty warehouse skips every check. Otherwise the same duplicate rule applies,
    		// then the 负责人 access check, then the material must have a 仓储库存_平均成本 row in this
    		// warehouse.
    		if("Name"+ n.ToString()+"Row3"==strLocation && theDTable.Rows[n]["仓库编号"].ToString()!="")
    		{ 
    			//判断表体资料是否重复
    			for(int i=0;i<theDTable.Rows.Count;i++)
    			{
    				if(theDTable.Rows[n]["仓库编号"].ToString()!="" && theDTable.Rows[i]["仓库编号"].ToString()==theDTable.Rows[n]["仓库编号"].ToString() && theDTable.Rows[i]["物料编号"].ToString()!="" && theDTable.Rows[n]["物料编号"].ToString()==theDTable.Rows[i]["物料编号"].ToString() && n!=i)
    				{
    					theDTable.Rows[n]["仓库编号"]="";
    					JSUtil.Alert(this,"第"+System.Convert.ToString(n+1)+"行与第"+System.Convert.ToString(i+1)+"行资料重复，请重新输入！");
    					return;
    				}
    			}

    			//判断仓库编号存在与否
    			sqlstr="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlQuote(theDTable.Rows[n]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')+',%')";
    			if(theDB.ExecuteSelectCommand(sqlstr,"仓储库存_仓库编号")<1)
    			{JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");theDTable.Rows[n]["仓库编号"]="";return;}
    			
    			//判断物料编号是否在此仓库
    			sqlstr=string.Format("Select count(*) as 名称 from  仓储库存_平均成本  where  物料编号='{0}'   and  仓库编号='{1}'",SqlQuote(theDTable.Rows[n]["物料编号"].ToString()),SqlQuote(theDTable.Rows[n]["仓库编号"].ToString()));
    			theDB.ExecuteSelectCommand(sqlstr,"仓储库存_平均成本");
    			// The count comes back under the alias 名称. A zero count alerts but leaves the
    			// warehouse in the row.
    			if((int)theDB.theDataSet.Tables["仓储库存_平均成本"].Rows[0]["名称"]<1)
    			{JSUtil.Alert(this,"第"+System.Convert.ToString(n+1)+"行物料编号不在此仓库！");return;}
    			theDB.theDataSet.Tables["仓储库存_平均成本"].Clear();
    			
    		}
    		
    		
    		
    		// A non-empty reason code must exist in 基础信息_原因码表, or it is blanked.
    		// DataGridPro_InsertNumber does not call this for Row5, so only a typed change reaches
    		// this check.
    		if("Name"+ n.ToString()+"Row5"==strLocation && theDTable.Rows[n]["原因码"].ToString()!="")
    		{  //判断原因编号存在与否
    			sqlstr="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlQuote(theDTable.Rows[n]["原因码"].ToString())+"'";
    			if(theDB.ExecuteSelectCommand(sqlstr,"基础信息_原因码表")<1)
    			{JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");theDTable.Rows[n]["原因码"]="";}
    		}
    	}
    	}


		//SQL语句中的字符串值转义单引号
		private static string SqlQuote(string strValue)
		{
			// Doubles each single quote so the value stays inside the quoted literals built in
			// this class, e.g. a'b becomes a''b.
			return strValue.Replace("'","''");
		}



		//当form提交以后得到表体输入结果转入私有表
		private void DataGridPro_TOtable()
		{

			// Without a stored table no grid has been built, so nothing is read. Fields are read
			// by row index through the Name{row}Row{col} names written in DataGridPro_Text, so the
			// grid item count must not exceed the table's row count.
			if(ViewState["theDTable"] ==null){return;}
			theDTable=(System.Data.DataTable)ViewState["theDTable"];
			for (int h =0;h <DataGridPro1.theDataGrid.Items.Count;h ++)
			{
				theDTable.Rows[h]["物料编号"]=Request.Form["Name"+ h.ToString()+"Row1"];
				theDTable.Rows[h]["仓库编号"]=Request.Form["Name"+ h.ToString()+"Row3"];

				
				// Empty, zero and unparseable amounts all become DBNull, and only the unparseable
				// ones alert. For example, "12.5" is kept, "0.00" becomes DBNull and later fails
				// the required-amount check in IFDataFull, and "abc" alerts. A missing field
				// converts to 0 and also ends up DBNull.
				if(Request.Form["Name"+ h.ToString()+"Row4"]!="")
				{ 
					try
					{theDTable.Rows[h]["调整金额"]=System.Convert.ToDecimal(Request.Form["Name"+ h.ToString()+"Row4"]);
					if( System.Convert.ToDecimal(theDTable.Rows[h]["调整金额"])==0){theDTable.Rows[h]["调整金额"]=DBNull.Value;}
					}
					catch
					{theDTable.Rows[h]["调整金额"]=DBNull.Value;JSUtil.Alert(this,"第"+System.Convert.ToString(h+1)+"行调整金额类型出错，请重新输入！");}
				}
				else
				{
					theDTable.Rows[h]["调整金额"]=DBNull.Value;
				}
			
				theDTable.Rows[h]["原因码"]=Request.Form["Name"+ h.ToString()+"Row5"];
			
				// Only the cell named in HiddenCommonLocation is re-validated, and only in the
				// lookup columns 1, 3 and 5.
				if(Request["HiddenCommonLocation"]!=null)
				{	
				   if( Request["HiddenCommonLocation"].ToString() =="Name"+ h.ToString()+"Row1" ||Request["HiddenCommonLocation"].ToString() =="Name"+ h.ToString()+"Row3"||Request["HiddenCommonLocation"].ToString() =="Name"+ h.ToString()+"Row5")
				   {DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());}
				}
			}

		}




		#endregion


		#region 表体初始化，转换******************************************************


		//仅表体初始化DataGridPro控件之Columns关系和私有表DTable的Columns关系,要求行数为5
		void DataGridPro_Init()
		{   
            // The expressions are aliased to the grid headers, so the table columns carry the
            // names used elsewhere (序号, 仓库编号, 调整金额). "top 0" returns only the schema, with no
            // rows.
            strShowFileds[0]="仓储库存_调整子表.采购订单行号 as 序号";
            strShowFileds[1]="仓储库存_调整子表.物料编号";
            strShowFileds[2]="仓储库存_调整子表.库存单位";
            strShowFileds[3]="仓储库存_调整子表.调入仓库 as  仓库编号";
            strShowFileds[4]="仓储库存_调整子表.金额  as  调整金额";
            strShowFileds[5]="仓储库存_调整子表.原因码";

            string sqlstr = "select top 0  " + strShowFileds[0];
            for (int n = 1; n <= strShowFileds.GetUpperBound(0); n++)
            { sqlstr = sqlstr + "," + strShowFileds[n]; }
            sqlstr += "  from  仓储库存_调整子表";

            DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(sqlstr, "仓储库存_调整子表");

            theDTable = theDB.theDataSet.Tables["仓储库存_调整子表"];

            for (int m = 0; m < 5; m++)
            { theDTable.Rows.Add(theDTable.NewRow()); }

            ShowDataGrid(theDTable);
            ViewState["theDTable"] = theDTable;
		}
		
		
		//显示表体数据
		private void ShowDataGrid(DataTable DT)
		{
			// Writes a 1-based sequence into column 0 so numbering stays continuous; after the
			// second of four rows is deleted, the rest read 1, 2, 3.
			for(int n=1;n<=DT.Rows.Count ;n++)
			{
				DT.Rows [n-1][0]=n;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}



		/// <summary>
		/// Rebinds, then replaces cells 1, 3, 4 and 5 with raw INPUT elements named
		/// Name{row}Row{col}; those names are what DataGridPro_TOtable reads and what the client
		/// handlers send back. Values are HTML-encoded before they go into the value attribute.
		/// Column 0 gets the id that DataGridPro_DelRow matches, and column 2 shows the unit only
		/// through its bound field.
		/// </summary>
		void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string strName="";
			
			for (int n =0;n <DataGridPro1.theDataGrid.Items.Count;n ++)
			{	
					for (int m =0;m <DataGridPro1.theDataGrid.Columns.Count;m ++)
					{
					   strName= "Name"+ n.ToString()+"Row"+m.ToString();  
						
						if (m ==0)
						{
							DataGridPro1.theDataGrid.Items[n].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
							DataGridPro1.theDataGrid.Items[n].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
							DataGridPro1.theDataGrid.Items[n].Cells[0].Attributes.Add("id",strName);
							DataGridPro1.theDataGrid.Items[n].Cells[0].Style.Add("TEXT-ALIGN", "center");
						}
						if(m ==0 ||m ==2 )
						{
							DataGridPro1.theDataGrid.Items[n].Cells[m].BackColor=Color.LightBlue;
						}

						if (m ==1)
						{   
							
							DataGridPro1.theDataGrid.Items[n].Cells[m].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">"
								,strName,Server.HtmlEncode(theDTable.Rows[n][m].ToString()),strName,strName,strName);
						}
						if (m ==3)
						{	
							DataGridPro1.theDataGrid.Items[n].Cells[m].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">"
								,strName,Server.HtmlEncode(theDTable.Rows[n][m].ToString()),strName,strName,strName);
						}
						// The amount input has no picker; its free text is parsed in
						// DataGridPro_TOtable.
						if (m ==4)
						{	
							DataGridPro1.theDataGrid.Items[n].Cells[m].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">"
								,strName,Server.HtmlEncode(theDTable.Rows[n][m].ToString()),strName,strName);
						}
						if (m ==5)
						{	
							DataGridPro1.theDataGrid.Items[n].Cells[m].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">"
								,strName,Server.HtmlEncode(theDTable.Rows[n][m].ToString()),strName,strName,strName);
						}
						 



					}
			}

		}


		/// <summary>
		/// 判断表体资料是否都存在
		/// </summary>
		/// <returns></returns>
		private bool IFDataFull()
		{
			// Returns true when saving must stop: no row has a material, or a material row lacks a
			// warehouse or an amount. Rows without a material are ignored. n is incremented only
			// to show a 1-based row number, e.g. index 2 is reported as row 3, and the method
			// returns at once.
			bool blIsBlank=true;
			for(int n=0;n<(int)theDTable.Rows.Count;n++)
			{  
				if(theDTable.Rows[n]["物料编号"].ToString() !="")
				{ 
					blIsBlank =false;
					if(theDTable.Rows[n]["仓库编号"].ToString()=="")
					{n++;JSUtil.Alert(this,"第"+n.ToString()+"行的仓库编号不能为空，请输入！");return true;}

					if(theDTable.Rows[n]["调整金额"].ToString()=="")
					{n++;JSUtil.Alert(this,"第"+n.ToString()+"行的调整金额不能为空，请输入！");return true;}
				}
			}

		
	
			if(blIsBlank)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}

		    return blIsBlank;
		}


		/// <summary>
		/// 保存调整金额单主表和子表，并补齐仓储库存_物料数量记录。
		/// </summary>
		/// <returns></returns>
		private int AddSave()
		{   
		    // Runs in one transaction. First it increments the counter whose 前缀 equals str[0]
		    // (skipped when empty). Then it inserts the header with document number str[1] and
		    // date str[2], then one detail row per material row, and makes sure a stock-quantity
		    // record exists. Each caught failure rolls back, closes the connection, alerts and
		    // returns -1; a commit returns 0.
		    if(IFDataFull()) //判断表体资料是否都存在
			{return -1;}

			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			string[] str=(string[])Session["strMatter"];
			sqlConnection1.Open();
			SqlTransaction sqlTrans=sqlConnection1.BeginTransaction();
			sqlCommand1.Transaction=sqlTrans;
			int intRows;
			
			
			//插入仓储库存_调整主表前，更新单据编号表
			if(str[0]!="")
			{
				sqlCommand1.CommandText =string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='ADJI' and  级数='2' and 前缀='{0}'",SqlQuote(str[0]));
				try{sqlCommand1.ExecuteNonQuery();}
				catch(System.Exception error)
				{
				    JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+error.Message.ToString());
                    sqlTrans.Rollback();
                    sqlConnection1.Close();
					return -1;
				}
				
			}
			
			
			//插入仓储库存_调整主表
			sqlCommand1.CommandText =string.Format("insert into 仓储库存_调整主表(业务编号,单据编号,验收日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('ADJI','{0}','{1}','{2}','OP','S','{3}','{4}','{5}','{6}')",SqlQuote(str[1]),SqlQuote(str[2]),"",System.DateTime.Now.ToString() ,SqlQuote(Session["uid"].ToString()),System.DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()));
			try{sqlCommand1.ExecuteNonQuery();}
			catch(System.Exception error)
			{
			     sqlTrans.Rollback();
			     sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+error.Message.ToString());
				return -1;
			}

		

			// Line numbers count only saved rows; materials at indexes 0, 2 and 3 become 行号 1, 2
			// and 3.
			intRows=1;
			for(int m=0;m<theDTable.Rows.Count;m++)
			{
				if(theDTable.Rows[m]["物料编号"].ToString() !="")
				{ 
				//插入仓储库存_调整子表
				sqlCommand1.CommandText=string.Format("insert into 仓储库存_调整子表(业务编号,单据编号,行号,物料编号,库存单位,调入仓库,金额,成本,票据金额, 原因码,组号 )values ('ADJI','{0}',{1},'{2}','{3}','{4}',{5},{6},{7},'{8}','{9}')"
					                                      ,SqlQuote(str[1]),intRows,SqlQuote(theDTable.Rows[m]["物料编号"].ToString()),SqlQuote(theDTable.Rows[m]["库存单位"].ToString()),SqlQuote(theDTable.Rows[m]["仓库编号"].ToString()),theDTable.Rows[m]["调整金额"].ToString(),theDTable.Rows[m]["调整金额"].ToString() ,theDTable.Rows[m]["调整金额"].ToString() ,SqlQuote(theDTable.Rows[m]["原因码"].ToString()),"AD");
				try{sqlCommand1.ExecuteNonQuery();}
				catch(System.Exception error)
				{
					JSUtil.Alert(this,"插入仓储库存_调整子表记录出错，出错原因为："+error.Message.ToString());		
					sqlTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}

				//仓储库存_物料数量中没有此物料此仓库的记录时补插一条
				sqlCommand1.CommandText=string.Format("select count(*)  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='**********' and 仓库编号='{1}'",SqlQuote(theDTable.Rows[m]["物料编号"].ToString()),SqlQuote(theDTable.Rows[m]["仓库编号"].ToString()));
				if((int)sqlCommand1.ExecuteScalar()<1)
				{
					sqlCommand1.CommandText=string.Format("insert  into  仓储库存_物料数量(物料编号,批次编号,仓库编号) values ('{0}','**********','{1}')",SqlQuote(theDTable.Rows[m]["物料编号"].ToString()),SqlQuote(theDTable.Rows[m]["仓库编号"].ToString()));
					try{sqlCommand1.ExecuteNonQuery();}
					catch(System.Exception error)
					{
						JSUtil.Alert(this,"插入仓储库存_物料数量表记录出错，出错原因为："+error.Message.ToString());
						sqlTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
				}
				
				intRows=intRows+1;
				}
			}
			// Commits only after every material row has gone through both steps.
			sqlTrans.Commit();

          

			sqlConnection1.Close();



			return 0;
            
		}


		#endregion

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
			this.Init += new System.EventHandler(this.adjustmoney_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.adjustmoney_main_downAdd_PreRender);

		}

        //表体初始化DataGridPro控件自身
		private void adjustmoney_main_downAdd_Init(object sender, System.EventArgs e)
		{
			// Runs on every request, so the column set exists before Page_Load binds or reads the
			// grid. Only 序号 and 库存单位 are bound to data fields; DataGridPro_Text fills the others.
			// Columns 0, 1, 3 and 4 get the MustFillItem header style, and the six widths match
			// the six columns.
			DataGridPro1.bAllowSelection=false;
			
            //表体初始化
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.PageSize = 10000;
            DataGridPro1.szColumnsWidth = "32,100,70,80,70,200";

            strShowFileds = new string[6];
            strShowFileds[0] = "序号";
            strShowFileds[1] = "物料编号";
            strShowFileds[2] = "库存单位";
            strShowFileds[3] = "仓库编号";
            strShowFileds[4] = "调整金额";
            strShowFileds[5] = "原因码";

            for (int m = 0; m <= strShowFileds.GetUpperBound(0); m++)
            {
                BoundColumn newcol = new BoundColumn();
                newcol.HeaderText = strShowFileds[m];
                if (m == 0 || m == 2)
                {
                    newcol.DataField = strShowFileds[m];
                }
                if (m == 0 || m == 1 || m == 3 || m==4)
                {
                    newcol.HeaderStyle.CssClass = "MustFillItem";
                }
                DataGridPro1.theDataGrid.Columns.Add(newcol);
            }

		
		}
		
		/// <summary>
		/// Makes the form post the incoming HiddenCommon and HiddenCommonLocation values again,
		/// unless the client script from Page_Load has blanked them.
		/// </summary>
		private void adjustmoney_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
		  //将弹出窗口返回的值保留到隐藏内容中，以便随后确定禁用弹出事件。
		  RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
		  RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		
		#endregion
	}
}
