/*
 * Edits the print options in 协同办公_打印选项 for one workflow card, whose number arrives as the first
 * element of a string array in Session["FlowCardID"]. TableInit loads the options once into a
 * table kept in ViewState["DTable"]. DataGridShow renumbers 打印项编号 from 1 and binds it, and
 * edit_DataGrid turns cells into text boxes and drop-downs named NameiRowj. Commands come as a
 * name in Session["Event"], and each handler first copies posted values back with PutIntoTable.
 * Save replaces all of the card's options in one transaction, after which the window is closed.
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
	/// flowFormSet_setup 的摘要说明。
	/// </summary>
	public class flowFormSet_setup : System.Web.UI.Page
	{
    protected brametra.CustomControl.DataGridPro DataGridPro1;
    /// <summary>
    /// Used only by Save for its transaction.
    /// </summary>
    protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
    /// <summary>
    /// Holds the name of the field being cut or changed, compared against the NameiRowj names
    /// rendered by edit_DataGrid.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
    /// <summary>
    /// Working table. Methods reload it from ViewState, while edit_DataGrid uses whatever this
    /// field holds when it runs.
    /// </summary>
    protected System.Data.DataTable DTable;
		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
    {     
      // Without a card number in Session the grid stays empty, since TableInit indexes into that
      // array.
      if(!IsPostBack&&Session["FlowCardID"]!=null)
      {
        TableInit();//表格初始化
        edit_DataGrid();//表格界面设置
      }
      // A request with cg=true changes one cell: Hidden1 names the field and the txt query value
      // is the new text. The form action is then pointed at flowFormSet_setup_main.aspx and
      // Hidden1 is cleared. The return skips any pending Session event.
      if (Request.QueryString ["cg"]=="true")
      {       
        TextChang (Hidden1.Value,Request.QueryString ["txt"]);
        JSUtil.ExecuteBlock(this,"window.document.flowFormSet_setup_main.action=\"flowFormSet_setup_main.aspx?\";");
        Hidden1.Value="";
        return;
      }
      if (Session["Event"] != null) 
        switch (Session["Event"].ToString())
        {
          case "btnAddrow":
            Session.Remove("Event");  
            btnAddrow();
            break;
          case "btnCutrow":
            Session.Remove("Event");
            DataGridPro_DelRow(Hidden1.Value); 
            edit_DataGrid();
            break;
          case "Save":
            Session.Remove("Event");
            try
            {
             // The window is closed whether Save committed, rolled back or threw; an exception is
             // shown as an alert first.
             Save();//保存操作
            }
            catch (Exception ex)
            {
              JSUtil.Alert(this,ex.Message.ToString()); 
            }
            JSUtil.CloseWindow(this);
            break;
          case "Recover":
            // Recover only clears the event.
            Session.Remove("Event");
            break;
          default:
            break;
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
      this.Init += new System.EventHandler(this.flowFormSet_setup_Init);
		}
		#endregion
    #region 自定义函数
    /// <summary>
    /// Copies the posted fields Name{i}Row1 to Name{i}Row5 into row i. 打印项编号 is not read back
    /// because DataGridShow recomputes it. Row2 and Row5 are drop-downs without value attributes,
    /// so the option text is what is posted.
    /// </summary>
    private void PutIntoTable()//数据表获得集合进来
    {  
      DTable=(DataTable)ViewState["DTable"];
      for(int i =0;i<DTable.Rows.Count;i++)
      {
        DTable.Rows[i]["打印项名称"] =Request.Form ["Name" + i.ToString () + "Row1"];
        DTable.Rows[i]["打印类别"] = Request.Form ["Name" + i.ToString () + "Row2"];
        DTable.Rows[i]["宽度"] = Request.Form ["Name" + i.ToString () + "Row3"];
        DTable.Rows[i]["高度"] = Request.Form ["Name" + i.ToString () + "Row4"];
        DTable.Rows[i]["此字段之后换行"] = Request.Form ["Name" + i.ToString () + "Row5"];
      }
    }    
    private void Save()
    {    
      // Takes the latest edits into the table before anything is written.
      PutIntoTable();
      DTable=(DataTable)ViewState["DTable"];       
      
      //更新源数据表
			System.Data.SqlClient.SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1 .Open(); 
      // TableInit stored this as a string. It is the card number used for both the deletes and the
      // inserts.
      string FlowCardID=(string)ViewState["FlowCardID"];
      SqlTransaction trans = sqlConnection1.BeginTransaction();
      cmd.Transaction = trans;

      //生成更新源数据
			//更新相应数据
			string sql = "select 打印项编号,打印项名称,打印类别,宽度,高度,此字段之后换行 "+
				"  from 协同办公_打印选项  where 流程卡号="+FlowCardID+" order by 打印项编号 asc ";
			// Reads the card's existing item numbers so each can be deleted inside the
			// transaction.
			DBZenberia H =new DBZenberia();
      H.ExecuteSelectCommand(sql,"协同办公_工作流卡");
      DataTable DT = H.theDataSet.Tables["协同办公_工作流卡"];
            // A failed delete alerts, rolls back and returns. Save then returns normally, so the
            // catch in Page_Load does not see the failure.
            for (int i = 0;i < DT.Rows.Count;i++)
            {
                cmd.CommandText = "delete from 协同办公_打印选项  where 流程卡号=@CardID and 打印项编号=@ItemNo";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@CardID", FlowCardID));
                cmd.Parameters.Add(new SqlParameter("@ItemNo", DT.Rows[i]["打印项编号"]));
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        JSUtil.Alert(this, e.Message.ToString());
                        trans.Rollback();
                        sqlConnection1.Close();
                        return;
                    }
            }
        //生成新的源数据
            for (int j = 0; j < DTable.Rows.Count; j++)
            {
                // Each row is inserted with the 打印项编号 that DataGridShow last assigned, so items
                // are stored as 1..n in display order. After cutting the second of four rows, the
                // rest are saved as 1, 2 and 3.
                cmd.CommandText = "";
                cmd.CommandText = " INSERT INTO 协同办公_打印选项 (流程卡号,打印项编号,打印项名称,打印类别,宽度,高度,此字段之后换行)  ";
                cmd.CommandText = cmd.CommandText + " values (@CardID,@ItemNo,@ItemName,@ItemType,@Width,@Height,@LineBreak) ";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@CardID", FlowCardID));
                cmd.Parameters.Add(new SqlParameter("@ItemNo", DTable.Rows[j]["打印项编号"]));
                cmd.Parameters.Add(new SqlParameter("@ItemName", DTable.Rows[j]["打印项名称"].ToString()));
                cmd.Parameters.Add(new SqlParameter("@ItemType", DTable.Rows[j]["打印类别"].ToString()));
                // 宽度 and 高度 go in as the posted values, with no conversion here.
                cmd.Parameters.Add(new SqlParameter("@Width", DTable.Rows[j]["宽度"]));
                cmd.Parameters.Add(new SqlParameter("@Height", DTable.Rows[j]["高度"]));
                cmd.Parameters.Add(new SqlParameter("@LineBreak", DTable.Rows[j]["此字段之后换行"].ToString()));
							try 
							{  
								cmd.ExecuteNonQuery();   
							}
							catch(Exception e)
							{
								JSUtil.Alert(this,e.Message.ToString());
								// Rolling back here also undoes the deletes above, so the card
								// keeps its earlier options.
								trans.Rollback();
								sqlConnection1.Close();
								return;              
							}      
            }

            // Reached only when every delete and insert succeeded.
            trans.Commit();
            sqlConnection1.Close();
    }   
    /// <summary>
    /// Removes the row whose column-0 id equals str, so Name1Row0 removes index 1. At least one row
    /// is always kept, and edits are copied in first. The database changes only on Save.
    /// </summary>
    private void DataGridPro_DelRow(string str)//删除列表某有行
    {
      DTable = (System.Data.DataTable)ViewState["DTable"]; 
      //更新数据
      if(DTable.Rows.Count<2)
        return;
      PutIntoTable();
     for(int i=0;i<DTable.Rows.Count;i++)
      {
        if("Name" + i.ToString() + "Row0"==str)
        {
          // DataGridShow renumbers the remaining rows, so the next row takes the removed row's
          // number. Later ids no longer match str, so at most one row is removed.
          DTable.Rows.RemoveAt(i);
          DataGridShow(DTable);//绑定表格
        }
      }
    }
    /// <summary>
    /// str1 is a field name such as Name2Row1, which sets row 2's 打印项名称 to str2. Row3 and Row4
    /// names instead take 宽度 or 高度 from the posted form field. The first match rebinds, re-renders
    /// and returns; with no match nothing is redrawn.
    /// </summary>
    private void TextChang(string str1,string str2)
    {
      DTable = (DataTable)ViewState["DTable"];
      for (int i=0;i<DTable.Rows .Count ;i++)
      {
        for (int j=0;j<DTable.Columns .Count ;j++)
        {
          if ("Name" + i.ToString() + "Row1"==str1)
          {
            DTable.Rows [i]["打印项名称"]=str2;
            DataGridShow (DTable);
            edit_DataGrid();          
            return;
          }
          if ("Name" + i.ToString() + "Row3"==str1 )
          {
            DTable.Rows [i]["宽度"]=Request.Form ["Name" + i.ToString () + "Row3"];
            DataGridShow (DTable);
            edit_DataGrid();
            return;
          }
          if("Name" + i.ToString() + "Row4"==str1)
          {
            DTable.Rows [i]["高度"]=Request.Form ["Name" + i.ToString () + "Row4"];
            DataGridShow (DTable);
            edit_DataGrid();
            return;
          }        
        }
      }
    }  
    /// <summary>
    /// Counts rows from the grid but reads values from the DTable field, so callers must set DTable
    /// to the bound table in the same request. Every caller here does so before calling.
    /// </summary>
    private void edit_DataGrid()
    {
      string varname="";
      int rowCount =DataGridPro1.theDataGrid .Items .Count ;
      int columnCount =DataGridPro1 .theDataGrid .Columns .Count ;
      for(int i=0;i<rowCount;i++)
      {
        for(int j=0;j<columnCount;j++)
        {
          varname="Name" +i .ToString ()+"Row"+j.ToString (); //先设id
          if (j==0)
          {
            DataGridPro1.theDataGrid .Items [i].Cells [0].Attributes .Add ("id",varname);
			DataGridPro1.theDataGrid.Items[i].Cells [0].Style .Add ("TEXT-ALIGN","center");
			DataGridPro1.theDataGrid.Items[i].Cells [j].BackColor=Color.LightBlue; 
          }
          // Columns 1, 3 and 4 get an id equal to the name of the input inside them, the same
          // string TextChang compares.
          if(j==1||j==3||j==4)
          {
            DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("id",varname);
            DataGridPro1.theDataGrid.Items[i].Cells[j].Style .Add ("TEXT-ALIGN","center");
          }    
          if(j==1)
          {
            DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"    >", varname,Server.HtmlEncode(DTable .Rows [i][j].ToString ()));
          }
          if(j==3||j==4)
          {
            // An empty 宽度 shows 20 and an empty 高度 shows 1. A blank row from btnAddrow reads as
            // empty because DBNull converts to an empty string.
            if(DTable.Rows[i][j].ToString()=="")
            {
              if(j==3)
                DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"   >", varname,20); 
              if(j==4)
                DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\" >", varname,1); 
            }
            else
            {
              DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  >", varname,Server.HtmlEncode(DTable.Rows [i][j].ToString())); 
            }
          } 
          if(j==2)//打印类型
          {
            String option="";
            // Any value other than 单行输入框, including an empty one, shows 多行输入框 selected.
            if(DTable.Rows [i]["打印类别"].ToString() == "单行输入框")
            {
              option +="<option selected > 单行输入框</option> "; 
              option +="<option >多行输入框</option>"; 
            }
            else
            {
              option +="<option selected > 多行输入框</option> "; 
              option +="<option >单行输入框</option>"; 
            }
            DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; \" >"+option+"</SELECT>", varname); 
          }
          if(j==5)//换行类型
          {
            String option="";
            // 是 is matched with or without trailing spaces; any other value shows 否 selected.
            if(DTable.Rows [i]["此字段之后换行"].ToString() == "是        "||DTable.Rows [i]["此字段之后换行"].ToString() == "是")
            {
              option +="<option selected > 是</option> "; 
              option +="<option >否</option>"; 
            }
            else
            {
              option +="<option selected > 否</option> "; 
              option +="<option >是</option>"; 
            }
            DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<SELECT  name=\"{0}\"style=\"Z-INDEX: 102;  LEFT: 168px; WIDTH: 104px;  \"  >"+option+"</SELECT>", varname); 
          }
        }  
      }   
   
    }
    /// <summary>
    /// Keeps edits, appends a blank row and redraws. DataGridShow gives the new row the next 打印项编号,
    /// so it gets 4 when three rows exist.
    /// </summary>
    private void btnAddrow()//在表格添加新的行
    {
      //从 viewstate传过来
      DTable=(DataTable)ViewState["DTable"];       
      PutIntoTable();
      //在数据集里面添加一个新行
      DTable.Rows.Add(DTable.NewRow());      
      DataGridShow(DTable);
      edit_DataGrid();    
    }
    private void TableInit()//表格初始化
    {
      // Only the first element of the Session array, the card number, is used. It is also kept in
      // ViewState for Save.
      string[] FlowCardID =(string[])Session["FlowCardID"];
      string sql = "select 打印项编号,打印项名称,打印类别,宽度,高度,此字段之后换行 "+
        "  from 协同办公_打印选项  where 流程卡号="+FlowCardID[0]+" order by 打印项编号 asc ";
      DBZenberia H =new DBZenberia();
      H.ExecuteSelectCommand(sql,"协同办公_工作流卡");
      DTable = H.theDataSet.Tables["协同办公_工作流卡"];//将查询后取得的数据集合给表      
      DataGridShow(DTable);
      ViewState.Add ("DTable",DTable);
      ViewState.Add ("FlowCardID",FlowCardID[0]);
    }
    private void DataGridShow(DataTable DT)//表格展示
    {
      for(int i=0;i<DT.Rows.Count;i++)
      {
        // Numbers are positional, so rows shown as 2, 5 and 9 become 1, 2 and 3.
        DT.Rows[i]["打印项编号"] =i + 1 ;
      }
      //绑定表格
      DataGridPro1.DataSource = DT;
      DataGridPro1.DataBind();
    }
    #endregion

    /// <summary>
    /// Selection is off on this page. The six bound columns are rebuilt on each request in the
    /// order whose positions 0 to 5 PutIntoTable and edit_DataGrid rely on.
    /// </summary>
    private void flowFormSet_setup_Init(object sender, System.EventArgs e)
    {     
      //设置表格属性  
      DataGridPro1.bAllowSelection =false; 
      System.Web.UI.WebControls.BoundColumn myColumn;
      string[] theTitle={"打印项编号","打印项名称","打印类别","宽度","高度","此字段之后换行"}; 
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
