/*
 * Lists the warehouse business records of type 8102 with 有无订单 'R' and status OP or CL in a grid,
 * and drives the surrounding frames when a row is picked. Columns are built at Init from
 * strShowFileds, and the same three names make up every SELECT, so index 0 is the number, 1 the
 * date and 2 the status. On each load a one-shot Session["Event"] with its Session["EventArg"]
 * picks a full, search or filter query. Selecting a row sends its number by script to the top,
 * main-top and main-down frames.
 */
namespace brametra.inventory.Production
{
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.ComponentModel;

public  class createhaveuntread_left : System.Web.UI.Page 
{   
	
   private void Page_Load(object sender, System.EventArgs e)
   {   // Put user code to initialize the page here
    // Without a logged-in uid the request is redirected and ended before any grid work.
    if(Session["uid"]==null ||Session["uid"].ToString()=="")
    {
     Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
     Response.End();
     return;
    } 
     // Hooked before ShowAll binds, so the status codes are already turned into labels on the
     // first bind.
     this.DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
	 if(!this.IsPostBack)
	 {
	 	ShowAll();
	 }

	 DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
	 if(Session["Event"]!=null)
	 {
	  // Each handled event is cleared after use, so it runs once; an unknown event is left in the
	  // session.
	  switch(Session["Event"].ToString())
	  {
	   case "ShowAll":
	                   ShowAll();
	                   Session["Event"]=null;
	                   break;
       case "Search":
	                   ShowSearchResult();
	                   Session["Event"]=null;
	                   break;
	   case "Filter":
	                   ShowFilterResult();
	                   Session["Event"]=null;
	                   break;
		default:
	                   break;
	  }
	 }

   }
//显示查询结果
 private void ShowSearchResult()
     {
      // With the three fields this builds "Select  单据编号,单据日期,状态".
      string strSqlCmd="Select  "+strShowFileds[0];
      for(int t=1;t<=strShowFileds.GetUpperBound(0);t++)
      {
       strSqlCmd=strSqlCmd+","+strShowFileds[t];
      }   
      //防止SQL命令诱导
      string strEventArg=Session["EventArg"].ToString().Replace("'","''");
      // The search text is matched as a substring of the number and of the date in yyyy-mm-dd
      // hh:mi:ss form.
      strSqlCmd=strSqlCmd+"   from  仓储库存_业务主表 where 业务编号='8102' and  有无订单='R' and     (状态='OP' or 状态='CL')   and  ("+strShowFileds[0]+" like  '%"+strEventArg+"%'";
      //附加一些搜索条件     
      strSqlCmd=strSqlCmd+" or convert(char(19),"+strShowFileds[1]+",20) like '%"+strEventArg+"%'";
      // The status is compared with no wildcards, after the shown labels are turned back into
      // codes, so searching 未改库存 matches exactly OP.
      strSqlCmd=strSqlCmd+" or "+strShowFileds[2]+" like '"+strEventArg.Replace("未改库存","OP").Replace("已改库存","CL")+"'";

      strSqlCmd=strSqlCmd+")";
       
      DBZenberia    objDB=new DBZenberia();
      objDB.ExecuteSelectCommand(strSqlCmd,"仓储库存_业务主表");

      this.ShowDataGrid(objDB.theDataSet.Tables["仓储库存_业务主表"]);
     }

//显示限制区间的结果
      private void ShowFilterResult()
      {
      string strSqlCmd="Select  "+strShowFileds[0];
      int i=0;
      for(i=1;i<=strShowFileds.GetUpperBound(0);i++)
      {
       strSqlCmd=strSqlCmd+","+strShowFileds[i];
      }
      DBZenberia    objDB=new DBZenberia();
      // The filter text and the select command of this same objDB go to DBUtil.ParameterizeFilter,
      // and its returned text fills the bracketed condition.
      strSqlCmd=strSqlCmd+"   from  仓储库存_业务主表  where 业务编号='8102' and  有无订单='R' and   (状态='OP' or 状态='CL')  and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),objDB.theSqlSelectCommand)+")";
      objDB.ExecuteSelectCommand(strSqlCmd,"仓储库存_业务主表");

      this.ShowDataGrid(objDB.theDataSet.Tables["仓储库存_业务主表"]);

      }
       
      private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
      {
        string strSelectionID;
		// -1 means no row is selected; then the top frame form is posted with no selection number.
		int iFirstIndex=DataGridPro1.GetFirstSelectedItemIndex();
		if(iFirstIndex==-1)
		{
		Session.Remove("DataGridSelection");
		JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createhaveuntread_top.action=\"createhaveuntread_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].createhaveuntread_top.submit();");
        // The main frames are reset to their empty pages unless EventArg holds one particular
        // marker value.
        if(Session["EventArg"]==null ||  Session["EventArg"].ToString()!="Yes{************}")
         { 	
		   JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topShow.aspx\"");
	      JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downShow.aspx\"");
         }
         // EventArg is cleared on both paths, so a later selection starts with no leftover
         // argument.
         Session["EventArg"]=null;
		return;
		}

        Session["EventArg"]=null;
        // The number is read from the grid cell in the 单据编号 column, not from the data source, and
        // is URL-encoded before it goes into each frame address.
        int iIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
	    strSelectionID=((TableRow)DataGridPro1.theDataGrid.Items[iFirstIndex]).Cells[iIndex].Text;
	    //显示条目的主要信息
	    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(strSelectionID)+"\"");  
	    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(strSelectionID)+"\"");  
	    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createhaveuntread_top.action=\"createhaveuntread_top.aspx?SelectionNumber="+Server.UrlEncode(strSelectionID)+"\";\n parent.frames[\"frame_top\"].createhaveuntread_top.submit();");

      }


      private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
      {
	     TableCell  objCell;
	  
	     // Cell 2 is the status column, strShowFileds[2]; OP and CL become labels, and other
	     // values are left as they are.
	     objCell=((TableRow)e.Item).Cells[2];
        if(objCell.Text.Trim()=="OP")
	     {
	         objCell.Text="未改库存";
	     }
	  
	     if(objCell.Text.Trim()=="CL")
	     {
	        objCell.Text="已改库存";
	     }
	  
	   }
      //显示全部的信
      private void ShowAll()
      {
       string strSqlCmd="Select  "+strShowFileds[0];
       for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
       {
        strSqlCmd=strSqlCmd+","+strShowFileds[i];
       }   
      
       strSqlCmd=strSqlCmd+"   from  仓储库存_业务主表  where 业务编号='8102' and  有无订单='R' and     (状态='OP' or 状态='CL')  ";
      
       DBZenberia    objDB=new DBZenberia();
       objDB.ExecuteSelectCommand(strSqlCmd,"仓储库存_业务主表");

       this.ShowDataGrid(objDB.theDataSet.Tables["仓储库存_业务主表"]);
       
      }


      //显示表格数据
      private void ShowDataGrid(DataTable DT)
      {
       // Every query method ends here, so each result replaces the grid contents.
       DataGridPro1.DataSource=DT;
       DataGridPro1.DataBind();      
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
     /// Required method for Designer support - do not modify
     /// the contents of this method with the code editor.
     /// </summary>
      private void InitializeComponent()
      {    
       this.Load += new System.EventHandler(this.Page_Load);
   	   this.Init += new System.EventHandler(this.createhaveuntread_left_Init);
 	}
	#endregion
  protected global::brametra.CustomControl.DataGridPro DataGridPro1;
	
  /// <summary>
  /// The order of the names is relied on by the cell index in ItemDataBound and by the date format
  /// set at Init.
  /// </summary>
  protected string[] 	strShowFileds;

     private void createhaveuntread_left_Init(object sender, System.EventArgs e)
     {    if(!this.IsPostBack)
		  {
		    this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
	 	  }
  
 	      // Three widths, one for each of the three bound columns.
 	      this.DataGridPro1.szColumnsWidth="80,80,60";
          this.DataGridPro1.bAllowMultiSelection=false;
     
          // The columns are rebuilt on every request, postbacks included, while Align is set only
          // on the first request.
          strShowFileds=new string[3];
          strShowFileds[0]="单据编号";
          strShowFileds[1]="单据日期";
          strShowFileds[2]="状态";
     
     
		  for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
 	       {BoundColumn   objBCol=new BoundColumn();
            objBCol.HeaderText=strShowFileds[i];
            objBCol.DataField=strShowFileds[i];
            // Only the date column gets the short date format.
            if(i==1)
            {objBCol.DataFormatString = "{0:d}";}
            DataGridPro1.theDataGrid.Columns.Add(objBCol);
 	       }
   

     }
 
}
}
