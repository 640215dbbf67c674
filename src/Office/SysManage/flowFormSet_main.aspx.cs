/*
 * Shows every row of 协同办公_工作流卡 in DataGridPro1 and lets the user edit, add, cut, delete and save
 * them as a batch. TableInit loads the working table once, and it is then carried between requests
 * in ViewState["DTable"]. Each command arrives as a name in Session["Event"], and Page_Load
 * removes that name before acting, so the command runs once. Edit mode turns grid cells into
 * inputs named NameiRowj, and InputTable copies their posted values back into the table by row
 * index before any add, cut or save. Saving replaces all card rows in one transaction, while
 * selecting a row sends its cells to the top frame.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// flowFormSet_main 的摘要说明。
	/// </summary>
	public class flowFormSet_main : System.Web.UI.Page
  {
    protected brametra.CustomControl.DataGridPro DataGridPro1;
    /// <summary>
    /// Working copy of the card rows. Every handler reloads it from ViewState["DTable"] before use,
    /// because page fields do not survive between requests.
    /// </summary>
    protected System.Data.DataTable DTable;
    /// <summary>
    /// Carries the id of the row to cut, which DataGridPro_DelRow compares against the NameiRow0
    /// ids that edit_DataGrid puts on column 0.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
    /// <summary>
    /// Opened only by end_edit, which runs its deletes and inserts through it inside one
    /// transaction.
    /// </summary>
    protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
  
    #region Web 窗体设计器生成的代码

    private void Page_Load(object sender, System.EventArgs e)
    {  
      // The first request fills the grid from the database; postbacks rely on the ViewState copy.
      if (!IsPostBack)      
        TableInit();
     
      if (Session["Event"] != null)
      {
        switch (Session["Event"].ToString())
        {
          // Deletes the row last recorded by the selection handler straight from the database,
          // then reloads so the grid shows what remains. With no recorded row, only the reload
          // happens.
          case "btnDelete":
            Session.Remove("Event");
            if (ViewState["RowNumID"] != null)
            {
              DataGridPro_DelRow((int)ViewState["RowNumID"]);
              ViewState.Remove("RowNumID"); 
            }
            TableInit();
            break;
          // Enters edit mode: selection is switched off so clicks go to the inputs, and the name
          // cells become text boxes.
          case "bg_edit":
            Session.Remove("Event");
            ViewState.Add("Editing", "ON");
            DataGridPro1.bAllowSelection =false;
            edit_DataGrid(); 
            break;
          case "btnAddrow":
            Session.Remove("Event");
            btnAddrow();
            break;
          // Removing a row rebinds the grid, so edit_DataGrid must run again to restore the
          // inputs.
          case "btnCutrow":
            Session.Remove("Event");
            DataGridPro_DelRow(Hidden1.Value);
            edit_DataGrid();
            break;
          // Leaves edit mode. The edited table is dropped so TableInit rereads the database, and
          // Event is set to End before the top frame's form is submitted.
          case "Recover":
            Session.Remove("Event");
            ViewState.Remove("Editing");
            ViewState.Remove("DTable");
            DataGridPro1.bAllowSelection = true;
            Session.Add("Event", "End");
            JSUtil.SubmitForm(this, "parent.frames['frame_top'].flowFormSet_top");
            TableInit();
            break;
          // Writes the edits, then sets Event to Recover and resubmits the form in frame_main, so
          // a following request takes the Recover branch and reloads the grid.
          case "Save":
            Session.Remove("Event");
            end_edit();
            Session.Add("Event", "Recover");
            JSUtil.SubmitForm(this, "parent.frames['frame_main'].flowFormSet_main");
            break;
          default:
            break;
        } 
      }
    }
    protected override void OnInit(EventArgs e)
    {
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用
		/// 代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
      this.Load += new System.EventHandler(this.Page_Load);
      this.Init += new System.EventHandler(this.flowFormSet_main_Init);
		}
		#endregion
    #region 自定义函数
    /// <summary>
    /// 删除选中的工作流卡及其打印选项
    /// </summary>
    private void DataGridPro_DelRow(int rowIndex)//删除列表某有行
    {
      // Finds the card number by the row's 流程卡名 and 表单打印模块名称. Single quotes are doubled, so O'Neil
      // becomes O''Neil inside the SQL literal.
      DBZenberia H = new DBZenberia();
      //从 viewstate传过来
      DTable = (System.Data.DataTable)ViewState["DTable"];               
      //获得相应的行的字段

      string str4 = "  select 流程卡号 from  协同办公_工作流卡  where 流程卡名='" + DTable.Rows[rowIndex]["流程卡名"].ToString().Replace("'", "''") + "'   and  表单打印模块名称='" + DTable.Rows[rowIndex]["表单打印模块名称"].ToString().Replace("'", "''") + "'  ";
      H.ExecuteSelectCommand(str4, "协同办公_工作流卡");
      DataTable DT = H.theDataSet.Tables["协同办公_工作流卡"];
      // Only the first matching card is used. If no card matches, Rows[0] throws and nothing is
      // deleted.
      int cardNumber=(int)DT.Rows[0][0];
      // Print options refer to the card by 流程卡号, so they are removed first, then the card row
      // itself.
      string str5 = "delete from 协同办公_打印选项  where 流程卡号=" +cardNumber+ " ";
      H.ExecuteSelectCommand(str5, "_流程名称");
      //生成更新源数据
      string str3 = " delete from  协同办公_工作流卡 where  流程卡号="+cardNumber+"";
      H.ExecuteSelectCommand(str3, "_流程名称");
    }
    private void end_edit()
    {

      DTable = (System.Data.DataTable)ViewState["DTable"];
      // InputTable writes the posted input values into this same table object, so re-reading
      // ViewState on the next line returns the edited rows.
      InputTable(DTable);
      DTable = (System.Data.DataTable)ViewState["DTable"]; //获得值
      System.Data.DataTable DT;//获得源数据表的表结构


			System.Data.SqlClient.SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			// The transaction wraps the deletes and inserts that go through cmd below.
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			cmd.Transaction = tran;
      string FlowCardID=(string)ViewState["FlowCardID"];
        //生成更新源数据
				string sql = "select 流程卡号,流程卡名,表单打印模块名称 "+
					"  from 协同办公_工作流卡  ";
				DBZenberia H =new DBZenberia();  
				H .ExecuteSelectCommand(sql,"工作流卡");
        DT = H.theDataSet.Tables["工作流卡"]; 
        // Deletes every existing card by number and name, so the grid's rows fully replace the
        // table. A failed delete alerts, rolls back and stops before any insert.
        for (int i =0;i<DT.Rows.Count;i++)
        {
        cmd.CommandText ="delete from 协同办公_工作流卡  where 流程卡号=@CardID and 流程卡名=@CardName";
        cmd.Parameters.Clear();
        cmd.Parameters.Add(new SqlParameter("@CardID", DT.Rows[i]["流程卡号"]));
        cmd.Parameters.Add(new SqlParameter("@CardName", DT.Rows[i]["流程卡名"].ToString()));
				try 
				{
					cmd.ExecuteNonQuery();
				}
				catch(Exception e)
				{
          JSUtil.Alert(this ,e.Message.ToString()); 
					tran.Rollback();
					sqlConnection1.Close();
					return;
				}  
        }     
        // Reinserts each grid row with its own 流程卡号, so rows keep their numbers and print options
        // that refer to them still match. A row added by btnAddrow carries the number it was given
        // there.
        for(int j=0;j<DTable .Rows.Count;j++)
        {
            cmd.CommandText =" INSERT INTO 协同办公_工作流卡 (流程卡号,流程卡名,表单打印模块名称)  ";
            cmd.CommandText=cmd.CommandText +" values (@CardID,@CardName,@ModuleName) ";
            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SqlParameter("@CardID", DTable.Rows[j]["流程卡号"]));
            cmd.Parameters.Add(new SqlParameter("@CardName", DTable.Rows[j]["流程卡名"].ToString()));
            cmd.Parameters.Add(new SqlParameter("@ModuleName", DTable.Rows[j]["表单打印模块名称"].ToString()));
            try 
            {
              cmd.ExecuteNonQuery(); 
            }
            catch(Exception e)
            {
              JSUtil.Alert(this,e.Message.ToString());
              // Rolling back here also undoes the deletes above, leaving the table as it was.
              tran.Rollback();
              sqlConnection1.Close();
              return;
            }       
        }
        // Reached only after every delete and insert succeeded.
        tran.Commit();
        sqlConnection1.Close();
    }
		private void InputTable(System.Data.DataTable DT)
		{
      // Row k takes its values from the fields Name{k}Row1 and Name{k}Row2 rendered by
      // edit_DataGrid, so table order must match the order the rows were shown in. Column 0 is not
      // read back.
      for (int k=0;k<DT.Rows.Count;k++)
      {
        DT.Rows[k]["流程卡名"] = Request.Form ["Name" + k.ToString () + "Row1"] ;
        DT.Rows[k]["表单打印模块名称"] = Request.Form [ "Name" + k.ToString () + "Row2"];
      }
    }
    /// <summary>
    /// Removes from the working table the row whose column-0 id equals str; for example,
    /// "Name2Row0" removes index 2. A table with fewer than two rows is left as is. Posted edits
    /// are copied in first so they survive the rebind. The database changes only on save.
    /// </summary>
    private void DataGridPro_DelRow(string str)//删除列表某有行
    {
      DTable = (System.Data.DataTable)ViewState["DTable"];  
      if(DTable.Rows.Count<2)
        return;
      //更新数据
      InputTable(DTable);
     for(int i=0;i<DTable.Rows.Count;i++)
      {
        if("Name" + i.ToString() + "Row0"==str)
        {
          // After RemoveAt the later rows move down one index while i moves on, so the same id
          // cannot match again and at most one row is removed.
          DTable.Rows.RemoveAt(i);
          DataGridShow(DTable);
        }
      }
    }
    /// <summary>
    /// Keeps posted edits, appends a blank row and numbers it, then rebinds and restores the
    /// inputs.
    /// </summary>
    private void btnAddrow()//在表格添加新的行
    {
      //从 viewstate传过来   
      DTable = (System.Data.DataTable)ViewState["DTable"];    
      InputTable(DTable);
      DTable.Rows.Add(DTable.NewRow());
      // The new 流程卡号 is one more than the previous row's, or 1 if the table was empty: after rows
      // numbered 3 and 7, the new row gets 8. The previous row's value must be an int for the
      // cast.
      DTable.Rows[DTable.Rows.Count-1][0]=DTable.Rows.Count<2?1:(int)(DTable.Rows[DTable.Rows.Count-2][0])+1;     
      DataGridShow(DTable);
      edit_DataGrid();     
    }
    /// <summary>
    /// Addresses grid Items by the table's row index, so the grid must currently be bound to this
    /// table's rows. Names follow NameiRowj, so row 2 column 1 is Name2Row1, the name InputTable
    /// reads.
    /// </summary>
    private void edit_DataGrid()
    {      
      string varname="";
      DTable = (System.Data.DataTable)ViewState["DTable"];
      DBZenberia zenberia=new DBZenberia();   

      for(int i=0;i<DTable.Rows.Count;i++)
      {
        for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
        {
          varname="Name" +i .ToString ()+"Row"+j.ToString (); 
          if (j==0)
          {
            // Column 0 keeps its number as plain text. It only gets the click and blur handlers
            // plus the id used to pick a row to cut.
            DataGridPro1.theDataGrid .Items [i].Cells [0].Attributes .Add ("onclick","Color_OnClick(this)");
            DataGridPro1.theDataGrid .Items [i].Cells [0].Attributes .Add ("onblur","Color_Onblur(this)");
            DataGridPro1.theDataGrid .Items [i].Cells [0].Attributes .Add ("id",varname);
            DataGridPro1.theDataGrid .Items [i].Cells [0].Style .Add ("TEXT-ALIGN","center");
            DataGridPro1.theDataGrid .Items [i].Cells [j].BackColor=Color.LightBlue;             
          }

         
          if(j==1||j==2)//流程卡名 //表单打印模块名称
          {      
           
            // Values are HTML-encoded so quotes or angle brackets in a name stay inside the value
            // attribute.
            DataGridPro1.theDataGrid .Items [i].Cells [j].Text =  string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\" >", varname, Server.HtmlEncode(DTable.Rows [i][j].ToString ()),varname); 
          }
        }  
      }   
   
    }
    private void TableInit()              //表格初始化
    {
      // The empty 表单预览 and 编辑字段 columns are in the table but have no grid column. Ordering by 流程卡号
      // puts the highest number last, which btnAddrow counts on.
      string sql = "select 流程卡号,流程卡名,表单打印模块名称 ,表单预览='',   编辑字段=''  from 协同办公_工作流卡  order by 流程卡号 ";   
      DBZenberia zenberia=new DBZenberia();
      zenberia.ExecuteSelectCommand(sql,"协同办公_工作流卡");
      DTable = zenberia.theDataSet.Tables["协同办公_工作流卡"];//将查询后取得的数据集合给表
      DataGridShow(DTable);
      // Stored so postbacks can rebuild and edit the rows without rereading the database.
      ViewState.Add ("DTable",DTable);
    }
    private void DataGridShow(DataTable DT)//表格展示
    {
      //绑定表格
      DataGridPro1.DataSource =DT;
      DataGridPro1.DataBind();      
    }
    #endregion

    #region  自定义事件
    private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
    {
      string menu ="";
      int i;//选择行数
      int index=0;
      // With nothing selected, the stored selection and row index are cleared and no frame is
      // updated.
      if(DataGridPro1.SelectedItemCount == 0)                         //选择的行数
      {
        Session.Remove("DataGridSelection");
        ViewState.Remove("RowNumID");
        return ;
      }			
      if(index==0)
      {      
        // The first selected row's index is the one used.
        i=DataGridPro1.GetFirstSelectedItemIndex();    //选择的行的索引
        index++;
      }
      else
      {
        i = DataGridPro1.GetNextSelectedItemIndex();
      }   
      if(i>=0)
      {     
        // Joins the cell texts of every column but the last, each followed by a comma. With three
        // columns, a row numbered 5 named A yields "5,A,", which is URL-encoded and passed as
        // strNumber to flowFormSet_top.aspx in frame_top.
        for (int k = 0;k < DataGridPro1.theDataGrid.Columns.Count-1; k++)         
        {
          menu=menu+(DataGridPro1.theDataGrid .Items[i].Cells[k].Text.Trim ()+",");
        }       
        JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].location=\"flowFormSet_top.aspx?strNumber="+Server.UrlEncode (menu)+"\"");
      }
      // Remembered for the btnDelete branch of Page_Load.
      ViewState["RowNumID"] = iMouseClickedRowIndex;
    }
    #endregion

    /// <summary>
    /// Runs on every request, so the handler, widths and three bound columns exist before ViewState
    /// is restored. edit_DataGrid and InputTable index cells by these positions, 0 to 2.
    /// </summary>
    private void flowFormSet_main_Init(object sender, System.EventArgs e)
    {
           //设置表格属性
      DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);  
      DataGridPro1.bAllowSelection =true;  
      DataGridPro1.szColumnsWidth="80,120,200";
      System.Web.UI.WebControls.BoundColumn myColumn;
      string[] theTitle={"流程卡号","流程卡名","表单打印模块名称"};
      for(int i=0;i<theTitle.Length;i++)
      {
        myColumn = new System.Web.UI.WebControls.BoundColumn();
        myColumn.HeaderText = theTitle[i];
        myColumn.DataField = theTitle[i];
        DataGridPro1.theDataGrid.Columns.Add(myColumn);
      }     
    }   
}
}
