/*
 * Shows the currency-type table in a data grid and reacts to commands left in session state. On
 * the first request the Init handler resets the session keys, stores the six field names as the
 * shown, key and sortable lists, and adds one bound column per shown field; Load then fills the
 * grid. On a postback, Load reads Session["Event"] and runs one of show all, search, filter, print
 * or output, then clears it. Selecting rows writes their key values into the session and submits a
 * form in the top frame.
 */
namespace brametra.BaseInfo.FinanceInfo
{
   using System;
   using System.Data;
   using System.Drawing.Printing;
   using System.Web;   
   using System.Web.UI;
   using System.Web.UI.WebControls;
   using System.Web.UI.HtmlControls;
   using System.Configuration;
   using System.Data.SqlClient;
   using brametra.CustomControl;

   /// <summary>
   /// 货币种类(MainTable)界面
   /// </summary> 
   public class moneyclass_main : System.Web.UI.Page
   {
      /// <summary>
      /// Grid wrapper; its inner theDataGrid is the grid whose columns and items this page reads
      /// and changes.
      /// </summary>
      protected brametra.CustomControl.DataGridPro DataGridPro1; 
      /// <summary>
      /// A single connection used by all three query methods, each of which opens it before running
      /// and closes it afterwards.
      /// </summary>
      protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
     
      /// <summary>
      /// 显示数据网格
      /// </summary>
      /// <param name="dreader">数据阅读器</param>
      private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
      {
         // Binding reads straight from the open reader, so callers must keep the reader and
         // connection open until this returns and close them afterwards.
         DataGridPro1.DataSource = dreader;
         DataGridPro1.DataBind();
      }

      private void Page_Load(object sender, System.EventArgs e)
      {
         // 检查是否登录,如果没有登录,则退出
         if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
         {
            // Response.End stops the request here, so no grid handlers are attached and nothing is
            // queried for a user who is not logged in.
            Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
            Response.End();
         }

         // 设置一个选择该网格项之后,触发的事件
         DataGridPro1.functionSelectedIndexChangedEventHandler +=
            new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

         // ItemDataBound属性,每一项绑定数据后将触发相应的事件[由CustomControl.DataGridPro提供]
         DataGridPro1.theDataGrid.ItemDataBound += 
            new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

         // Only the first request does a full load. Postbacks redraw the grid only when another
         // frame has left a command in Session["Event"].
         if (!Page.IsPostBack)
         {
            // 重新设置每一列
            UIUtil.ResetDataGridColumnWidth(DataGridPro1, 29);
            ShowAll();
         }
         else
         {
            // The command runs once. Clearing it stops a later, unrelated postback from repeating
            // the same query or dialog.
            if (Session["Event"] != null)
            {
               switch(Session["Event"].ToString())
               {
                  case "ShowAll": ShowAll();
                     Session["Event"] = null; break;

                  case "Search": ShowSearchResult();
                     Session["Event"] = null; break;

                  case "Filter": ShowFilterResult();
                     Session["Event"] = null; break;

                  case "Print": 
                     Session["Event"] = null;
                     this.Print(DataGridPro1.theDataGrid);
                     break;

                  // Output reads the rows from the grid as it stands, so it shows whatever the
                  // last query bound.
                  case "Output": this.Output(); Session["Event"] = null; break;
               }                    
            }
         }
      }

      #region Web Form Designer generated code
      /// <summary>
      /// InitializeComponent hooks moneyclass_main_Init before base.OnInit raises Init. That
      /// ordering lets the columns be added before Load binds data.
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
         this.Init += new System.EventHandler(this.moneyclass_main_Init);

      }
      #endregion
      
      /// <summary>
      /// Builds a select from the shown field names. For {"货币名称","货币符号"} the text is "select
      /// 货币名称,货币符号 from 基础信息_货币种类". The array needs at least one entry, because arrColumn[0] is
      /// read without a check.
      /// </summary>
      private void ShowAll()
      {         
         if (Session["ShowFields"] == null)
         {
            // With no field list in the session, an alert built from message 1514 is shown and the
            // grid stays unbound.
            JSUtil.Alert(this, new ZenberiaDataBase().Info(1514));
            return;
         }

         string[] arrColumn = (string[]) Session["ShowFields"];
         SqlCommand cmd = new SqlCommand();
         cmd.CommandText = "select " + arrColumn[0];
         for (int i=1; i<=arrColumn.GetUpperBound(0); i++)
         {
            cmd.CommandText += "," + arrColumn[i];
         }
         cmd.CommandText += " from 基础信息_货币种类";

         if (Session["OrderField"] != null)
         {
            // The sort field is added to the SQL exactly as stored.
            cmd.CommandText += " order by " + Session["OrderField"].ToString();
         }

         sqlConnection1.Open();
         cmd.Connection = sqlConnection1; 
         SqlDataReader dreader = cmd.ExecuteReader(); 
         this.ShowDataGrid(dreader);
         dreader.Close();
         sqlConnection1.Close();
      }
  
      /// <summary>
      /// 显示搜索结果
      /// </summary>
      private void ShowSearchResult()
      {
         // Matches the search text anywhere inside any shown column. For two columns the where
         // clause is "货币名称 like '%' + @EventArg + '%' or 货币符号 like '%' + @EventArg + '%'". A
         // single parameter serves every comparison.
         SqlCommand cmd = new SqlCommand();
         cmd.Connection = sqlConnection1;

         if (Session["ShowFields"] == null)
         {
            JSUtil.Alert(this, new ZenberiaDataBase().Info(1514));
            return;
         }
      
         string[] arrColumn = (string[]) Session["ShowFields"];
         cmd.CommandText = "select " + arrColumn[0];
         for (int i=1; i<=arrColumn.GetUpperBound(0); i++)
         {
            cmd.CommandText += "," + arrColumn[i];
         }
         // Session["EventArg"] must be set, because ToString is called on it. Adding the parameter
         // before the SQL text is finished is fine, since parameters are matched by name.
         cmd.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString()));
         cmd.CommandText +=
            " from 基础信息_货币种类 " +
            "where " + arrColumn[0] + " like '%' + @EventArg + '%' ";

         for (int i=1; i<=arrColumn.GetUpperBound(0); i++)
         {
            cmd.CommandText +=
               "or " + arrColumn[i] + " like '%' + @EventArg + '%' ";
         }

         if (Session["OrderField"] != null)
         {
            cmd.CommandText += " order by " + Session["OrderField"].ToString();
         }

         sqlConnection1.Open();
         SqlDataReader dreader = cmd.ExecuteReader(); 
         this.ShowDataGrid(dreader);
         dreader.Close();
         sqlConnection1.Close();             
      }      

      /// <summary>
      /// 显示过滤结果
      /// </summary>
      private void ShowFilterResult()
      {
         // Like ShowAll, but the where clause comes from DBUtil.ParameterizeFilter, which gets the
         // filter text from Session["EventArg"] and the command.
         SqlCommand cmd = new SqlCommand();
         cmd.Connection = sqlConnection1;

         if (Session["ShowFields"] == null)
         {
            JSUtil.Alert(this, new ZenberiaDataBase().Info(1514));
            return;
         }

         string[] arrColumn = (string[]) Session["ShowFields"];         
         cmd.CommandText = "select " + arrColumn[0];
         for (int i=1; i<=arrColumn.GetUpperBound(0); i++)
         {
            cmd.CommandText += "," + arrColumn[i];
         }
         cmd.CommandText += " from 基础信息_货币种类 ";
            
         cmd.CommandText +=
            "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), cmd);

         if (Session["OrderField"] != null)
         {
            cmd.CommandText += " order by " + Session["OrderField"].ToString();
         }

         sqlConnection1.Open();
         SqlDataReader dreader;

         // If the query fails, the connection is closed and an alert with message 1515 is shown.
         // The grid is not rebound on this request.
         try
         {
            dreader = cmd.ExecuteReader(); 
         }
         catch
         {
            sqlConnection1.Close();
            JSUtil.Alert(this, new ZenberiaDataBase().Info(1515));
            return;
         }
         
         this.ShowDataGrid(dreader);
         dreader.Close();
         sqlConnection1.Close();                  
      }
            
      private void Output()
      {    
         // GenSourceTable turns the grid's current contents into a DataTable. It is stored under
         // Session["dtOutputSrc"] for the output page, which opens in a modal dialog through
         // Frame.aspx.
         DataTable dtOutputSrc = DataGridPro1.GenSourceTable();       
         dtOutputSrc.TableName = "基础信息_货币种类";
         Session["dtOutputSrc"] = dtOutputSrc;
         string strScript = "<script language=javascript>";

         strScript +=
            "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";

         strScript += "</script>";
         // Response.Write puts the script at the start of the response, ahead of the page markup.
         Response.Write(strScript);
      }

      /// <summary>
      /// 打印数据网格
      /// </summary>
      /// <param name="theDataGrid">数据网格（用来获得设定的打印列宽）</param>
      private void Print(DataGrid theDataGrid)
      {
         // Builds a client script whose SetColWidth is a JavaScript string joined with "+", with
         // one <col> element of width 100 for each visible column. For visible columns A and B it
         // becomes "<col colKey='A' .../>"+"<col colKey='B' .../>". The script then sets the title
         // and calls the client Print function with the table name.
         string script = "<script language=javascript>";
         // 首先设定在VML控件中要打印的列宽
         DataGridColumn dgc;

         // 此变量用来保存所有的可视列（Visible==true）
         string[] strPrintableCols = new string[theDataGrid.Columns.Count];

         // 此变量用来表示strPrintableCols的数组下标边界
         int iPrintableColArrayIndex = 0;

         // 遍历所有的列
         for (int i=0; i<theDataGrid.Columns.Count; i++)
         {
            dgc = theDataGrid.Columns[i];

            // 如果该列可视,则将其添加仅数组中
            if (dgc.Visible == true)
            {
               // 此数组中的每一个变成均是一个字符串
               strPrintableCols[iPrintableColArrayIndex++] = "\"<col colKey='" + dgc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
            }
         }

         // 将数组中的每一个字符串合并在一起
         string strAllPrintableCols = String.Join("+", strPrintableCols, 0, iPrintableColArrayIndex);
         // Join takes only the first iPrintableColArrayIndex entries, which skips the empty slots
         // left by hidden columns.
         script += "SetColWidth=" + strAllPrintableCols + ";\n";

         script += "title1=\"基础信息_货币种类\";\n";
         script += "Print(\"基础信息_货币种类\");";
         script += "</script>";
         // The fixed key "_print" registers the script at most once per request.
         RegisterStartupScript("_print", script);
      }  
            
      /// <summary>
      /// When nothing is selected, the stored selection is removed and the top frame is still
      /// resubmitted, so it can update itself.
      /// </summary>
      private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
      {
         // 没有选中任何项
         if (DataGridPro1.SelectedItemCount == 0)
         {            
           Session.Remove("DataGridSelection");      
           JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].moneyclass_top");
           return;
         }
                    
         // 用来保存所有选择项的列命字符
         string [] arr_strSelectionKeyFieldValues = new string[DataGridPro1.SelectedItemCount];

         // 用来保存当前被选中的行的指定列值
         string strThisSelectedKeyFieldValue;
         
         // 索引变量      
         int i, j, k;

         // 得到主键值所在的数据网格列
         int iDataGridColIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());

         // 得到所有选择项的Key列值
         i = DataGridPro1.GetFirstSelectedItemIndex();
         // Key values are taken from the rendered cell text of the column whose header matches
         // Session["KeyField"]. The first row comes from GetFirstSelectedItemIndex and the rest
         // from repeated GetNextSelectedItemIndex calls, one per remaining selected item.
         arr_strSelectionKeyFieldValues[0] = DataGridPro1.theDataGrid.Items[i].Cells[iDataGridColIndex].Text;

         for (i=1; i<=arr_strSelectionKeyFieldValues.GetUpperBound(0); i++)
         {
            j = DataGridPro1.GetNextSelectedItemIndex();
            arr_strSelectionKeyFieldValues[i] = DataGridPro1.theDataGrid.Items[j].Cells[iDataGridColIndex].Text;
         }

         // "Copy" holds the key of the row that GetLastSelectedItemIndex returns, apart from the
         // full list kept in "DataGridSelection".
         k = DataGridPro1.GetLastSelectedItemIndex();
         strThisSelectedKeyFieldValue = DataGridPro1.theDataGrid.Items[k].Cells[iDataGridColIndex].Text;
         Session.Add("Copy", strThisSelectedKeyFieldValue);
         Session.Add("DataGridSelection", arr_strSelectionKeyFieldValues);
         JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].moneyclass_top");
      }

      /// <summary>
      /// ItemDataBound 事件
      /// </summary>
      private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
      {		 
         // Every cell of every bound item is checked, so any column whose text is "true" or
         // "false" (in any case) is replaced by the matching conversion-rule label.
         for (int i=0; i<e.Item.Cells.Count; i++)
         {
            TableCell cell = e.Item.Cells[i];

            if (cell.Text.ToLower() == "true")
            {
               cell.Text = "外币*汇率=本位币";
            }
            if (cell.Text.ToLower() == "false")
            {
               cell.Text = "外币/汇率=本位币";
            }

            // The cell index is compared with the position of "是否使用" in ShowFields, which assumes
            // the cells are in the order Init added the columns. If that field is not shown,
            // InArrayIndex returns -1 and no cell matches.
            if (i == this.InArrayIndex("是否使用", (string[]) Session["ShowFields"]))
            {
               // The codes 1, 0 and -1 map to three status labels. Any other text stays as it is.
               if (cell.Text.ToLower() == "1")
               {
                  cell.Text = "已使用";
               }
               if (cell.Text.ToLower() == "0")
               {
                  cell.Text = "未使用";
               }
               if (cell.Text.ToLower() == "-1")
               {
                  cell.Text = "本位币";
               }
            }
         }         
      }

      /// 返回键值在数组中的位置，如果数组为空或不存在则返回-1
      protected int InArrayIndex(string s, string[] a)
      {
         // The index of the first exact, case-sensitive match is returned. For example, "是否使用" in
         // the six default names gives 5.
         if (a == null)
         {
            return -1;
         }

         for (int i=0; i<a.Length; i++)
         {
            if (a[i] == s)
            {
               return i;
            }
         }

         return -1;
      }

      private void moneyclass_main_Init(object sender, EventArgs e)
      {
         // On the first request, stale keys from another page are removed. ShowFields is set to
         // the same array object as AllFields, KeyField to the first name, and NoOrderFields to an
         // empty string.
         if (!Page.IsPostBack)
         {
            // 中间那一个frame用来显示基础信息_货币种类的表信息
            Session.Remove("DataGridSelection");
            Session.Remove("AllFields");
            Session.Remove("ShowFields");
            Session.Remove("KeyField");
            Session.Remove("OrderField");
            Session.Remove("NoOrderFields");

            string[] strNames = {"货币名称","货币符号","折算方式","汇率位数","最大误差","是否使用"};
            Session.Add("AllFields", strNames);
            Session.Add("ShowFields", strNames);
            Session.Add("KeyField", strNames[0]);      
            Session.Add("NoOrderFields", "");
            DataGridPro1.Align = DataGridPro.GridAlign.Full;
         }

         // This runs on postbacks too, rebuilding one bound column per entry of the current
         // ShowFields. The null check skips it when the session has lost the list.
         string[] arrShowFile = (string[]) Session["ShowFields"];                  
         BoundColumn bc;
         for (int i=0; arrShowFile != null && i<=arrShowFile.GetUpperBound(0); i++)
         {
            bc = new BoundColumn();
            bc.HeaderText = arrShowFile[i];
            bc.DataField = arrShowFile[i];
            DataGridPro1.theDataGrid.Columns.Add(bc);
         }             
      }            
   }
}
