/*
 * Shows the steps of one workflow record in DataGridPro1, lets the user set the handler of the
 * last step and saves that choice. Input arrives through session values that are removed once
 * read: "Consign" (a string array kept as ViewState["Info"]), "PersonID" (a picked person) and
 * "Event" (set from the toolbar frame). The step table is kept in ViewState["DTable"] so later
 * postbacks can find its last row and rewrite that row's second cell as a field named NameRow1. On
 * "Save", Save takes NameRow1 from the posted form, inserts a reminder message and stores the
 * account in the step row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using brametra.CustomControl; 

namespace brametra.office.ComManage
{
	public class flowWork_mainConsign_main : System.Web.UI.Page
	{		
		/// <summary>
		/// Used only by Save for the message insert; the step update and all reads go through
		/// DBZenberia instead.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		
		/// <summary>
		/// Step rows of the current record, restored from ViewState on postbacks; the index of its
		/// last row selects the grid item that gets the NameRow1 field.
		/// </summary>
		protected DataTable DTable;
		protected CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // A person picked on a later request arrives here and is written into a readonly
            // NameRow1 input in the last row. The table is not queried again, so
            // ViewState["DTable"] must already hold it from an earlier TableInit.
            if (Session["PersonID"] != null)
			{
				DTable=(DataTable)this.ViewState["DTable"];
				string str=(string)Session["PersonID"];
				// Removing the key means each pick is applied to the cell once.
				Session.Remove("PersonID"); 
				string strName="NameRow1";
				// For a record with 3 steps the index is 2, the third grid item; grid items must
				// line up one-to-one with DTable rows.
				int index=DTable.Rows.Count-1;
				( (TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[1].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\"  type=\"text\"  ondblclick =\"DBClick('{1}')\" title=\"请双击选择！\" value=\"{2}\" readonly >",strName,strName,str);				

			}
			if(Session["Consign"]!=null)
			{
				string[] value=(string[])Session["Consign"];
				// Kept in ViewState because the Save postback arrives without this session value;
				// Save reads items 4 and 6 from it.
				ViewState["Info"]=value;		
				Session.Remove("Consign");
				// For the value 固定流程 the handler is chosen from a drop-down of names set for the
				// step (DataGridInit with step value[4] and flow value[7]). Otherwise the last row
				// gets an empty readonly input that is filled by double-clicking, which calls the
				// client DBClick function with the field name.
				if(value[1]=="固定流程")
				{					
					// TableInit must run first: it binds the grid and stores the table in
					// ViewState, which DataGridInit then reads back.
					TableInit(value[6] );
					DataGridInit( value[4],value[7] );		
				}
				else
				{				
                    TableInit(value[6]);
					int index=DTable.Rows.Count-1;
					string strName="NameRow1";
				    ( (TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[1].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\"  type=\"text\"  ondblclick =\"DBClick('{1}')\" title=\"请双击选择！\" readonly>",strName,strName);				
				
				}
			}			
			if(Session["Event"]!=null)
			{				
				// These strings must match exactly what flowWork_mainConsign_top writes, including
				// the spelling "Cancle".
				switch(Session["Event"].ToString())
				{	
					case "Cancle":				
						Session.Remove("Event"); 
						JSUtil.CloseParent( this );
						break;
					case "Save":
						Session.Remove("Event"); 
						// Both the input and the drop-down post under NameRow1, so this one check
						// covers either setup; an empty value stops the save and shows an alert
						// instead.
						if(Request.Form["NameRow1"].ToString()=="")
						{
							JSUtil.Alert(this,"请指定当前步骤的代办人！");
						}
						else
						{
						Save();						
						JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\""); 
						// The switch here has no "ReInit" case, so this value stays in the session
						// for other pages and is ignored if this page loads again.
						Session["Event"]="ReInit" ; 
						JSUtil.CloseParent( this );								
						}
						break;				
				}
			
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Init handler that adds the grid
		/// columns is attached before the Init event is raised.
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
			this.Init += new EventHandler(flowWork_mainConsign_main_Init);
		}
		#endregion
		/// <summary>
		/// Runs two writes in order. First it inserts a reminder row into 协同办公_短信息表, sent from
		/// Session["uid"] to the chosen account. Then it stores that account in 用户帐号 of the step
		/// given by Info items 6 (record) and 4 (step). The insert uses this page's connection,
		/// opened before the try; the update goes through DBZenberia. Any error is shown as an
		/// alert, and if the insert throws, the update is never reached.
		/// </summary>
		private void Save()
		{			
			string[] str=(string[])ViewState["Info"];
			SqlCommand Command=new SqlCommand();
			Command.Connection=this.sqlConnection1;
			this.sqlConnection1.Open(); 
			try
			{	
				Command.CommandText="INSERT into 协同办公_短信息表 (发送者,接受者,短信类型,短信内容,发送时间,提醒否)  ";
				Command.CommandText=Command.CommandText+" values(@sender,@receiver,'5','工作流提醒：您有新的工作需要办理！',@sendTime,'')";
				Command.Parameters.Add(new SqlParameter("@sender",Convert.ToString(Session["uid"])));
				Command.Parameters.Add(new SqlParameter("@receiver",Request.Form["NameRow1"]));
				// The send time is stored as DateTime.Now text in the server's current culture
				// format.
				Command.Parameters.Add(new SqlParameter("@sendTime",DateTime.Now.ToString()));
				Command.ExecuteNonQuery(); 
				string strSql;
				// Single quotes in the chosen account are doubled so the value stays one SQL
				// string literal.
				strSql=" update 协同办公_流程步骤 set 用户帐号='"+Request.Form["NameRow1"].Replace("'","''")+"' where 文件记录编号="+str[6]+" and 步骤编号="+str[4]+"  ";
				DBZenberia  theDb=new DBZenberia();
				theDb.ExecuteSelectCommand(strSql,"流程步骤12");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\""); 
				JSUtil.CloseParent( this );					
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString());
				sqlConnection1.Close(); 				
			}
			sqlConnection1.Close(); 				
		}

		/// <summary>
		/// Fills the last row with a drop-down built from 经办人姓名 of step str1 in flow str2, a
		/// comma-separated list taken from the first row found.
		/// </summary>
		private void DataGridInit(string str1,string str2)
		{			
			string strSql;
			strSql="  select 经办人姓名 from 协同办公_步骤名称 where 流程编号="+str2+"  and 步骤编号="+str1+"  ";			
			DBZenberia  theDb=new DBZenberia();
			DataTable Table;
			theDb.ExecuteSelectCommand(strSql,"步骤名称12");
			Table=theDb.theDataSet.Tables["步骤名称12" ];
			// With no matching row the alert is shown and the last row keeps the account text the
			// grid bound, with no NameRow1 field.
			if(Table.Rows.Count<1)
			{				
				JSUtil.Alert(this,"本步骤无可选择的代办人 !");
				return;
			}
			// Reads back the table TableInit just stored, so this method needs TableInit to have
			// run earlier in the same request.
			DTable=(DataTable)this.ViewState["DTable"];						
			int index=DTable.Rows.Count-1;
			DataGridShow(DTable);			
			string str=Table.Rows[0][0].ToString();
			string[] value=str.Split(',');
			ViewState["PersonName"]=value;
			string strValue="";	
			// The loop stops before the last split piece: "a,b,c," splits into "a", "b", "c" and
			// "", giving three options.
			for(int i=0;i<value.Length-1;i++)
			{
				strValue=strValue+"<option > "+value[i]+"</option> ";
			}
			( (TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[1].Text=string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \" >"+strValue+"</SELECT>","NameRow1");		
			
		}	
		private void TableInit1(string str,string str1)
		{			
			string strSql=" select 协同办公_流程步骤.步骤编号 , 协同办公_流程步骤.用户帐号 , ";
			strSql=strSql+" 协同办公_步骤名称.步骤名称     from 协同办公_流程步骤 ,协同办公_步骤名称 ";
			strSql=strSql+" where  协同办公_流程步骤.步骤编号=协同办公_步骤名称.步骤编号  and   ";
			strSql=strSql+" 文件记录编号="+str+"  and 流程编号="+str1+" order by 协同办公_流程步骤.步骤编号  ";	
			DBZenberia  theDb=new DBZenberia();
			theDb.ExecuteSelectCommand(strSql,"流程步骤12");
			DTable=theDb.theDataSet.Tables["流程步骤12" ];	
			DataGridShow(DTable);			
			ViewState["DTable"]=DTable;
		}
		/// <summary>
		/// Loads the steps of record str in step order and binds them. The constant 步骤名称 column
		/// ('无') gives the third bound column a field to show. Storing the table in ViewState lets
		/// later postbacks and DataGridInit find the last row without querying again.
		/// </summary>
		private void TableInit(string str)
		{			
			 string strSql;
			strSql=" select 步骤编号,用户帐号 ,步骤名称='无'"
				+" from 协同办公_流程步骤 where  文件记录编号="+str+"  order by 步骤编号 ";	
			DBZenberia  theDb=new DBZenberia();
			theDb.ExecuteSelectCommand(strSql,"流程步骤12");
			DTable=theDb.theDataSet.Tables["流程步骤12" ];	
			DataGridShow(DTable);		
			ViewState["DTable"]=DTable;
		}

		private void DataGridShow(DataTable DT)
		{
			DataGridPro1.DataSource =DT ;		
			DataGridPro1.DataBind();			
		}
		
		/// <summary>
		/// Adds one bound column per field, in this order, on every request, so the grid has its
		/// columns before view state is loaded or data is bound. Cell index 1, which this page
		/// rewrites, is therefore the 用户帐号 column.
		/// </summary>
		private void flowWork_mainConsign_main_Init(object sender, EventArgs e)
		{
			string[] DataField={"步骤编号",
								   "用户帐号",
								   "步骤名称"};
			
			for(int i=0;i<DataField.Length;i++)
			{
				BoundColumn mybc = new BoundColumn();
				mybc.HeaderText = DataField[i];
                mybc.DataField = DataField[i];
				DataGridPro1.theDataGrid.Columns.Add( mybc);				

			}
		}

       
    }
}
